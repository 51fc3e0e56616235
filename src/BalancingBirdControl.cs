/*
 * Drives a wheeled character from cross-platform input: Update reads the axis and jump button, and
 * FixedUpdate applies the stored speed to the wheel joint motor.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
public class BalancingBirdControl : MonoBehaviour
{

    public float jumpForce;
    public Fungus.Flowchart fl;
    public float speed = 3000f;

    public WheelJoint2D wheel;
    float movement;
    bool isFacingRight = false;
    bool hasJump;

    // Use this for initialization
    void Start()
	{
        
    }


    private void Update()
    {
        // The axis is negated, so axis 1 with speed 3000 gives motorSpeed -3000.
        movement = -CrossPlatformInputManager.GetAxisRaw("Horizontal") * speed;
        flip(-CrossPlatformInputManager.GetAxisRaw("Horizontal"));
        //jump control using button
        newJump();


    }
    void FixedUpdate()
	{
        // With no input the motor is turned off so the wheel rolls freely instead of being held.
        if (movement == 0)
        {
            wheel.useMotor = false;
        }
        else
        {
            wheel.useMotor = true;
            JointMotor2D jmotor = new JointMotor2D() { motorSpeed = movement, maxMotorTorque = 100000 };
            wheel.motor = jmotor;
        }
      
    }
    void flip(float horizontal)
    {
        if (horizontal > 0 && isFacingRight == false || horizontal < 0 && isFacingRight == true)
        {
            isFacingRight = !isFacingRight;
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
    }
    void newJump()
    {
        if (!hasJump && CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce * 4));
            hasJump = true;
            // resetJump is called by name after 0.7 s, so renaming it breaks jumping; until then
            // further presses are ignored.
            Invoke("resetJump", 0.7f);
        }

    }
    private void resetJump()
    {
        hasJump = false;
    }
   
}
