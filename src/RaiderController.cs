/*
 * Drives a wheeled player vehicle in one of three forms, reading input in Update and applying
 * wheel motors in FixedUpdate. The raider form restarts the current scene when the area between
 * point1 and point2 overlaps pointLayer. The bird and raptor forms can jump, with a half-second
 * lockout. Each form powers different wheels with its own torque limit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class RaiderController : MonoBehaviour
{
    public enum rangerType {raider,bird,raptor};
    public rangerType rangerForm;

    public float speed;
    public float movement;
    public WheelJoint2D backWheel;
    public WheelJoint2D frontWheel;
    public GameObject point1;
    public GameObject point2;
    public LayerMask pointLayer;
    public Transform origin;

    public float jumpVelo = 250f;

    private bool isDropped;
    private Rigidbody2D myBody;
    private Transform myTrans;
    private bool isJumped;
    private int itemCount;
    // Start is called before the first frame update
    void Start()
    {
        myBody = GetComponent<Rigidbody2D>();
        myTrans = GetComponent<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (rangerForm == rangerType.raider)
        {
            // OverlapArea returns a collider or null, which converts to a bool here; any hit
            // reloads the scene at once.
            isDropped = Physics2D.OverlapArea(point1.transform.position, point2.transform.position, pointLayer);
            if (isDropped)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
        }

        // isJumped blocks another jump until hasJump clears it 0.5 s later. Invoke calls hasJump
        // by name, so renaming that method breaks the reset.
        if (rangerForm == rangerType.bird && isJumped == false)
        {
            if (CrossPlatformInputManager.GetButton("Jump") || Input.GetButton("Jump"))
            {
                isJumped = true;
                // With the default jumpVelo of 250, this pushes up with a force of 1000.
                myBody.AddForce(new Vector2(0, jumpVelo * 4));
                Invoke("hasJump", 0.5f);
            }
        }

        if (rangerForm == rangerType.raptor && isJumped == false)
        {
            if (CrossPlatformInputManager.GetButton("Jump") || Input.GetButton("Jump"))
            {
                isJumped = true;
                myBody.AddForce(new Vector2(0, jumpVelo * 4));
                Invoke("hasJump", 0.5f);
            }
        }

        // Negated input: an axis of 1 with speed 500 gives a motor speed of -500.
        movement = -CrossPlatformInputManager.GetAxisRaw("Horizontal") * speed;
    }

    void FixedUpdate()
    {
        if (rangerForm == rangerType.raider)
        {
            raiderMovement();
        }
        if (rangerForm == rangerType.bird)
        {
            birdMovement();
        }
        if (rangerForm == rangerType.raptor)
        {
            dashMovement();
        }
    }

    void dashMovement()
    {
        // With no input the motor is switched off so the wheel rolls freely instead of being held
        // at speed zero.
        if (movement == 0)
        {
            frontWheel.useMotor = false;
        }
        else
        {
            frontWheel.useMotor = true;
            // The raptor's torque limit is ten times that of the other forms.
            JointMotor2D motory = new JointMotor2D { motorSpeed = movement, maxMotorTorque = 1000000 };
            frontWheel.motor = motory;
        }
    }

    void birdMovement()
    {
        if (movement == 0)
        {
            frontWheel.useMotor = false;
        }
        else
        {
            frontWheel.useMotor = true;
            JointMotor2D motory = new JointMotor2D { motorSpeed = movement, maxMotorTorque = 100000 };
            frontWheel.motor = motory;

        }
    }

    void raiderMovement()
    {

        if (movement == 0)
        {
            backWheel.useMotor = false;
            frontWheel.useMotor = false;
        }

        else if (Input.GetAxisRaw("Horizontal") > 0 || CrossPlatformInputManager.GetAxisRaw("Horizontal") > 0)
        {

            frontWheel.useMotor = true;
            backWheel.useMotor = false;


            JointMotor2D motory = new JointMotor2D { motorSpeed = movement, maxMotorTorque = 100000 };
            frontWheel.motor = motory;
        }
        else if (Input.GetAxisRaw("Horizontal") < 0 || CrossPlatformInputManager.GetAxisRaw("Horizontal") < 0)
        {
            backWheel.useMotor = true;
            frontWheel.useMotor = false;

            JointMotor2D motory = new JointMotor2D { motorSpeed = movement, maxMotorTorque = 100000 };
            backWheel.motor = motory;
        }

    }

    public void hasJump()
    {
        isJumped = false;
    }
}
