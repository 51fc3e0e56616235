/*
 * Runs a three-racer maths race in which the player's answers change racer speeds. In Lesson
 * status, the indices in randomNumber are drawn in random order into four parallel lists.
 * showQuestion pauses the game and shows the head of those lists. clickAnswer, or timesUp when the
 * real-time countdown in Update runs out, then consumes that head and resumes the race. In drill2
 * status, a timed tap panel takes the place of questions. showRank then either scores the race and
 * opens the finished panel with stars and saved scores, or unlocks the next lesson and runs a
 * Flowchart block.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Fungus;

public class MathRaceController : MonoBehaviour
{
    /// <summary>
    /// Only Drill counts correct answers into raceScore; it also sends the Lesson branch of
    /// showRank straight to the finished panel.
    /// </summary>
    public enum moduleState { Lesson,Drill};
    /// <summary>
    /// Chooses which branch Update, start and showRank take: Lesson runs timed questions and drill2
    /// runs the timed tap panel, while part2 has no behaviour here.
    /// </summary>
    public enum moduleStatus { Lesson,part2,drill2};

    public Flowchart fl;
    /// <summary>
    /// These four lists are filled together by randomizer and trimmed together at index 0, so entry
    /// i of each belongs to the same question.
    /// </summary>
    List<string> randomQuestion = new List<string>();
    List<string> randomQuestion2 = new List<string>();
    List<string> randomAnswer = new List<string>();
    List<string> wrongAnswer = new List<string>();
    public string[] questions2;
    public string[] questions;
    public string[] answers;
    public string[] wrongAnswerArr;
    /// <summary>
    /// Pool of indices into questions, questions2, answers and wrongAnswerArr; randomizer removes
    /// each index it draws, so every index is drawn once.
    /// </summary>
    public List<int> randomNumber;
    public GameObject QuestionPanel;
    public Text questCountDown;
    public Text questionText;
    public Text questionText2;
    public Button[] btnAr;
    public GameObject player;
    public GameObject AI1;
    public GameObject AI2;
    public GameObject startPanel;
    public GameObject promptPanel;
    public GameObject blockerPanel;
    public GameObject[] rank;
    /// <summary>
    /// Finishing position, used to pick rank[rankCount] and the score in showRank; only rankCountUp
    /// raises it.
    /// </summary>
    private int rankCount;
    /// <summary>
    /// Toggle counter for showPrompt: an odd value shows the prompt and pauses, an even value hides
    /// it and resumes; starting at 1 makes the first call show it.
    /// </summary>
    int count = 1;
    /// <summary>
    /// Seconds left in the current question or tap round, counted down in real time by Update.
    /// </summary>
    float countDown;
    bool countDownBool;
    /// <summary>
    /// Set once the current round has ended, by answer or by timeout, so Update does not call
    /// timesUp or timesUp2 again after the countdown reaches zero.
    /// </summary>
    bool callOnce;
    public GameObject starPop;
    public GameObject popPos;
    [Header("tapper panel")]
    public GameObject tapperPanel;
    [Header("Finished Panel")]
    public GameObject finishedPanel;
    public Text gameScore;
    public GameObject starEffects;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    /// <summary>
    /// Number of correct answers in Drill, or the fixed 10, 7 or 5 set by showRank in drill2;
    /// Finished shows it and saveScore saves it.
    /// </summary>
    int raceScore;
    public int numberOfQuestion;
    public moduleStatus modStat;
    /// <summary>
    /// Total taps on the tap panel, shown on the tapped button.
    /// </summary>
    int clickCount;
    public moduleState myState;
    private void Start()
    {
        rankCount = 0;
    }

    // Update is called once per frame
    void Update()
    {

       
        // setList runs every frame in lesson mode and keeps moving indices until randomNumber is
        // empty; later calls then add nothing.
        if (modStat == moduleStatus.Lesson) 
        {
            setList();
            
            if (countDownBool)
            {
                if (countDown > 0)
                {
                    // Unscaled time is needed because showQuestion and showTapper set timeScale to
                    // 0; scaled time would freeze the countdown.
                    countDown -= Time.unscaledDeltaTime;
                    // The f0 format rounds to whole seconds, so 9.6 shows as 10.
                    questCountDown.text = countDown.ToString("f0");
                }
                else
                {
                    if (!callOnce)
                    {
                        timesUp();
                    }
                }
            }


        }
        if (modStat == moduleStatus.part2) 
        { 
           


        }

        if (modStat == moduleStatus.drill2) 
        {
           
            if (countDownBool)
            {
                if (countDown > 0)
                {
                    countDown -= Time.unscaledDeltaTime;
                    questCountDown.text = countDown.ToString("f0");
                }
                else
                {
                    if (!callOnce)
                    {
                        // Ends the tap round when its 5 seconds run out.
                        timesUp2();
                    }
                }
            }

        }


    }
    private void FixedUpdate()
    {
        
    }
    /// <summary>
    /// Moves one random index from randomNumber into the four lists. For example, with randomNumber
    /// {0,1,2} and x = 1, entry 1 of each source array is appended and the pool becomes {0,2}. Each
    /// source array needs an entry at every pooled index.
    /// </summary>
    void randomizer()
    {
        int x = UnityEngine.Random.Range(0, randomNumber.Count);
        randomQuestion.Add(questions[randomNumber[x]]);
        randomQuestion2.Add(questions2[randomNumber[x]]);
        randomAnswer.Add(answers[randomNumber[x]]);
        wrongAnswer.Add(wrongAnswerArr[randomNumber[x]]);
        randomNumber.Remove(randomNumber[x]);
        Debug.Log(randomQuestion.Count);
    }
    public void clickAnswer(Button btn)
    {
        // Restores the normal time scale that showQuestion paused, whether or not a question is
        // pending.
        Time.timeScale = 1;
        if (randomQuestion.Count != 0 && randomQuestion != null)
        {
            // The answer is correct when the pressed button's label matches the head answer
            // exactly as text.
            if (btn.GetComponentInChildren<Text>().text == randomAnswer[0])
            {
                player.GetComponent<RacerMath>().addSpeed();
                FindObjectOfType<AudioManager>().Play("Correct");
                if (myState == moduleState.Drill) 
                {
                    // Only Drill mode scores; in Lesson mode an answer only changes speeds.
                    raceScore++;
                }
            }
            else
            {

                FindObjectOfType<AudioManager>().Play("invalid");

                // A wrong answer slows all three racers, not only the player.
                player.GetComponent<RacerMath>().minusSpeed();
                AI1.GetComponent<RacerMath>().minusSpeed();
                AI2.GetComponent<RacerMath>().minusSpeed();
            }
            // Drops the answered question from all four lists so they stay aligned and the next
            // showQuestion shows the following one.
            randomQuestion.Remove(randomQuestion[0]);
            randomQuestion2.Remove(randomQuestion2[0]);
            randomAnswer.Remove(randomAnswer[0]);
            wrongAnswer.Remove(wrongAnswer[0]);

            QuestionPanel.SetActive(false);
            FindObjectOfType<AudioManager>().Play("boost");
            // The countdown keeps running to zero, so this flag stops Update from also calling
            // timesUp for this question.
            callOnce = true;

        }
    }
    /// <summary>
    /// Treats an expired countdown like a wrong answer: all racers slow down and the head question
    /// is consumed. A question must be queued, and showQuestion only starts the countdown when one
    /// is.
    /// </summary>
    void timesUp()
    {
        Time.timeScale = 1;
        FindObjectOfType<AudioManager>().Play("invalid");
        player.GetComponent<RacerMath>().minusSpeed();
        AI1.GetComponent<RacerMath>().minusSpeed();
        AI2.GetComponent<RacerMath>().minusSpeed();
        randomQuestion.Remove(randomQuestion[0]);
        randomQuestion2.Remove(randomQuestion2[0]);
        randomAnswer.Remove(randomAnswer[0]);
        wrongAnswer.Remove(wrongAnswer[0]);

        QuestionPanel.SetActive(false);
        FindObjectOfType<AudioManager>().Play("boost");
        callOnce = true;	
    }
    /// <summary>
    /// Because Count shrinks as randomizer removes indices, one call moves about half of them. With
    /// 4 indices it draws 2; the next frame draws 1 of the remaining 2, and the frame after that
    /// draws the last.
    /// </summary>
    void setList()
    {
        if (randomNumber != null)
        {
            for (int i = 0; i < randomNumber.Count; i++)
            {
                randomizer();
            }
        }
    }

    public void showQuestion()
    {

        // Each question gets 10 seconds of real time; with none left, no countdown runs.
        countDown = 10;
        countDownBool = randomQuestion.Count > 0;
        callOnce = false;
        FindObjectOfType<AudioManager>().Stop("boost");
        if (randomQuestion != null && randomQuestion.Count > 0)
        {
          
            QuestionPanel.SetActive(true);
            // A red question mark sits between the two question parts.
            questionText.text = randomQuestion[0] + "  <color=#ff0000ff>?</color>  " + randomQuestion2[0];
                // The correct answer goes on a random button. The wrong answer goes on btnAr[0]
                // when x is 1 and on btnAr[1] otherwise, so with two buttons x = 0 puts the
                // correct answer on button 0 and the wrong one on button 1.
                int x = UnityEngine.Random.Range(0, btnAr.Length);
            btnAr[x].GetComponentInChildren<Text>().text = randomAnswer[0];

            if (x == 1)
            {
                btnAr[0].GetComponentInChildren<Text>().text = wrongAnswer[0];
            }
            else
            {
                btnAr[1].GetComponentInChildren<Text>().text = wrongAnswer[0];
            }
            // Pauses the race until clickAnswer or timesUp sets timeScale back to 1.
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Starts a 5-second real-time tap round with the game paused; AddSpeed handles the taps and
    /// timesUp2 ends the round.
    /// </summary>
    public void showTapper()
    {
        countDown = 5;
        countDownBool = true;
        callOnce = false;
        FindObjectOfType<AudioManager>().Stop("boost");
        tapperPanel.SetActive(true);
        Time.timeScale = 0;
    }

    private void timesUp2()
    {
        Time.timeScale = 1;
        tapperPanel.SetActive(false);
        FindObjectOfType<AudioManager>().Play("boost");
        callOnce = true;
    }

    /// <summary>
    /// Hides the start panel and switches each racer's state, then opens the first question in
    /// Lesson status or the tap round in drill2.
    /// </summary>
    public void start()
    {
        startPanel.SetActive(false);
        player.GetComponent<RacerMath>().changeState();
        AI1.GetComponent<RacerMath>().changeState();
        AI2.GetComponent<RacerMath>().changeState();
        FindObjectOfType<AudioManager>().Play("boost");
        if (modStat == moduleStatus.Lesson) {

            showQuestion();

        }

        if (modStat == moduleStatus.drill2) {

            showTapper();
        }
    }
    public void showPrompt()
    {
        if (count % 2 == 1)
        {
            count++;
            FindObjectOfType<AudioManager>().Stop("boost");
            promptPanel.SetActive(true);
            Time.timeScale = 0;
        }
        else
        {
            count++;
            Time.timeScale = 1;
            promptPanel.SetActive(false);
            FindObjectOfType<AudioManager>().Play("boost");
        }

    }

    public void showStartPanel()
    {
        blockerPanel.SetActive(false);
        startPanel.SetActive(true);
    }

    /// <summary>
    /// Shows the badge for the current finishing position, so rankCount must be a valid index into
    /// rank.
    /// </summary>
    public void showRank()
    {
        FindObjectOfType<AudioManager>().Stop("boost");
        if (modStat == moduleStatus.drill2) {

            FindObjectOfType<AudioManager>().Play("Launch");
            Instantiate(starPop, popPos.transform.position, starPop.transform.rotation);
            rank[rankCount].SetActive(true);
            callOnce = true;

            // Score by place in drill2: rankCount 0 or 1 gives 10, 2 gives 7, and anything higher
            // gives 5.
            if (rankCount < 2)
            {
                raceScore = 10;
            }
            else if (rankCount < 3)
            {
                raceScore = 7;
            }
            else
            {

                raceScore = 5; 
            }

            Finished();
        }
        else
        {
           
            FindObjectOfType<AudioManager>().Play("Launch");
            Instantiate(starPop, popPos.transform.position, starPop.transform.rotation);
            rank[rankCount].SetActive(true);
            callOnce = true;    

            // Outside drill2, Drill mode goes to the finished panel. In Lesson mode, rankCount 2
            // runs finish3 without unlocking anything, while 1 or 0 unlocks the next lesson first.
            if (myState == moduleState.Drill)
            {
                Finished();
            }
            else if(rankCount == 2)
            {
                fl.ExecuteBlock("finish3");
            }
            else if (rankCount == 1)
            {
                // The stored lesson is raised only when the key exists and the current lesson is
                // not behind it. For example, stored 5 with current 5 stores 6, while current 4
                // leaves 5.
                if (PlayerPrefs.HasKey("LessonNumber"))
                {
                    if (PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber"))
                    {
                        PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                        PlayerPrefs.Save();
                    }

                }
                fl.ExecuteBlock("finish2");
            }
            else
            {
                if (PlayerPrefs.HasKey("LessonNumber"))
                {
                    if (PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber"))
                    {
                        PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                        PlayerPrefs.Save();
                    }

                }
                fl.ExecuteBlock("finish");
            }
        }
       
    }

    public void rankCountUp()
    {
        rankCount += 1;
        Debug.Log(rankCount);
    }

    /// <summary>
    /// Runs the flowchart block for grade 4, 5 or 6; any other grade runs nothing.
    /// </summary>
    public void proceed()
    {
        if (PlayerStats.grade == 4)
        {
            fl.ExecuteBlock("G4");
        }

        if (PlayerStats.grade == 5)
        {
            fl.ExecuteBlock("G5");
        }


        if (PlayerStats.grade == 6)
        {
            fl.ExecuteBlock("G6");
        }
    }

    /// <summary>
    /// Shows the score as raceScore/numberOfQuestion and awards stars; the final sound plays 0.5 s
    /// later through Invoke by method name.
    /// </summary>
    void Finished()
    {
        Invoke("callFinalSound", 0.5f);
        Instantiate(starEffects, popPos.transform.position, starEffects.transform.rotation);
        saveScore();
        finishedPanel.SetActive(true);
        gameScore.text = raceScore.ToString() + "/" + numberOfQuestion;
        // All stars are cleared first so only the earned ones show.
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        if (raceScore == numberOfQuestion)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }
        else if (raceScore >= Mathf.Round(numberOfQuestion / 2) + 1)
        {
            star3.SetActive(true);
            star2.SetActive(true);
        }
        else if (raceScore >= Mathf.Round(numberOfQuestion / 2))
        {
            star3.SetActive(true);
        }
    
    }

    /// <summary>
    /// Stores raceScore and a yyyy/MM/dd HH:mm timestamp under keys named after the drill. Grade 4
    /// uses D25 and D27, and grades 5 and 6 share D26 and D28; any other grade or drill stores
    /// nothing before the final Save.
    /// </summary>
    private void saveScore()
    {
        System.DateTime now = System.DateTime.Now;
        string timeAndDate = now.ToString("yyyy/MM/dd HH:mm");

        if (PlayerStats.grade == 4)
        {
            if (DrillStatic.drillName == "D25")
            {
                PlayerPrefs.SetInt("D25score", raceScore);
                PlayerPrefs.SetString("D25DT", timeAndDate);
            }

            if (DrillStatic.drillName == "D27")
            {
                PlayerPrefs.SetInt("D27score", raceScore);
                PlayerPrefs.SetString("D27DT", timeAndDate);
            }
        }

        if (PlayerStats.grade == 5)
        {
            if (DrillStatic.drillName == "D26")
            {
                PlayerPrefs.SetInt("D26score", raceScore);
                PlayerPrefs.SetString("D26DT", timeAndDate);
            }

            if (DrillStatic.drillName == "D28")
            {
                PlayerPrefs.SetInt("D28score", raceScore);
                PlayerPrefs.SetString("D28DT", timeAndDate);
            }

        }


        if (PlayerStats.grade == 6)
        {
            if (DrillStatic.drillName == "D26")
            {
                PlayerPrefs.SetInt("D26score", raceScore);
                PlayerPrefs.SetString("D26DT", timeAndDate);
            }

            if (DrillStatic.drillName == "D28")
            {
                PlayerPrefs.SetInt("D28score", raceScore);
                PlayerPrefs.SetString("D28DT", timeAndDate);
            }

        }

        PlayerPrefs.Save();

    
    }

    /// <summary>
    /// Each tap speeds up the player and shows the running total on the tapped button; clickCount
    /// is never reset here.
    /// </summary>
    public void AddSpeed(Button btn)
    {

        FindObjectOfType<AudioManager>().Play("Correct");
        player.GetComponent<RacerMath>().addSpeedTap();
        clickCount++;
        btn.GetComponentInChildren<Text>().text = clickCount.ToString();

    }

    void callFinalSound()
    {
        FindObjectOfType<AudioManager>().Play("finalSound");
    }

}
