/*
 * Moves a 2D body: horizontal input sets x velocity each frame, and Jump adds upward velocity only
 * while a linecast to tagGround hits playerMask. Touching an object tagged movingPlatform parents
 * the player to it so it rides along, and leaving such an object clears the parent.
 */
using UnityEngine;

public class PlayerControllerV2 : MonoBehaviour
{
    public LayerMask playerMask;
    public GameObject tagGround;

    public float speed = 10f;
    public float jumpVelo = 10f;
    bool isGrounded = false;

    Transform myTrans;
    Rigidbody2D myBody;
    

    // Start is called before the first frame update
    void Start()
    {
        myBody = GetComponent<Rigidbody2D>();
        myTrans = GetComponent<Transform>();
    }

    void Update()
    {
        isGrounded = Physics2D.Linecast(myTrans.position, tagGround.transform.position, playerMask);
        Move(Input.GetAxisRaw("Horizontal"));


        // GetButtonDown is read each frame, so no press is missed between physics steps.
        if (Input.GetButtonDown("Jump"))
        {
            Jump();
        }

    }

    public void Move(float horiInput)
    {
        Vector2 moveVelocity = myBody.velocity;
        // Only x is replaced, so gravity and jumps keep their effect on y. Example: a raw input of
        // -1 with speed 10 gives x = -10.
        moveVelocity.x = horiInput * speed;
        myBody.velocity = moveVelocity;

    }

    public void Jump()
    {
        if (isGrounded)
        {
            // This adds to the current vertical velocity rather than setting it, so jump height
            // depends on the speed at that moment.
            myBody.velocity += jumpVelo * Vector2.up;
        }
    }
    void OnCollisionStay2D(Collision2D others){
            if(others.collider.tag == "movingPlatform"){
                this.transform.parent = others.transform;
            }
        }

    void OnCollisionExit2D(Collision2D others){
        if(others.collider.tag == "movingPlatform"){
            // Leaving any movingPlatform clears the parent, even while the player still touches
            // another one.
            this.transform.parent = null;
        }
    }
}
