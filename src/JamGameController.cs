/*
 * Runs a piano-key rhythm game: startGame launches a coroutine that drops note prefabs in a fixed
 * timed sequence, and UI key presses light the matching hit trigger and play its sound. Score,
 * item count and the last button name live here and are changed from outside only through the
 * public setters, so hits are counted through those calls. endGame acts only once the item count
 * is reached. myGameState picks the note speed, the length of the chart and the ending: Drill
 * shows a star-rated finished panel and saves the score, while Lesson hands off to a Fungus
 * flowchart block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;


public class JamGameController : MonoBehaviour
{
    /// <summary>
    /// Drill and Lesson differ in drop speed (Start), chart length (dropKeys) and what endGame
    /// does.
    /// </summary>
    public enum GameState
    {
        Lesson,
        Drill
    }

    public Fungus.Flowchart fl;
    /// <summary>
    /// Indexed by key, with D5, E5, F5, G5, A5, B5, C6 mapping to 0 through 6, so the array needs
    /// at least seven entries.
    /// </summary>
    public GameObject[] trigger;
    /// <summary>
    /// keyNotes[i] is always spawned at DropperPos[i], so both arrays must line up key by key and
    /// hold at least seven entries.
    /// </summary>
    public GameObject[] keyNotes;
    public GameObject[] DropperPos;
    public GameObject popper;
    /// <summary>
    /// Compared against itemCounter in endGame and against jamScore for the star thresholds in
    /// Finished.
    /// </summary>
    public int numberOfItem;
    
    private string btnName;
    private int jamScore;
    private string buttonClick;
    [SerializeField]
    private int itemCounter = 0;
    public GameObject startpanel;
    public Text pointText;

    [Header("Finished Panel")]
    public GameObject finishedPanel;
    public Text gameScore;
    public GameObject starEffects;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    
    public GameState myGameState;

    // Start is called before the first frame update
    void Start()
    {
        // noteDropSpeed is a static field on NoteChar, so this one value is shared across all
        // NoteChar instances and is set before startGame can spawn any notes.
        if (myGameState == GameState.Drill)
            NoteChar.noteDropSpeed = 60;
        else
            NoteChar.noteDropSpeed = 40;
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, so a change from jamScoreSetter, or the reset to 0 in Finished,
        // appears on screen one frame later.
        pointText.text = jamScore.ToString();
    }

    /// <summary>
    /// Called on key press: activates the key's hit trigger, schedules it to turn off after 2 s
    /// even if the key is still held, and plays its note; a button name that matches no key does
    /// nothing.
    /// </summary>
    public void pianoTile(Button btn)
    {
        string btnName = btn.gameObject.name;

        if (btn.name == "D5")
        {
            trigger[0].SetActive(true);
            // Each press starts its own timer, so an older timer still running also deactivates
            // the trigger when it expires, which can fall during a later press of the same key.
            StartCoroutine(disabler(trigger[0]));
            FindObjectOfType<AudioManager>().Play("D5");
        }

        if (btn.name == "E5")
        {
            trigger[1].SetActive(true);
            StartCoroutine(disabler(trigger[1]));
            FindObjectOfType<AudioManager>().Play("E5");
        }

        if (btn.name == "F5")
        {
            trigger[2].SetActive(true);
            StartCoroutine(disabler(trigger[2]));
            FindObjectOfType<AudioManager>().Play("F5");
        }

        if (btn.name == "G5")
        {
            trigger[3].SetActive(true);
            StartCoroutine(disabler(trigger[3]));
            FindObjectOfType<AudioManager>().Play("G5");
        }

        if (btn.name == "A5")
        {
            trigger[4].SetActive(true);
            StartCoroutine(disabler(trigger[4]));
            FindObjectOfType<AudioManager>().Play("A5");
        }

        if (btn.name == "B5")
        {
            trigger[5].SetActive(true);
            StartCoroutine(disabler(trigger[5]));
            FindObjectOfType<AudioManager>().Play("B5");
        }

        if (btn.name == "C6")
        {
            trigger[6].SetActive(true);
            StartCoroutine(disabler(trigger[6]));
            FindObjectOfType<AudioManager>().Play("C5");
        }

        
    }

    /// <summary>
    /// Called on key release: turns the trigger off at once, usually before the 2 s timer ends; the
    /// pending timer then just sets it inactive again.
    /// </summary>
    public void pianoTileUp(Button btn)
    {
        string btnName = btn.gameObject.name;

        if (btn.name == "D5")
        {
            trigger[0].SetActive(false);
        }

        if (btn.name == "E5")
        {
            trigger[1].SetActive(false);
        }

        if (btn.name == "F5")
        {
            trigger[2].SetActive(false);
        }

        if (btn.name == "G5")
        {
            trigger[3].SetActive(false);
        }

        if (btn.name == "A5")
        {
            trigger[4].SetActive(false);
        }

        if (btn.name == "B5")
        {
            trigger[5].SetActive(false);
        }

        if (btn.name == "C6")
        {
            trigger[6].SetActive(false);
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so with Time.timeScale at 0 the trigger stays active until
    /// time resumes.
    /// </summary>
    IEnumerator disabler(GameObject go)
    {
        yield return new WaitForSeconds(2);
        go.SetActive(false);
    }

    /// <summary>
    /// Spawns the popper prefab at the given position but with the prefab's own rotation, not the
    /// target's.
    /// </summary>
    public void effectsPopper(Transform pos)
    {
        Instantiate(popper, pos.position, popper.transform.rotation);
    }

    public void checkItemCount()
    {

    }

    public void buttonNameSetter(string name)
    {
        buttonClick = name;
    }

    /// <summary>
    /// Returns the last name stored by buttonNameSetter, or null if none has been stored yet.
    /// </summary>
    public string buttonGetter()
    {
        return buttonClick;
    }

    /// <summary>
    /// Overwrites the score rather than adding to it, so the caller passes the running total.
    /// </summary>
    public void jamScoreSetter(int score)
    {
        jamScore = score;
    }

    public int jamScoreGetter()
    {
        return jamScore;
    }

    public void itemCounterSetter(int item)
    {
        itemCounter = item;
    }

    public int itemCounterGetter()
    {
        return itemCounter;
    }

    /// <summary>
    /// Spawns the chart on a fixed clock: first note 1 s after start, then one every 0.5 s inside a
    /// phrase, with longer pauses between phrases. Drill runs four 12-note phrases and Lesson the
    /// first two. It only spawns notes and ends after its last wait; scoring and ending go through
    /// the setters and endGame.
    /// </summary>
    IEnumerator dropKeys()
    {

        if (myGameState == GameState.Drill)
        {
            yield return new WaitForSeconds(1);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(0.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[1], DropperPos[1].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[3].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[2], DropperPos[2].transform.position, keyNotes[2].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[1], DropperPos[1].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[4], DropperPos[4].transform.position, keyNotes[4].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[3].transform.rotation);

            // The 2 s pause splits the chart into phrases. Lesson mode plays the first two phrases
            // (24 notes); Drill mode repeats both phrases, for 48 notes in all.
            yield return new WaitForSeconds(2f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[5], DropperPos[5].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[2], DropperPos[2].transform.position, keyNotes[5].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[1], DropperPos[1].transform.position, keyNotes[3].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[6], DropperPos[6].transform.position, keyNotes[2].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[6], DropperPos[6].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[5], DropperPos[5].transform.position, keyNotes[6].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[6].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[4], DropperPos[4].transform.position, keyNotes[2].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[5].transform.rotation);

            yield return new WaitForSeconds(.5f);
            // Together with the 0.5 s wait above, this makes a 1.5 s gap before the third phrase,
            // shorter than the 2 s gaps around it.
            yield return new WaitForSeconds(1);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[1], DropperPos[1].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[3].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[2], DropperPos[2].transform.position, keyNotes[2].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[1], DropperPos[1].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[4], DropperPos[4].transform.position, keyNotes[4].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[3].transform.rotation);

            yield return new WaitForSeconds(2f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[5], DropperPos[5].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[2], DropperPos[2].transform.position, keyNotes[5].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[1], DropperPos[1].transform.position, keyNotes[3].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[6], DropperPos[6].transform.position, keyNotes[2].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[6], DropperPos[6].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[5], DropperPos[5].transform.position, keyNotes[6].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[6].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[4], DropperPos[4].transform.position, keyNotes[2].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[5].transform.rotation);

            // Drill timing traced: phrase one runs 1 s to 6.5 s, phrase two 8.5 s to 14 s, phrase
            // three 15.5 s to 21 s, phrase four 23 s to 28.5 s, and the coroutine finishes at 29
            // s.
            yield return new WaitForSeconds(.5f);
        }
        else
        {
            // Lesson timing: first note at 1 s, last note of the first phrase at 6.5 s, second
            // phrase from 8.5 s to 14 s, and the coroutine ends at 14.5 s.
            yield return new WaitForSeconds(1);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[1], DropperPos[1].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[3].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[2], DropperPos[2].transform.position, keyNotes[2].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[1], DropperPos[1].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[4], DropperPos[4].transform.position, keyNotes[4].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[3].transform.rotation);

            yield return new WaitForSeconds(2f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[0], DropperPos[0].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[5], DropperPos[5].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[0].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[2], DropperPos[2].transform.position, keyNotes[5].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[1], DropperPos[1].transform.position, keyNotes[3].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[6], DropperPos[6].transform.position, keyNotes[2].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[6], DropperPos[6].transform.position, keyNotes[1].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[5], DropperPos[5].transform.position, keyNotes[6].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[6].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[4], DropperPos[4].transform.position, keyNotes[2].transform.rotation);

            yield return new WaitForSeconds(.5f);
            Instantiate(keyNotes[3], DropperPos[3].transform.position, keyNotes[5].transform.rotation);

            yield return new WaitForSeconds(.5f);
        }
    }

    /// <summary>
    /// Each call starts another independent chart coroutine, so a second call would overlap two
    /// note streams.
    /// </summary>
    public void startGame()
    {
        startpanel.SetActive(false);
        StartCoroutine(dropKeys());
    }

    /// <summary>
    /// Does nothing until itemCounter reaches numberOfItem, so an early call changes nothing.
    /// Lesson mode judges by a fixed score of 12 rather than by numberOfItem: jamScore 12 runs the
    /// Closing block, 11 runs Try.
    /// </summary>
    public void endGame()
    {
        if(myGameState == GameState.Drill)
        {
            if(itemCounter >= numberOfItem)
            {
                Finished();
            }
        }
        else
        {
            if (itemCounter >= numberOfItem)
            {
                if (jamScore >= 12)
                {
                    fl.ExecuteBlock("Closing");
                }
                else
                    fl.ExecuteBlock("Try");
            }
        }
        
    }

    /// <summary>
    /// Finishing sequence: final sound scheduled for 0.5 s, star burst, save, then the panel. The
    /// score is saved and shown before the reset below, so a low score is still stored and
    /// displayed, for example as 10/48.
    /// </summary>
    void Finished()
    {
        // Invoke finds callFinalSound by its name string, so renaming that method breaks this
        // call.
        Invoke("callFinalSound", 0.5f);
        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);
        saveScore();
        finishedPanel.SetActive(true);
        gameScore.text = jamScore.ToString() + "/" + numberOfItem;
        // All stars are cleared first so only the tier chosen below ends up visible.
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        if(jamScore == numberOfItem)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }
        else if (jamScore >= Mathf.Round(numberOfItem / 2) + 1)
        {
            star3.SetActive(true);
            star2.SetActive(true);
        }
        else if (jamScore >= Mathf.Round(numberOfItem / 2))
        {
            star3.SetActive(true);
        }
        else
        {
            // Below half, the score is zeroed only after saving and after gameScore was written,
            // so just pointText, through Update, shows 0.
            jamScore = 0;
        }
    }

    /// <summary>
    /// Stores score and timestamp only for the grade and drill pairings checked here; any other
    /// combination writes nothing but still calls Save. A new result overwrites the previous one
    /// under the same keys.
    /// </summary>
    void saveScore()
    {        
        DateTime localTime = DateTime.Now;
        // In a .NET custom format string '/' stands for the current culture's date separator, so
        // the stored text can differ between device locales.
        string currTime = localTime.ToString("yyyy/MM/dd HH:mm");

        // Grade 4 saves only drill D26; grades 5 and 6 save only drill D27.
        if (PlayerStats.grade == 4)
        {
            if (DrillStatic.drillName == "D26")
            {
                PlayerPrefs.SetInt("D26score", jamScore);
                PlayerPrefs.SetString("D26DT", currTime);
            }
        }
        else if(PlayerStats.grade == 5 || PlayerStats.grade == 6)
        {
            if (DrillStatic.drillName == "D27")
            {
                PlayerPrefs.SetInt("D27score", jamScore);
                PlayerPrefs.SetString("D27DT", currTime);
            }
        }

        PlayerPrefs.Save();
    }

    void callFinalSound()
    {
        FindObjectOfType<AudioManager>().Play("finalSound");
    }
}
