using UnityEngine;

public class androidControls : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Escape is read every frame while held, yet nothing is done with it.
        if (Input.GetKey(KeyCode.Escape))
        {
        }
    }
}
