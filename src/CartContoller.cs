/*
 * Drives a two-wheeled cart through a lesson run by a Fungus flowchart. Start puts the cart at a
 * spawn transform chosen from the grade, the lesson and the static checkpointPos, then hands
 * control to the flowchart's callStart block. Update turns horizontal input into a signed motor
 * speed and handles jumping once StartGame has set started, and FixedUpdate applies that speed to
 * both wheel joints in a way that depends on the lesson. Triggers tagged words run the flowchart
 * block named after the touched object, and the last word of each grade ends the run. In lessons 7
 * and 9, a fall into the box between point1 and point2 leads, one second later, to the flowchart's
 * reload or RestartLevel block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;

public class CartContoller : MonoBehaviour
{
    public Fungus.Flowchart fl;
    /// <summary>
    /// Multiplied by the raw horizontal axis with its sign flipped, so pressing right (axis 1) with
    /// the default 3000 gives a motorSpeed of -3000.
    /// </summary>
    public float speed = 3000f;
    public float movement;
    /// <summary>
    /// Update applies four times this value as an upward force, so the default 250 pushes with 1000
    /// for that frame.
    /// </summary>
    public float jumpVelo = 250f;
    public WheelJoint2D backWheel, frontWheel;
    /// <summary>
    /// Blocks further jumps until hasJump clears it half a second later.
    /// </summary>
    bool jumped = false;
    Rigidbody2D myBody;
    Transform myTrans;
    /// <summary>
    /// Opposite corners of the box that Update tests each frame for colliders on pointLayer; any
    /// overlap counts as a fall.
    /// </summary>
    public GameObject point1, point2;
    public LayerMask pointLayer;
    bool isDropped;
    /// <summary>
    /// Spawn transforms for Start; chkpos5 is also used for lessons other than 7 and for checkpoint
    /// values outside every range.
    /// </summary>
    public Transform chkpos1;
    public Transform chkpos2;
    public Transform chkpos3;
    public Transform chkpos4;
    public Transform chkpos5;
    /// <summary>
    /// Static so the checkpoint reached survives a scene reload: a fall in lesson 7 takes the
    /// flowchart's wordCount before the reload; endLesson and notComplete reset it to 0.
    /// </summary>
    public static int checkpointPos;
    /// <summary>
    /// Set when the run ends by a fall or by the final word, so Update stops treating later
    /// overlaps as new falls.
    /// </summary>
    bool finished = false;
    /// <summary>
    /// Only the value Raider makes the final word freeze every rigidbody on the cart.
    /// </summary>
    public string form;
    public Component[] test;
    /// <summary>
    /// Set only by StartGame. Jumping needs it in every lesson, and the motors need it in every
    /// lesson except 7.
    /// </summary>
    bool started=false;
    public GameObject StartPanel;
    public GameObject startButton, border;
    /// <summary>
    /// Lesson 9 switches this body to dynamic on each physics step after started is set.
    /// </summary>
    public GameObject boxCrate;

    // Start is called before the first frame update
    void Start()
    {
        // The talking flag is global state on PlayerStats and is cleared on every scene load,
        // including the reload after a fall.
        PlayerStats.isTalking = false;
        finished = false;
        myBody = GetComponent<Rigidbody2D>();
        myTrans = GetComponent<Transform>();
        // The motors start off, so the cart stays still until FixedUpdate decides to drive it.
        backWheel.useMotor = false;
        frontWheel.useMotor = false;

        if (PlayerStats.grade == 5)
        {
            if (PlayerStats.LessonNumber == 7)
            {
                // The ranges are tested in order, so a value that fits two tests takes the first.
                // For grade 5: 2 or 3 give chkpos1, 4 gives chkpos2, 5 or 6 give chkpos3, 7 gives
                // chkpos4, and 0, 1 or 8 and above give chkpos5.
                if (checkpointPos <= 3 && checkpointPos > 1)
                {
                    myTrans.transform.position = chkpos1.position;
                    myTrans.transform.rotation = chkpos1.localRotation;
                }
                else if (checkpointPos <= 4 && checkpointPos > 2)
                {
                    myTrans.transform.position = chkpos2.position;
                    myTrans.transform.rotation = chkpos2.localRotation;
                }
                else if (checkpointPos <= 6 && checkpointPos > 3)
                {
                    myTrans.transform.position = chkpos3.position;
                    myTrans.transform.rotation = chkpos3.localRotation;
                }
                else if (checkpointPos <= 7 && checkpointPos > 6)
                {
                    myTrans.transform.position = chkpos4.position;
                    myTrans.transform.rotation = chkpos4.localRotation;
                }
                else
                {
                    myTrans.transform.position = chkpos5.position;
                    myTrans.transform.rotation = chkpos5.localRotation;
                }
            }
            else
            {
                myTrans.transform.position = chkpos5.position;
                myTrans.transform.rotation = chkpos5.localRotation;
            }

        }

        else if (PlayerStats.grade == 6)
        {
            if (PlayerStats.LessonNumber == 7)
            {
                // With the same first-match order, grade 6 maps 3 to chkpos1, 4 to chkpos2, 5 or 6
                // to chkpos3, 7 or 8 to chkpos4, and 2 or less or 9 and above to chkpos5.
                if (checkpointPos <= 3 && checkpointPos > 2)
                {
                    myTrans.transform.position = chkpos1.position;
                    myTrans.transform.rotation = chkpos1.localRotation;
                }
                else if (checkpointPos <= 4 && checkpointPos > 3)
                {
                    myTrans.transform.position = chkpos2.position;
                    myTrans.transform.rotation = chkpos2.localRotation;
                }
                else if (checkpointPos <= 6 && checkpointPos > 4)
                {
                    myTrans.transform.position = chkpos3.position;
                    myTrans.transform.rotation = chkpos3.localRotation;
                }
                else if (checkpointPos <= 8 && checkpointPos > 6)
                {
                    myTrans.transform.position = chkpos4.position;
                    myTrans.transform.rotation = chkpos4.localRotation;
                }
                else
                {
                    myTrans.transform.position = chkpos5.position;
                    myTrans.transform.rotation = chkpos5.localRotation;
                }
            }

            else
            {
                myTrans.transform.position = chkpos5.position;
                myTrans.transform.rotation = chkpos5.localRotation;
            }
        }

        else
        {
            if (PlayerStats.LessonNumber == 7)
            {
                // Other grades use exact values 1 to 4; 0, which endLesson and notComplete store,
                // spawns at chkpos5.
                if (checkpointPos == 1)
                {
                    myTrans.transform.position = chkpos1.position;
                    myTrans.transform.rotation = chkpos1.localRotation;
                }
                else if (checkpointPos == 2)
                {
                    myTrans.transform.position = chkpos2.position;
                    myTrans.transform.rotation = chkpos2.localRotation;
                }
                else if (checkpointPos == 3)
                {
                    myTrans.transform.position = chkpos3.position;
                    myTrans.transform.rotation = chkpos3.localRotation;
                }
                else if (checkpointPos == 4)
                {
                    myTrans.transform.position = chkpos4.position;
                    myTrans.transform.rotation = chkpos4.localRotation;
                }
                else
                {
                    myTrans.transform.position = chkpos5.position;
                    myTrans.transform.rotation = chkpos5.localRotation;
                }
            }
            else
            {
                myTrans.transform.position = chkpos5.position;
                myTrans.transform.rotation = chkpos5.localRotation;
            }


        }

// Runs only after the cart has been placed, on every load including reloads.
fl.ExecuteBlock ("callStart");
      
    }

    // Update is called once per frame
    void Update()
    {
        // OverlapArea returns a Collider2D, which converts to true when any collider on pointLayer
        // lies inside the box.
        isDropped = Physics2D.OverlapArea(point1.transform.position, point2.transform.position, pointLayer);
        if (isDropped && !finished)
        {
            if (PlayerStats.LessonNumber == 7)
            {
                Debug.Log (pointLayer.value);
                // finished ends this run, so one fall starts one reload however long the cart
                // stays in the area.
                finished = true;
                StartCoroutine(checkCheckpoint());
            }
            else if (PlayerStats.LessonNumber == 9)
            {
                // Lesson 9 zeroes the word counter at once and restarts without saving a
                // checkpoint, so the next load spawns at chkpos5.
                fl.SetIntegerVariable("wordCount", 0);
                finished = true;
                StartCoroutine(checkCheckpoint2());
            }

        }

        // Read on every frame even before started, because lesson 7 drives the wheels without
        // waiting for StartGame.
        movement = -CrossPlatformInputManager.GetAxisRaw("Horizontal") * speed;
        if (started) {
            // Either the legacy Jump button or the cross-platform on-screen one triggers the jump.
            if (Input.GetButton("Jump") || CrossPlatformInputManager.GetButton("Jump"))
            {
                if (!jumped)
                {
                    jumped = true;
                    myBody.AddForce(new Vector2(0f, jumpVelo * 4));
                    // Called by name through Invoke, so renaming hasJump silently stops the jump
                    // reset.
                    Invoke("hasJump", 0.5f);
                }
            }
        }
    }

    void FixedUpdate()
    {
        // In lesson 7, input alone switches the motors on and off; zero input lets the wheels roll
        // freely.
        if (PlayerStats.LessonNumber == 7)
        {
            if (movement == 0)
            {
                backWheel.useMotor = false;
                frontWheel.useMotor = false;
            }
            else
            {
                backWheel.useMotor = true;
                frontWheel.useMotor = true;
                // JointMotor2D is a struct, so each joint receives its own value, and assigning
                // motor replaces the joint's whole motor setting.
                JointMotor2D motor = new JointMotor2D { motorSpeed = movement, maxMotorTorque = 100000 };
                JointMotor2D motor2 = new JointMotor2D { motorSpeed = movement, maxMotorTorque = 100000 };
                backWheel.motor = motor;
                frontWheel.motor = motor2;
            }
        }
        else if (PlayerStats.LessonNumber == 9)
        {
            if (started)
            {
                // Happens every physics step while started is set, so the crate falls and moves
                // from the first step after StartGame.
                boxCrate.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                if (movement == 0)
                {
                    backWheel.useMotor = false;
                    frontWheel.useMotor = false;
                }
                else
                {
                    backWheel.useMotor = true;
                    frontWheel.useMotor = true;
                    JointMotor2D motor = new JointMotor2D { motorSpeed = movement, maxMotorTorque = 100000 };
                    JointMotor2D motor2 = new JointMotor2D { motorSpeed = movement, maxMotorTorque = 100000 };
                    backWheel.motor = motor;
                    frontWheel.motor = motor2;
                }
            }
        }

        else
        {
            // Other lessons only switch the motors on or off and never set a speed here, so the
            // joints run with whatever motor they already hold.
            if (started)
            {
                backWheel.useMotor = true;
                frontWheel.useMotor = true;
            }
            else
            {
                backWheel.useMotor = false;
                frontWheel.useMotor = false;
            }

        }

    }

    void hasJump()
    {
        // Also resets time to normal speed, which undoes the slow-down set by pause.
        Time.timeScale = 1;
        jumped = false;
    }

    void pause()
    {
        // Slows the game to a tenth of normal speed until hasJump sets it back to 1.
        Time.timeScale = 0.1f;
    }

    /// <summary>
    /// Branches on the grade, then on the collider's tag and name. Each word object plays the
    /// Correct sound and runs the flowchart block of the same name. The final word (word8 in grade
    /// 5, word10 in grade 6, word5 otherwise) sets isTalking and finished.
    /// </summary>
    void OnTriggerEnter2D(Collider2D others)
    {
        if (PlayerStats.grade == 5)
        {
            if (others.tag == "words")
            {
                FindObjectOfType<AudioManager>().Play("Correct");
                if (others.name == "word1")
                {
                    fl.ExecuteBlock("word1");
                }
                else if (others.name == "word2")
                {
                    fl.ExecuteBlock("word2");
                }
                else if (others.name == "word3")
                {
                    fl.ExecuteBlock("word3");
                }
                else if (others.name == "word4")
                {
                    fl.ExecuteBlock("word4");
                }
                else if (others.name == "word5")
                {
                    fl.ExecuteBlock("word5");
                }
                else if (others.name == "word6")
                {
                    fl.ExecuteBlock("word6");
                }
                else if (others.name == "word7")
                {
                    // In lessons 8 and 9, word7 finishes the run: falls stop being handled and the
                    // border object is destroyed before the block runs.
                    if (PlayerStats.LessonNumber == 9 || PlayerStats.LessonNumber == 8)
                    {

                        finished = true;
                        Destroy(border);
                    }
                    fl.ExecuteBlock("word7");
                }
                else if (others.name == "word8")
                {
                    PlayerStats.isTalking = true;
                    // For the Raider form, every rigidbody on this object and its children is made
                    // static, which freezes the cart at the finish.
                    if (form == "Raider")
                    {
                        test = gameObject.GetComponentsInChildren<Rigidbody2D>();
                        foreach (Rigidbody2D rd in test)
                        {
                            rd.bodyType = RigidbodyType2D.Static;
                        }

                    }
                    fl.ExecuteBlock("word8");
                    finished = true;
                }

            }
            else if (others.tag == "border")
            {
                // Touching the border hands the decision to the flowchart's check block.
                fl.ExecuteBlock("check");
            }
        }
        else if (PlayerStats.grade == 6)
        {
            if (others.tag == "words")
            {
                FindObjectOfType<AudioManager>().Play("Correct");
                if (others.name == "word1")
                {
                    fl.ExecuteBlock("word1");
                }
                else if (others.name == "word2")
                {
                    fl.ExecuteBlock("word2");
                }
                else if (others.name == "word3")
                {
                    fl.ExecuteBlock("word3");
                }
                else if (others.name == "word4")
                {
                    fl.ExecuteBlock("word4");
                }
                else if (others.name == "word5")
                {
                    fl.ExecuteBlock("word5");
                }
                else if (others.name == "word6")
                {
                    fl.ExecuteBlock("word6");
                }
                else if (others.name == "word7")
                {
                    fl.ExecuteBlock("word7");
                }
                else if (others.name == "word8")
                {
                    fl.ExecuteBlock("word8");
                }
                else if (others.name == "word9")
                {
                    if (PlayerStats.LessonNumber == 9 || PlayerStats.LessonNumber == 8)
                    {

                        finished = true;
                        Destroy(border);
                    }
                    fl.ExecuteBlock("word9");
                }

                else if (others.name == "word10")
                {
                    PlayerStats.isTalking = true;
                    if (form == "Raider")
                    {
                        test = gameObject.GetComponentsInChildren<Rigidbody2D>();
                        foreach (Rigidbody2D rd in test)
                        {
                            rd.bodyType = RigidbodyType2D.Static;
                        }

                    }
                    fl.ExecuteBlock("word10");
                    finished = true;
                }

            }
            else if (others.tag == "border")
            {
                fl.ExecuteBlock("check");
            }

        }
        else
        {
            if (others.tag == "words")
            {
                FindObjectOfType<AudioManager>().Play("Correct");
                if (others.name == "word1")
                {
                    fl.ExecuteBlock("word1");
                }
                else if (others.name == "word2")
                {
                    fl.ExecuteBlock("word2");
                }
                else if (others.name == "word3")
                {
                    fl.ExecuteBlock("word3");
                }
                else if (others.name == "word4")
                {
                    fl.ExecuteBlock("word4");
                }
                else if (others.name == "word5")
                {
                    PlayerStats.isTalking = true;
                    if (form == "Raider")
                    {
                        test = gameObject.GetComponentsInChildren<Rigidbody2D>();
                        foreach (Rigidbody2D rd in test)
                        {
                            rd.bodyType = RigidbodyType2D.Static;
                        }

                    }
                    // In this branch the border is removed whatever the lesson, before word5 runs.
                    Destroy(border);
                    fl.ExecuteBlock("word5");
                    finished = true;
                }
            }
            else if (others.tag == "border")
            {
                fl.ExecuteBlock("check");
            }
        }
    }

    /// <summary>
    /// Waits one second after the fall. It then copies the flowchart's wordCount into the static
    /// checkpointPos before reload runs, so Start in the new scene can pick a spawn from it.
    /// </summary>
    IEnumerator checkCheckpoint()
    {
        yield return new WaitForSeconds(1f);
        checkpointPos = fl.GetIntegerVariable("wordCount");
        fl.ExecuteBlock("reload");
    }

    /// <summary>
    /// Waits one second after the fall, then hands the restart to the flowchart.
    /// </summary>
    IEnumerator checkCheckpoint2()
    {
        yield return new WaitForSeconds(1f);
        fl.ExecuteBlock("RestartLevel");
    }

    /// <summary>
    /// Clears the checkpoint and the word count first. If a stored LessonNumber exists and the
    /// current lesson is at or past it, the stored value becomes the current lesson plus one:
    /// current 7 with stored 7 saves 8, while stored 9 stays 9. Without the key, nothing is saved
    /// and Closing does not run.
    /// </summary>
    void endLesson()
    {
        backWheel.useMotor = false;
        frontWheel.useMotor = false;
        checkpointPos = 0;
        fl.SetIntegerVariable("wordCount", 0);
        if (PlayerPrefs.HasKey("LessonNumber"))
        {

            if (PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber"))
            {

                PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                PlayerPrefs.Save();
            }
            fl.ExecuteBlock("Closing");
        }

    }
    /// <summary>
    /// Clears the checkpoint and the word count before restarting, so the next load spawns at
    /// chkpos5.
    /// </summary>
    void notComplete()
    {
        checkpointPos = 0;
        fl.SetIntegerVariable("wordCount", 0);
        fl.ExecuteBlock("RestartLevel");
    }

    /// <summary>
    /// Enables input handling and hides the start panel.
    /// </summary>
    public void StartGame()
    {
        FindObjectOfType<AudioManager>().Play("butClick");
        started = true;
        StartPanel.SetActive(false);
    }
void showStart(){
 startButton.SetActive(true);
}

}
