/*
 * Drives a Rigidbody2D character from CrossPlatformInputManager input inside FixedUpdate. Ground
 * contact comes from an overlap rectangle between point1 and point2 on playerMask; while hasJump
 * is set, isGrounded keeps its last value. Horizontal input sets the x velocity through Move and
 * mirrors the sprite through flip, and the Jump button goes through Jump. The static PlayerStats
 * flags isTalking, onLadder, grabbed and carrying change how each step behaves. A normal jump sets
 * hasJump, and a delayed Invoke clears it after 0.5 seconds. The Animator bools "Jump" and
 * "Moving" follow this state.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput ;


public class playerControllerv2Mobile : MonoBehaviour
{
    private Animator anim;
    public LayerMask playerMask;

    [SerializeField]
    private float speed = 10.0f;

    public float jumpVelo = 10.0f;


    private bool isFacingRight = true;
    private bool canJump = true;
    private bool hasJump;

    public GameObject tagGround;
    private bool isGrounded;

    public Transform point1;
    public Transform point2;

    /// <summary>
    /// maxTime limits, in seconds of accumulated deltaTime, how long a carrying jump keeps adding
    /// force; timer counts toward it.
    /// </summary>
    public float maxTime;
    private float timer;

    private Transform myTrans;
    private Rigidbody2D myBody;
    void Start()
    {
        myBody=GetComponent<Rigidbody2D>();
        myTrans=GetComponent<Transform>();
        anim = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        if(!hasJump){
            // OverlapArea returns a Collider2D, and Unity turns it into true when any collider on
            // playerMask lies inside the rectangle.
            isGrounded=Physics2D.OverlapArea(point1.position,point2.position,playerMask);
    
        }
        if (isGrounded)
        {
            anim.SetBool("Jump",false);
        }
        // Talking only stops the Moving animation; the current velocity is not changed here.
        if (PlayerStats.isTalking)
        {
            anim.SetBool("Moving",false);
        }
        else{
            if(CrossPlatformInputManager.GetButton("Jump"))
            {
                anim.SetBool("Jump",true);
                Jump();
            }
            else
            {
                // Releasing the button ends the jump, so the next press can jump again.
                canJump = true;
                timer = 0;
            }
            if(CrossPlatformInputManager.GetAxis("Horizontal")!= 0.0f)
            {
                Move(CrossPlatformInputManager.GetAxis("Horizontal"));
                flip(CrossPlatformInputManager.GetAxis("Horizontal"));
            }
            else
            {
                anim.SetBool("Moving",false);
            }
        }
    }
    public void Move(float horiInput)
    {
        if(isGrounded && !PlayerStats.onLadder){
            // Inside FixedUpdate, deltaTime is the fixed step, so input 1 with speed 10 at a 0.02
            // step gives 0.2 units/s. Grounded movement runs at full rate, on a ladder in the air
            // at half, and in all other cases at 0.9.
            myBody.velocity = new Vector2(horiInput*speed*Time.deltaTime,myBody.velocity.y);
            anim.SetBool("Moving",true);
        }
        else if(PlayerStats.onLadder && !isGrounded)
        {
            anim.SetBool("Moving",false);
            myBody.velocity = new Vector2(horiInput*speed*Time.deltaTime*0.5f,myBody.velocity.y);
        }
        else 
        {
            myBody.velocity = new Vector2(horiInput*speed*Time.deltaTime*0.9f,myBody.velocity.y);
        }
    }
    public void Jump()
    {   
        
        if(isGrounded && !PlayerStats.grabbed && !hasJump){
            // A normal jump applies one AddForce of jumpVelo*4 (40 by default), then blocks ground
            // checks until resetIsJumping runs.
            if(isGrounded && canJump && CrossPlatformInputManager.GetButton("Jump") && !PlayerStats.carrying){
            timer=0;
            canJump = true;
            hasJump = true;
            myBody.AddForce(new Vector2(0, jumpVelo*4));
            // Invoke finds the method by its name, so this string has to match resetIsJumping
            // exactly.
            Invoke("resetIsJumping",0.5f);
            }
            else if(CrossPlatformInputManager.GetButton("Jump") && timer<maxTime && PlayerStats.carrying){
                Debug.Log("testJumpCarrying");
                    myBody.AddForce(new Vector2(0, jumpVelo*7));
                    timer += Time.deltaTime;
                }
            else
            {
                // canJump stays false until the button is released in FixedUpdate.
                canJump = false;
            }
        }
        
        
    }
    private void newJump()
    {
         // Follows the same rules as Jump, but reads the button from Input instead of
         // CrossPlatformInputManager.
         if(isGrounded && !PlayerStats.grabbed &&  Input.GetButton("Jump") && !hasJump){
            if(isGrounded && canJump && Input.GetButton("Jump") && !PlayerStats.carrying){
            timer=0;
            canJump = true;
            hasJump = true;
            myBody.AddForce(new Vector2(0, jumpVelo*4));
            Invoke("resetIsJumping",0.5f);
            }
            else if(Input.GetButton("Jump") && timer<maxTime && PlayerStats.carrying){
                    myBody.AddForce(new Vector2(0, jumpVelo*7));
                    timer += Time.deltaTime;
                }
            else
            {
                canJump = false;
            }
        }
    }

   
    private void flip(float horizontal){
        if(horizontal > 0 && !isFacingRight || horizontal < 0 && isFacingRight){
            isFacingRight = !isFacingRight;
            Vector3 lScale = transform.localScale;
            lScale.x *= -1;
            transform.localScale = lScale;
        }
    }
     /// <summary>
     /// Clearing hasJump lets FixedUpdate start refreshing isGrounded again.
     /// </summary>
     public void resetIsJumping()
    {
        hasJump=false;
    }
}
