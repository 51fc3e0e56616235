using UnityEngine;
using Fungus;

/// <summary>
/// Falling note pushed downward by a force scaled by frame time.
/// </summary>
public class NoteChar : MonoBehaviour
{
    /// <summary>
    /// Static value shared by all notes; each copies it at Start, so later changes affect only new
    /// notes.
    /// </summary>
    public static float noteDropSpeed;
    private float DropSpeed;

    private Rigidbody2D rb2d;

    // Start is called before the first frame update
    void Start()
    {
        DropSpeed = noteDropSpeed;
        rb2d = GetComponent<Rigidbody2D>();        
    }

    // Update is called once per frame
    void Update()
    {
        // Force is added every frame, so the note keeps speeding up rather than falling at a fixed
        // speed.
        rb2d.AddForce(-transform.up * DropSpeed * Time.deltaTime);
    }

    public float DropSpeedGetter()
    {
        return DropSpeed;
    }
    public void DropSpeedSetter(float speed)
    {
        DropSpeed = speed;
    }
}
