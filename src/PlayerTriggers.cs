/*
 * Drives the player's side of the lesson story. When the scene starts it picks an opening Fungus
 * block, and it turns collisions and trigger overlaps into block runs, sounds and shared
 * PlayerStats flags. Each frame it checks whether the Fungus "items" counter has reached the
 * target for the current grade and lesson. Progress is kept in the static LessonStatic.mission and
 * missionCount, which this class reads to choose blocks and advances when a target is met.
 * Finishing a lesson raises the LessonNumber saved in PlayerPrefs. fungusFlow must be assigned
 * before Start, since nearly every path runs blocks or reads variables through it.
 */
using UnityEngine;
using Fungus;

public class PlayerTriggers : MonoBehaviour {
    /// <summary>
    /// Last value read from the Fungus integer "items". It is refreshed only inside
    /// checkMissionPlatformer and reset to 0 in Start, so it is a per-frame snapshot and not a
    /// counter this class increments.
    /// </summary>
    private int ItemCount;
    /// <summary>
    /// Latches once a mission step finishes so checkMissionPlatformer fires "done" only once;
    /// lessons 1, 5 and 6 read it, lesson 4 leans on the count change instead.
    /// </summary>
    private bool callOnce;
    /// <summary>
    /// Flowchart that every block name and variable in this class is looked up on.
    /// </summary>
    public Flowchart fungusFlow;
    /// <summary>
    /// Set true only when the Talk button is used on Emsie during lesson 1 step 1, and it gates the
    /// Talk-button entry to OldFactory for that step. Nothing in this class clears it, so once set
    /// it stays true for the rest of this component's life.
    /// </summary>
    private bool allow;
    // Start is called before the first frame update
    void Start() {

        Debug.Log($"{PlayerStats.grade}GRADE");
        // Both values restart on every Start. After a scene reload a mission step can therefore
        // complete again, even if a previous run had set callOnce.
        callOnce = false;
        ItemCount = 0;
        // An absent isFirstRun key runs the how-to block and stores 1, so the lesson-specific
        // opening only runs from the second start onward. A stored value other than 1 runs neither
        // branch.
        if(!PlayerPrefs.HasKey("isFirstRun")) {
            fungusFlow.ExecuteBlock("StartingBlockHowTo");
            PlayerPrefs.SetInt("isFirstRun", 1);
            PlayerPrefs.Save();
        } else if(PlayerPrefs.GetInt("isFirstRun") == 1) {
            // Lesson 1 has two steps before its mission flag: count 1 opens with StartingBlock and
            // count 2 with StartingBlock2. Once mission is true, StartingBlock2 runs whatever the
            // count.
            if(PlayerStats.LessonNumber == 1) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1)
                {
                    fungusFlow.ExecuteBlock("StartingBlock");
                } else if(!LessonStatic.mission && LessonStatic.missionCount == 2)
                {
                    fungusFlow.ExecuteBlock("StartingBlock2");
                    Debug.Log(LessonStatic.missionCount);
                } else if(LessonStatic.mission)
                {
                    Debug.Log(LessonStatic.missionCount);
                    fungusFlow.ExecuteBlock("StartingBlock2");

                }
            } else if(PlayerStats.LessonNumber == 4) {
                // Lessons 4, 5 and 6 share one rule: StartingBlock4 while on step 1 and
                // unfinished, StartingBlock2 once mission is set. Any other mix, such as count 2
                // with mission false, starts no block.
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    fungusFlow.ExecuteBlock("StartingBlock4");
                } else if(LessonStatic.mission) {
                    fungusFlow.ExecuteBlock("StartingBlock2");

                }
            } else if(PlayerStats.LessonNumber == 5) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    fungusFlow.ExecuteBlock("StartingBlock4");
                } else if(LessonStatic.mission) {
                    fungusFlow.ExecuteBlock("StartingBlock2");

                }
            } else if(PlayerStats.LessonNumber == 6) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    fungusFlow.ExecuteBlock("StartingBlock4");
                } else if(LessonStatic.mission) {
                    fungusFlow.ExecuteBlock("StartingBlock2");

                }
            }
        }
    }

    // Update is called once per frame
    void Update() {
        // Mirrors the Fungus isTalking variable into the static PlayerStats.isTalking every frame,
        // making it readable without a Flowchart reference. The mission check then runs in the
        // same frame.
        PlayerStats.isTalking = fungusFlow.GetBooleanVariable("isTalking");
        checkMissionPlatformer();
    }
    void OnCollisionEnter2D(Collision2D others) {
        // Parenting to a movingPlatform makes the player inherit the platform's motion while
        // touching it.
        if(others.collider.tag == "movingPlatform") {
            transform.parent = others.transform;
        }
        // The static ladder flag is raised on contact and lowered in OnCollisionExit2D.
        if(others.collider.tag == "Ladder") {
            PlayerStats.onLadder = true;
        }
    }
    void OnCollisionExit2D(Collision2D others) {
        if(others.collider.tag == "movingPlatform") {
            // The parent is cleared outright, not restored, so the player ends up at the scene
            // root after leaving a platform.
            transform.parent = null;
        }
        if(others.collider.tag == "Ladder") {
            PlayerStats.onLadder = false;
        }
    }
    /// <summary>
    /// Runs once when the player enters a trigger. The collider's tag picks a group and its
    /// GameObject name picks the Fungus block.
    /// </summary>
    void OnTriggerEnter2D(Collider2D others) {
        if(others.tag == "NPC") {
            fungusFlow.ExecuteBlock("NPCBlockEmsie");
        } else if(others.tag == "Sensor") {
            // Each sensor name runs a block of the same name, except infraSensor, which runs
            // lightSensor.
            if(others.name == "infraSensor") {
                fungusFlow.ExecuteBlock("lightSensor");
            } else if(others.name == "tempSensor") {
                fungusFlow.ExecuteBlock("tempSensor");
            } else if(others.name == "proximitySensor") {
                fungusFlow.ExecuteBlock("proximitySensor");
            } else if(others.name == "pressureSensor") {
                fungusFlow.ExecuteBlock("pressureSensor");
            } else if(others.name == "touchSensor") {
                fungusFlow.ExecuteBlock("touchSensor");
            } else if(others.name == "soundSensor") {
                fungusFlow.ExecuteBlock("soundSensor");
            } else if(others.name == "gyroSensor") {
                fungusFlow.ExecuteBlock("gyroSensor");
            }
            // The pickup sound plays for any Sensor-tagged trigger, even one whose name matched no
            // branch above.
            FindObjectOfType<AudioManager>().Play("itemPick");
        } else if(others.tag != "Tutorials") {
            if(others.tag == "Robot") {
                // Each Robot name runs the block of the same name. An unmatched name still plays
                // the sound below.
                if(others.name == "Industrial") {
                    fungusFlow.ExecuteBlock("Industrial");
                } else if(others.name == "Domestic") {
                    fungusFlow.ExecuteBlock("Domestic");
                } else if(others.name == "Medical") {
                    fungusFlow.ExecuteBlock("Medical");
                } else if(others.name == "Military") {
                    fungusFlow.ExecuteBlock("Military");
                } else if(others.name == "Space") {
                    fungusFlow.ExecuteBlock("Space");
                } else if(others.name == "Ozobot") {
                    fungusFlow.ExecuteBlock("Ozobot");
                } else if(others.name == "Ranger") {
                    fungusFlow.ExecuteBlock("Ranger");
                } else if(others.name == "HobbyRobot") {
                    fungusFlow.ExecuteBlock("HobbyRobot");
                } else if(others.name == "Thymio") {
                    fungusFlow.ExecuteBlock("Thymio");
                } else if(others.name == "Remote") {
                    fungusFlow.ExecuteBlock("Remote");
                } else if(others.name == "Humanoid") {
                    fungusFlow.ExecuteBlock("Humanoid");
                } else if(others.name == "Scribbler2") {
                    fungusFlow.ExecuteBlock("Scribbler2");
                }
                FindObjectOfType<AudioManager>().Play("itemPick");
            } else if(others.tag == "platformItem") {
                // Item1 to Item13 each run the block of the same name. This method does not touch
                // the items counter that checkMissionPlatformer reads.
                if(others.name == "Item1") {
                    fungusFlow.ExecuteBlock("Item1");
                } else if(others.name == "Item2") {
                    fungusFlow.ExecuteBlock("Item2");
                } else if(others.name == "Item3") {
                    fungusFlow.ExecuteBlock("Item3");
                } else if(others.name == "Item4") {
                    fungusFlow.ExecuteBlock("Item4");
                } else if(others.name == "Item5") {
                    fungusFlow.ExecuteBlock("Item5");
                } else if(others.name == "Item6") {
                    fungusFlow.ExecuteBlock("Item6");
                } else if(others.name == "Item7") {
                    fungusFlow.ExecuteBlock("Item7");
                } else if(others.name == "Item8") {
                    fungusFlow.ExecuteBlock("Item8");
                } else if(others.name == "Item9") {
                    fungusFlow.ExecuteBlock("Item9");
                } else if(others.name == "Item10") {
                    fungusFlow.ExecuteBlock("Item10");
                } else if(others.name == "Item11") {
                    fungusFlow.ExecuteBlock("Item11");
                } else if(others.name == "Item12") {
                    fungusFlow.ExecuteBlock("Item12");
                } else if(others.name == "Item13") {
                    fungusFlow.ExecuteBlock("Item13");
                }
                FindObjectOfType<AudioManager>().Play("itemPick");
            }
        }
    }
    /// <summary>
    /// Runs every physics step while the player stays inside a trigger, so each branch pairs an
    /// overlap test with a one-frame input. The input is either the cross-platform Talk button
    /// released or the C key pressed, and most interactions appear once for each input.
    /// </summary>
    void OnTriggerStay2D(Collider2D others) {
        // switch1 plays the switch sound and runs OpenDoor.
        if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Talk") && others.tag == "Switch" && others.gameObject.name == "switch1") {
            FindObjectOfType<AudioManager>().Play("switch");
            fungusFlow.ExecuteBlock("OpenDoor");
        }
        // Lesson1TriggerP1 also carries the Switch tag, and only its name separates it from
        // switch1. It has no C-key counterpart below.
        if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Talk") && others.tag == "Switch" && others.gameObject.name == "Lesson1TriggerP1") {
            fungusFlow.ExecuteBlock("SensorGame");

        }
        // Entry depends on lesson and step. Lesson 1 step 1 needs allow, step 2 needs
        // PlayerStats.isAllowed, and lesson 4 step 1 needs no extra flag. With mission true,
        // nothing happens.
        if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Talk") && others.tag == "Door" && others.gameObject.name == "OldFactory") {
            if(PlayerStats.LessonNumber == 1) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    if(allow) {
                        FindObjectOfType<AudioManager>().Play("Launch");
                        fungusFlow.ExecuteBlock("EnterFactory");

                    }
                } else if(!LessonStatic.mission && LessonStatic.missionCount == 2 && PlayerStats.isAllowed) {
                    FindObjectOfType<AudioManager>().Play("Launch");
                    fungusFlow.ExecuteBlock("EnterFactory2");

                }
            } else if(PlayerStats.LessonNumber == 4) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    FindObjectOfType<AudioManager>().Play("Launch");
                    fungusFlow.ExecuteBlock("EnterFactory4");
                }
            }

        }
        // Both the Karla tag and the Karla name must match.
        if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Talk") && others.tag == "Karla" && others.gameObject.name == "Karla") {
            fungusFlow.ExecuteBlock("KarlaTalk");
        }
        // Emsie follows the same step table as Start. Step 1 starts the first mission, and step 2
        // (lesson 1 only) starts Mission2. Count 3 with mission true ends the lesson.
        if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Talk") && others.tag == "Emsie") {
            if(PlayerStats.LessonNumber == 1) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    FindObjectOfType<AudioManager>().Play("talk");
                    fungusFlow.ExecuteBlock("Mission1");

                    // This is what later lets the Talk button open OldFactory in step 1.
                    allow = true;
                } else if(!LessonStatic.mission && LessonStatic.missionCount == 2) {
                    FindObjectOfType<AudioManager>().Play("talk");
                    // Being static, isAllowed survives a scene reload, unlike allow; it unlocks
                    // EnterFactory2.
                    PlayerStats.isAllowed = true;
                    fungusFlow.ExecuteBlock("Mission2");
                } else if(LessonStatic.mission && LessonStatic.missionCount == 3) {
                    FindObjectOfType<AudioManager>().Play("talk");
                    // Without a saved LessonNumber key, neither the save nor Closing runs, so the
                    // lesson cannot end here until that key exists.
                    if(PlayerPrefs.HasKey("LessonNumber")) {
                        // Progress only moves forward. With 3 saved, finishing lesson 4 stores 5,
                        // while replaying lesson 1 leaves 3 as it is.
                        if(PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber")) {
                            PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                            PlayerPrefs.Save();
                        }

                        fungusFlow.ExecuteBlock("Closing");
                    }

                }
            } else if(PlayerStats.LessonNumber == 4) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    FindObjectOfType<AudioManager>().Play("talk");
                    // Lesson 4's first step uses the block Mission6. It has no step 2 case,
                    // because checkMissionPlatformer moves lesson 4 from count 1 straight to 3.
                    fungusFlow.ExecuteBlock("Mission6");
                } else if(LessonStatic.mission && LessonStatic.missionCount == 3) {
                    FindObjectOfType<AudioManager>().Play("talk");
                    Debug.Log(PlayerPrefs.GetInt("LessonNumber"));
                    // Same forward-only save as lesson 1, followed by Closing.
                    if(PlayerPrefs.HasKey("LessonNumber")) {
                        if(PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber")) {
                            PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                            PlayerPrefs.Save();
                        }

                        fungusFlow.ExecuteBlock("Closing");
                    }
                }
            }
        }
        // The C-key branches repeat the Talk-button ones but play no sounds.
        if(Input.GetKeyDown(KeyCode.C) && others.tag == "Switch" && others.gameObject.name == "switch1") {
            fungusFlow.ExecuteBlock("OpenDoor");
        }
        // This path does not set allow.
        if(Input.GetKeyDown(KeyCode.C) && others.tag == "Emsie") {
            if(PlayerStats.LessonNumber == 1) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    fungusFlow.ExecuteBlock("Mission1");
                } else if(!LessonStatic.mission && LessonStatic.missionCount == 2) {
                    // Same static unlock for EnterFactory2 as the Talk path.
                    PlayerStats.isAllowed = true;
                    fungusFlow.ExecuteBlock("Mission2");
                } else if(LessonStatic.mission && LessonStatic.missionCount == 3) {
                    if(PlayerPrefs.HasKey("LessonNumber")) {
                        if(PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber")) {
                            PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                            PlayerPrefs.Save();
                        }

                        fungusFlow.ExecuteBlock("Closing");
                    }

                }
            } else if(PlayerStats.LessonNumber == 4) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    fungusFlow.ExecuteBlock("Mission6");
                } else if(LessonStatic.mission && LessonStatic.missionCount == 3) {
                    if(PlayerPrefs.HasKey("LessonNumber")) {
                        if(PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber")) {
                            PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                            PlayerPrefs.Save();
                        }

                        fungusFlow.ExecuteBlock("Closing");
                    }
                }
            }
        }
        if(Input.GetKeyDown(KeyCode.C) && others.tag == "Door" && others.gameObject.name == "OldFactory") {
            if(PlayerStats.LessonNumber == 1) {
                // Unlike the Talk-button branch, lesson 1 step 1 here does not check allow.
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    fungusFlow.ExecuteBlock("EnterFactory");

                } else if(!LessonStatic.mission && LessonStatic.missionCount == 2 && PlayerStats.isAllowed) {
                    fungusFlow.ExecuteBlock("EnterFactory2");

                }
            } else if(PlayerStats.LessonNumber == 4) {
                if(!LessonStatic.mission && LessonStatic.missionCount == 1) {
                    fungusFlow.ExecuteBlock("EnterFactory4");
                }
            }

        }
    }
    /// <summary>
    /// Polled from Update every frame. PlayerStats.grade picks a target table (5, 6, or any other
    /// value as default), and the lesson and step pick the target for the Fungus items counter.
    /// Reaching the target plays the done sound, advances LessonStatic, runs the done block and
    /// sets callOnce.
    /// </summary>
    private void checkMissionPlatformer() {
        //---------------------GRADE5-------------------------------------------------\\
        if(PlayerStats.grade == 5) {//PLATFORMER
            if(PlayerStats.LessonNumber == 1 && callOnce == false) {
                // Step 1 only moves the count to 2 and leaves mission false, so Start, Emsie and
                // the door then offer the second step. Because callOnce is now set and is only
                // cleared in Start, the step 2 check below is reached only after Start runs again.
                if(LessonStatic.missionCount == 1) {
                    ItemCount = fungusFlow.GetIntegerVariable("items");
                    // The test is equality, not at-least: a counter already at 7 when the target
                    // is 6 never fires.
                    if(ItemCount == 6) {
                        FindObjectOfType<AudioManager>().Play("done");
                        LessonStatic.missionCount = 2;
                        fungusFlow.ExecuteBlock("done");
                        callOnce = true;
                    }
                } else if(LessonStatic.missionCount == 2) {
                    // Step 2 finishes the lesson with count 3 and mission true, the state Emsie's
                    // closing branch waits for.
                    ItemCount = fungusFlow.GetIntegerVariable("items");
                    if(ItemCount == 6) {
                        FindObjectOfType<AudioManager>().Play("done");
                        LessonStatic.missionCount = 3;
                        Debug.Log(LessonStatic.missionCount);
                        LessonStatic.mission = true;
                        Debug.Log(LessonStatic.mission);
                        fungusFlow.ExecuteBlock("done");
                        callOnce = true;
                    }
                }
            }
            else if(PlayerStats.LessonNumber == 4) {
                // Step 1 jumps straight to count 3 with mission true, skipping 2.
                if(LessonStatic.missionCount == 1) {
                    ItemCount = fungusFlow.GetIntegerVariable("items");
                    if(ItemCount == 5) {
                        FindObjectOfType<AudioManager>().Play("done");
                        LessonStatic.missionCount = 3;
                        Debug.Log(LessonStatic.missionCount);
                        LessonStatic.mission = true;
                        Debug.Log(LessonStatic.mission);
                        fungusFlow.ExecuteBlock("done");
                        callOnce = true;
                    }
                }
            } else if(PlayerStats.LessonNumber == 5 && callOnce == false) {
                // Lessons 5 and 6 have no count guard; callOnce keeps "done" to one run.
                ItemCount = fungusFlow.GetIntegerVariable("items");
                Debug.Log(ItemCount);
                if(ItemCount == 8) {
                    FindObjectOfType<AudioManager>().Play("done");
                    LessonStatic.missionCount = 3;
                    Debug.Log(LessonStatic.missionCount);
                    LessonStatic.mission = true;
                    Debug.Log(LessonStatic.mission);
                    fungusFlow.ExecuteBlock("done");
                    callOnce = true;
                }
            } else if(PlayerStats.LessonNumber == 6 && callOnce == false) {
                // Same ending as lesson 5, with a higher target.
                ItemCount = fungusFlow.GetIntegerVariable("items");
                if(ItemCount == 12) {
                    FindObjectOfType<AudioManager>().Play("done");
                    Debug.Log(ItemCount);
                    LessonStatic.missionCount = 3;
                    Debug.Log(LessonStatic.missionCount);
                    LessonStatic.mission = true;
                    Debug.Log(LessonStatic.mission);
                    fungusFlow.ExecuteBlock("done");
                    callOnce = true;
                }
            }
        }
        //---------------------GRADE6-------------------------------------------------\\
        else if(PlayerStats.grade == 6) {//PLATFORMER
            // Grade 6 runs the same flow with higher targets: 7 then 8 for lesson 1, 5 for lesson
            // 4, 9 for lesson 5 and 13 for lesson 6.
            if(PlayerStats.LessonNumber == 1 && callOnce == false) {
                if(LessonStatic.missionCount == 1) {
                    ItemCount = fungusFlow.GetIntegerVariable("items");
                    // For example, items reaching 7 moves lesson 1 to step 2, where the check
                    // below waits for 8.
                    if(ItemCount == 7) {
                        FindObjectOfType<AudioManager>().Play("done");
                        LessonStatic.missionCount = 2;
                        fungusFlow.ExecuteBlock("done");
                        callOnce = true;
                    }
                } else if(LessonStatic.missionCount == 2) {
                    ItemCount = fungusFlow.GetIntegerVariable("items");
                    if(ItemCount == 8) {
                        FindObjectOfType<AudioManager>().Play("done");
                        LessonStatic.missionCount = 3;
                        Debug.Log(LessonStatic.missionCount);
                        LessonStatic.mission = true;
                        Debug.Log(LessonStatic.mission);
                        fungusFlow.ExecuteBlock("done");
                        callOnce = true;
                    }
                }
            }
            else if(PlayerStats.LessonNumber == 4) {
                if(LessonStatic.missionCount == 1) {
                    ItemCount = fungusFlow.GetIntegerVariable("items");
                    if(ItemCount == 5) {
                        FindObjectOfType<AudioManager>().Play("done");
                        LessonStatic.missionCount = 3;
                        Debug.Log(LessonStatic.missionCount);
                        LessonStatic.mission = true;
                        Debug.Log(LessonStatic.mission);
                        fungusFlow.ExecuteBlock("done");
                        callOnce = true;
                    }
                }
            } else if(PlayerStats.LessonNumber == 5 && callOnce == false) {
                ItemCount = fungusFlow.GetIntegerVariable("items");
                Debug.Log(ItemCount);
                if(ItemCount == 9) {
                    FindObjectOfType<AudioManager>().Play("done");
                    LessonStatic.missionCount = 3;
                    Debug.Log(LessonStatic.missionCount);
                    LessonStatic.mission = true;
                    Debug.Log(LessonStatic.mission);
                    fungusFlow.ExecuteBlock("done");
                    callOnce = true;
                }
            } else if(PlayerStats.LessonNumber == 6 && callOnce == false) {
                ItemCount = fungusFlow.GetIntegerVariable("items");
                if(ItemCount == 13) {
                    FindObjectOfType<AudioManager>().Play("done");
                    Debug.Log(ItemCount);
                    LessonStatic.missionCount = 3;
                    Debug.Log(LessonStatic.missionCount);
                    LessonStatic.mission = true;
                    Debug.Log(LessonStatic.mission);
                    fungusFlow.ExecuteBlock("done");
                    callOnce = true;
                }
            }
        }
        //---------------------DEFAULT-------------------------------------------------\\
        else {//PLATFORMER
            // Any grade value other than 5 or 6 lands here. Its targets are 5 then 5 for lesson 1,
            // 4 for lesson 4, 6 for lesson 5 and 10 for lesson 6.
            if(PlayerStats.LessonNumber == 1 && callOnce == false) {
                if(LessonStatic.missionCount == 1) {
                    ItemCount = fungusFlow.GetIntegerVariable("items");
                    if(ItemCount == 5) {
                        FindObjectOfType<AudioManager>().Play("done");
                        LessonStatic.missionCount = 2;
                        fungusFlow.ExecuteBlock("done");
                        callOnce = true;
                    }
                } else if(LessonStatic.missionCount == 2) {
                    ItemCount = fungusFlow.GetIntegerVariable("items");
                    if(ItemCount == 5) {
                        FindObjectOfType<AudioManager>().Play("done");
                        LessonStatic.missionCount = 3;
                        Debug.Log(LessonStatic.missionCount);
                        LessonStatic.mission = true;
                        Debug.Log(LessonStatic.mission);
                        fungusFlow.ExecuteBlock("done");
                        callOnce = true;
                    }
                }
            }
            else if(PlayerStats.LessonNumber == 4) {
                if(LessonStatic.missionCount == 1) {
                    ItemCount = fungusFlow.GetIntegerVariable("items");
                    if(ItemCount == 4) {
                        FindObjectOfType<AudioManager>().Play("done");
                        LessonStatic.missionCount = 3;
                        Debug.Log(LessonStatic.missionCount);
                        LessonStatic.mission = true;
                        Debug.Log(LessonStatic.mission);
                        fungusFlow.ExecuteBlock("done");
                        callOnce = true;
                    }
                }
            } else if(PlayerStats.LessonNumber == 5 && callOnce == false) {
                ItemCount = fungusFlow.GetIntegerVariable("items");
                Debug.Log(ItemCount);
                if(ItemCount == 6) {
                    FindObjectOfType<AudioManager>().Play("done");
                    LessonStatic.missionCount = 3;
                    Debug.Log(LessonStatic.missionCount);
                    LessonStatic.mission = true;
                    Debug.Log(LessonStatic.mission);
                    fungusFlow.ExecuteBlock("done");
                    callOnce = true;
                }
            } else if(PlayerStats.LessonNumber == 6 && callOnce == false) {
                ItemCount = fungusFlow.GetIntegerVariable("items");
                if(ItemCount == 10) {
                    FindObjectOfType<AudioManager>().Play("done");
                    Debug.Log(ItemCount);
                    LessonStatic.missionCount = 3;
                    Debug.Log(LessonStatic.missionCount);
                    LessonStatic.mission = true;
                    Debug.Log(LessonStatic.mission);
                    fungusFlow.ExecuteBlock("done");
                    callOnce = true;
                }
            }
        }

    }
}
