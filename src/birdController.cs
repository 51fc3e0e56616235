/*
 * Flap control: each left click or tap clears the body's velocity, tilts it to 35 degrees and
 * pushes it upward with tapforce.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class birdController : MonoBehaviour
{

    public Vector3 startPos;
    Rigidbody2D rbody;
    public float tapforce = 10;
    public float tiltSmooth = 5;
    Quaternion downRotation;
    Quaternion forwardRotation;

    void Start()
    {
        rbody = GetComponent<Rigidbody2D>();
        downRotation = Quaternion.Euler(0, 0, -90);
        forwardRotation = Quaternion.Euler(0, 0, 35);

    }

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            transform.rotation = forwardRotation;
            // Zeroing velocity first makes each flap start from rest, so it gives the same lift
            // however fast the body was falling.
            rbody.velocity = Vector3.zero;
            rbody.AddForce(Vector2.up * tapforce,ForceMode2D.Force);

        }


    }
}
