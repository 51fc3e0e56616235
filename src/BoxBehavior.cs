using UnityEngine;

/// <summary>
/// Keeps a grounded box from sliding sideways unless it is being pushed.
/// </summary>
public class BoxBehavior : MonoBehaviour
{
    public bool beingPushed;
    public bool isGrounded = true;
    public Transform point1;
    public Transform point2;
    public LayerMask boxMask;
    private float xPos;
    // Start is called before the first frame update
    void Start()
    {
        xPos = transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {

        // Grounded means anything on boxMask lies in the rectangle between point1 and point2.
        isGrounded = Physics2D.OverlapArea(point1.position, point2.position, boxMask);
        if (isGrounded && !beingPushed)
        {
            // Pins x to the last position recorded while pushed or airborne, cancelling drift from
            // collisions.
            transform.position = new Vector2(xPos, transform.position.y);

        }
        else
        {
            xPos = transform.position.x;
        }

    }
}
