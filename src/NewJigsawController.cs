/*
 * Runs a timed jigsaw round driven by a Fungus flowchart. Each frame it advances the timer and
 * polls the flowchart's placed-piece count until the board is full. Level 1 ends as soon as its 24
 * pieces are placed. Levels 2 to 6 use 12 pieces and then reveal an answer field. A right answer
 * on levels 2 to 5 raises the static level and hands control to the flowchart's "Done" block. Only
 * level 6's answer ends the run: it awards stars and a score from the shared timer and stores them
 * under drill-specific keys.
 */
using UnityEngine;
using Fungus;
using UnityEngine.UI;

public class NewJigsawController : MonoBehaviour
{
    public Flowchart jigsawFL;
    public Text timerText;
    /// <summary>
    /// Last pieceCount value read from the flowchart; checkLevel compares against it so the
    /// completion check runs only when the flowchart's count changes.
    /// </summary>
    private int pieceCount;
    /// <summary>
    /// Once true, Update stops advancing the timer and stops polling the flowchart.
    /// </summary>
    private bool isFinished;
    /// <summary>
    /// Pieces needed to fill the board, chosen by Start from jigsawLevel: 24 on level 1, 12 on
    /// higher levels.
    /// </summary>
    private int numberOfPiece;

    /// <summary>
    /// Whole minutes and seconds of gameTimer, refreshed each frame; Finished and motivation grade
    /// the result on min alone.
    /// </summary>
    private int min;
    private int sec;

    public GameObject starEffects;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public GameObject finishedPanel;
    public Text gameScore;
    /// <summary>
    /// Current level, read by Start and checkLevel; a correct answer in enterAnswer increments it,
    /// so the next Start sees the following level.
    /// </summary>
    public static int jigsawLevel;

    /// <summary>
    /// Static, so time keeps adding across levels 2-6; Start sets it back to 0 on a run's first
    /// level (1 or 2).
    /// </summary>
    public static float gameTimer;
    /// <summary>
    /// Score of 10, 7, 5 or 3, chosen by Finished from the minute band.
    /// </summary>
    private int scoreConvert;

    public GameObject inputField; 
    public Text inputAnswer;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(jigsawLevel);

        // Level 1 or 2 begins a run, so the shared timer is reset here; levels 3 to 6 keep adding
        // to the time already on it.
        if (jigsawLevel == 2 || jigsawLevel == 1)
        {
            gameTimer = 0;
            if (jigsawLevel == 1)
            {
                isFinished = false;
                numberOfPiece = 24;
            }
            if (jigsawLevel >= 2)
            {
                isFinished = false;
                numberOfPiece = 12;
            }
        }
        else if (jigsawLevel >= 2)
        {
            isFinished = false;
            numberOfPiece = 12;
        }
    }

    void Update()
    {
        if (!isFinished)
        {
            gameTimer += Time.deltaTime;
            // The cast applies to gameTimer before dividing, so this is whole-second integer
            // division: 75.4 s gives min 1 and sec 15, shown as "01:15".
            min = (int)gameTimer / 60;
            sec = (int)gameTimer % 60;

            if (min < 10)
            {
                if (sec < 10) { timerText.text = "0" + min.ToString() + ":0" + sec.ToString("f0"); }
                else { timerText.text = "0" + min.ToString() + ":" + sec.ToString("f0"); }
            }
            else { timerText.text = min.ToString() + ":" + sec.ToString("f0"); }


            checkLevel();
        }
    }

    private void Finished()
    {
        System.DateTime now = System.DateTime.Now;
        // Minute-precision local timestamp stored alongside the score.
        string dtToday = now.ToString("yyyy/MM/dd HH:mm");

        FindObjectOfType<AudioManager>().Play("finalSound");
        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);

        isFinished = true;
        finishedPanel.SetActive(true);
        gameScore.text = timerText.text;

        // Stars by whole minutes: under 1 lights all three and scores 10; under 2 lights star2 and
        // star3 for 7; under 3 lights only star2 for 5; otherwise it scores 3 with none lit. For
        // example, 95 s gives min 1, so two stars and 7.
        if (min < 1)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
            scoreConvert = 10;
        }
        else if (min < 2)
        {
            star2.SetActive(true);
            star3.SetActive(true);
            scoreConvert = 7;
        }
        else if (min < 3)
        {
            star2.SetActive(true);
            scoreConvert = 5;
        }
        else { scoreConvert = 3; }



            // Only drills D6 and D7 store the score; any other drillName still shows the panel but
            // saves nothing.
            if (DrillStatic.drillName == "D6")
            {
                PlayerPrefs.SetInt("D6score", scoreConvert);
                PlayerPrefs.SetString("D6DT", dtToday);
            }
            else if (DrillStatic.drillName == "D7")
            {
                PlayerPrefs.SetInt("D7score", scoreConvert);
                PlayerPrefs.SetString("D7DT", dtToday);
            }

        PlayerPrefs.Save();
    }

    public void proceed()
    {
        FindObjectOfType<AudioManager>().Play("Launch");
        jigsawFL.ExecuteBlock("LessonModule");
    }

    private void checkLevel()
    {
        if(jigsawLevel==1)
        {
            // Reacts only when the flowchart's count differs from the cached value, so each change
            // is checked once rather than every frame.
            if (jigsawFL.GetIntegerVariable("pieceCount") != pieceCount)
            {
                pieceCount = jigsawFL.GetIntegerVariable("pieceCount");
                if (pieceCount >= numberOfPiece)
                {
                    Debug.Log("Win");
                    isFinished = true;
                    Finished();
                    motivation();
                }
            }
        }
        else if(jigsawLevel>1 && jigsawLevel<=6)
        {
            if (jigsawFL.GetIntegerVariable("pieceCount") != pieceCount)
            {
                pieceCount = jigsawFL.GetIntegerVariable("pieceCount");
                if (pieceCount >= numberOfPiece)
                {
                    // Levels 2 to 6 don't finish here; a full board reveals the answer field and
                    // enterAnswer decides the outcome.
                    inputField.SetActive(true);
                }
            }
        }

    }

    /// <summary>
    /// Picks a flowchart block using the same minute bands as Finished; three minutes or more runs
    /// no block.
    /// </summary>
    private void motivation()
    {
        if (min < 1)
        {
            jigsawFL.ExecuteBlock("PerfectScore");
        }
        else if (min < 2)
        {
            jigsawFL.ExecuteBlock("2star");
        }
        else if (min < 3)
        {
            jigsawFL.ExecuteBlock("1star");
        }
    }


    //sound FX
    public void callDropSound()
    {
        FindObjectOfType<AudioManager>().Play("dropSound");
    }

    public void dropAndShake()
    {
        FindObjectOfType<AudioManager>().Play("shake");
    }

    public void enterAnswer()
    {
        string tempAnswer = inputAnswer.text;

        switch (jigsawLevel)
        {
            case 2:
                // ToLower makes the match case-insensitive, but spacing and spelling must be
                // exact. A wrong answer at any level only plays the "invalid" sound.
                if (tempAnswer.ToLower() == "battery")
                {
                    // Stops this scene's timer, while the static gameTimer keeps its value for the
                    // next level.
                    isFinished = true;
                    FindObjectOfType<AudioManager>().Play("Launch");
                    jigsawLevel++;
                    Debug.Log(pieceCount);
                    jigsawFL.ExecuteBlock("Done");
                }

                else
                    FindObjectOfType<AudioManager>().Play("invalid");
                break;
            case 3:
                if (tempAnswer.ToLower() == "bluetooth")
                {
                    isFinished = true;
                    FindObjectOfType<AudioManager>().Play("Launch");
                    jigsawLevel++;
                    Debug.Log(pieceCount);
                    jigsawFL.ExecuteBlock("Done");
                }
                else
                    FindObjectOfType<AudioManager>().Play("invalid");
                break;
            case 4:
                if (tempAnswer.ToLower() == "led")
                {
                    isFinished = true;
                    FindObjectOfType<AudioManager>().Play("Launch");
                    jigsawLevel++;
                    Debug.Log(pieceCount);
                    jigsawFL.ExecuteBlock("Done");
                }

                else
                    FindObjectOfType<AudioManager>().Play("invalid");
                break;
            case 5:
                if (tempAnswer.ToLower() == "main board")
                {
                    isFinished = true;
                    FindObjectOfType<AudioManager>().Play("Launch");
                    jigsawLevel++;
                    Debug.Log(pieceCount);
                    jigsawFL.ExecuteBlock("Done");
                }

                else
                    FindObjectOfType<AudioManager>().Play("invalid");
                break;
            case 6:

                // Level 6 is the last one: a correct answer re-reads the piece count and, if the
                // board is full, hides the field and runs the same finish as level 1.
                if (tempAnswer.ToLower() == "motor")
                {
                    pieceCount = jigsawFL.GetIntegerVariable("pieceCount");
                    if (pieceCount >= numberOfPiece)
                    {
                        Debug.Log("Win");
                        isFinished = true;
                        inputField.SetActive(false);
                        Finished();
                        motivation();
                    }
                }
                else
                    FindObjectOfType<AudioManager>().Play("invalid");
                break;
        }
    }
}
