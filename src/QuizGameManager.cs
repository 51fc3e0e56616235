/*
 * Runs a timed true/false quiz that reloads the same scene for every question, so static lists and
 * counters carry progress across reloads. Start either draws a random question from the pool or,
 * once ten questions have been shown, shows the finish panel with stars, saves the score under the
 * drill's PlayerPrefs keys, runs a Fungus block and resets. Answering or running out of time
 * removes the current question from the pool and reloads the scene after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Fungus;

public class QuizGameManager : MonoBehaviour
{
    // Public Variables
    public Questions[] question;
    // questions in Drill
    [Header("stars")]
    public GameObject starEffects;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    /// <summary>
    /// Set once the countdown runs out, so the timeout sound plays a single time and answer taps
    /// are ignored from then on.
    /// </summary>
    bool callOnce;

    // Game Variables
    [Space]
    [SerializeField]
    private float timeBetweenQuestions = 1f;
    /// <summary>
    /// Static so it survives scene reloads. Every question drawn is added here, and reaching ten
    /// entries triggers the finish screen, which clears it.
    /// </summary>
    static List<Questions> answeredQuestion = new List<Questions>();
    /// <summary>
    /// Static pool of questions not yet used, refilled from the inspector array whenever it is null
    /// or empty.
    /// </summary>
    static List<Questions> unansweredQuestion;

    [SerializeField]
    private Text factText;
    [SerializeField]
    private Text trueAnswer;
    [SerializeField]
    private Text falseAnswer;
    [SerializeField]
    private Animator anim;
    Questions currentQuestion;
    static int Score = 0;

    // Timer
    float startTime;
    [Space]
    public float countDownTimer;

    // Game stats
    public GameObject finishedPanel;
    public Text gameScore;
    /// <summary>
    /// Static count of correct answers across reloads. It is reset only in motivation.
    /// </summary>
    static int scoring;
    // for score
    public bool isFinished = false;
    public Text timertxt;

    //Fungus
    public Flowchart flQuiz;
    string imageName;

    public GameObject trueButton;
    public GameObject falseButton;
    bool trueClicked = false;
    bool falseClicked = false;

    // Difficulty Selection
    [Space]
    public string difficulty;
    [SerializeField]
    private Text btn1Text;
    [SerializeField]
    private Text btn2Text;
    [SerializeField]
    private Image imgQuest;
    int starCount;

    // Start is called before the first frame update
    void Start()
    {
        trueClicked = false;
        falseClicked = false;
        Debug.Log(answeredQuestion.Count);
        // For example, the reload after the tenth question finds a count of 10 and shows results
        // instead of an eleventh question.
        if (answeredQuestion.Count >= 10)
        {
            Finished();
            // Must run after Finished, because motivation resets the scoring that Finished
            // displays and saves.
            motivation();
            // clears the question for the start of the next UI Element

            answeredQuestion.Clear();
        }
        else
        {
            callOnce = false;
            setterForEasy();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isFinished)
        {
            // The timer counts down each frame, and "f0" rounds it for display, so 4.6 seconds
            // shows as "5".
            if (countDownTimer > 0)
            {
                countDownTimer -= Time.deltaTime;
                timertxt.text = countDownTimer.ToString("f0");
            }
            else
            {
                if (callOnce == false)
                {
                    FindObjectOfType<AudioManager>().Play("invalid");
                    callOnce = true;
                }
                StartCoroutine(transitionToNextQuestion());
            }
        }
    }

    public void playLaunchSound()
    {
        // Clears the drill name that Finished uses to choose its save keys. The audio manager is
        // ended one second later, after the Launch sound has started.
        DrillStatic.drillName = string.Empty;
        FindObjectOfType<AudioManager>().Play("Launch");
        Invoke("destroyAudioManager", 1f);
    }

    public void proceed()
    {
        DrillStatic.drillName = string.Empty;
        FindObjectOfType<AudioManager>().Play("Launch");
        Invoke("destroyAudioManager", 1f);
        flQuiz.ExecuteBlock("proceed");
    }

    private void destroyAudioManager()
    {
        FindObjectOfType<AudioManager>().end();
    }

    private void callFinalSound()
    {
        FindObjectOfType<AudioManager>().Play("finalSound");
    }

    private void callWrongAns()
    {
        FindObjectOfType<AudioManager>().Play("invalid");
    }

    void getRandomQuestion()
    {
        // The integer Range excludes its upper bound, so a pool of 4 yields an index from 0 to 3.
        int randomQuest = Random.Range(0, unansweredQuestion.Count);
        currentQuestion = unansweredQuestion[randomQuest];
        imgQuest.sprite = currentQuestion.img;
        imageName = currentQuestion.img.name;


        // returns a certain question and then the question will move to the answered list
        answeredQuestion.Add(currentQuestion);
        
            
        // The isTrueAns text goes on btn1 when the statement is true and on btn2 when it is false,
        // and the two feedback labels swap to match.
        if (currentQuestion.isTrue)
        {
            btn1Text.text = currentQuestion.isTrueAns;
            btn2Text.text = currentQuestion.isFalseAns;
            trueAnswer.text = "Correct!";
            falseAnswer.text = "Oops!";
        }
        else
        {
            btn2Text.text = currentQuestion.isTrueAns;
            btn1Text.text = currentQuestion.isFalseAns;
            trueAnswer.text = "Oops!";
            falseAnswer.text = "Correct!";
        }
        
        
    }

    IEnumerator transitionToNextQuestion()
    {
        // Removes the current questions from the unasnwered square
        unansweredQuestion.Remove(currentQuestion);
        // The question is removed before the wait, so the reloaded scene cannot draw it again from
        // the current pool.
        yield return new WaitForSeconds(timeBetweenQuestions);
        // Reloading the active scene restarts this component, so only the static fields keep their
        // values and Start draws the next question.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        
            

    }

    public void userSelectTrue()
    {
        // Either flag, or the timeout's callOnce, blocks further taps from scoring or starting a
        // second transition.
        if (trueClicked == false && falseClicked == false && callOnce == false)
        {
            trueClicked = true;
            anim.SetTrigger("True");
            // Choosing "true" scores only when the question's isTrue is set. userSelectFalse
            // mirrors this.
            if (currentQuestion.isTrue)
            {
                FindObjectOfType<AudioManager>().Play("Correct");
                scoring++;
                Debug.Log("Correct");
            }
            else
            {
                FindObjectOfType<AudioManager>().Play("invalid");
                Debug.Log("Wrong");
            }
            StartCoroutine(transitionToNextQuestion());
        }

    }

    public void userSelectFalse()
    {
        if (trueClicked == false && falseClicked == false && callOnce == false)
        {
            falseClicked = true;
            anim.SetTrigger("False");
            if (!currentQuestion.isTrue)
            {
                FindObjectOfType<AudioManager>().Play("Correct");
                scoring++;
                Debug.Log("Correct");
            }
            else
            {
                FindObjectOfType<AudioManager>().Play("invalid");
                Debug.Log("Wrong");
            }
            StartCoroutine(transitionToNextQuestion());
        }
    }

    void setterForEasy()
    {
        // if the count of unasnwered quesriuon from the insector is met, it will create a new list
        if (unansweredQuestion == null || unansweredQuestion.Count == 0)
        { 
            // ToList makes a separate list, so removing from the pool leaves the inspector array
            // untouched.
            unansweredQuestion = question.ToList();
          
        }
        getRandomQuestion();
        Debug.Log(currentQuestion.fact + " is " + currentQuestion.isTrue);
    }

    void Finished()
    {
        System.DateTime currentDate = System.DateTime.Now;
        string time = currentDate.ToString("yyyy/MM/dd HH:mm");
        Invoke("callFinalSound", 0.5f);
        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);
        isFinished = true;
        finishedPanel.SetActive(true);

        // Shows the score as, for example, "7/10".
        gameScore.text = scoring.ToString() + "/" + answeredQuestion.Count;


        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);

        // A score of 10 lights all three stars, 7 to 9 lights star2 and star3, 5 to 6 lights only
        // star3, and below 5 lights none.
        if(scoring == 10)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }
        else if (scoring >= 7)
        {
            star3.SetActive(true);
            star2.SetActive(true);
        }
        else if (scoring >= 5)
        {
            star3.SetActive(true);
        }

        // Only drills "D1" and "D2" save a result. In both branches, the score and timestamp
        // overwrite any earlier values.
        if (DrillStatic.drillName == "D1")
        {
            if (PlayerPrefs.HasKey("D1score"))
            {
                PlayerPrefs.SetInt("D1score", scoring);
                PlayerPrefs.SetString("D1DT", time);
            }
            else
            {
                PlayerPrefs.SetInt("D1score", scoring);
                PlayerPrefs.SetString("D1DT", time);
            }
        }
        else if (DrillStatic.drillName == "D2")
        {
            if (PlayerPrefs.HasKey("D2score"))
            {
                PlayerPrefs.SetInt("D2score", scoring);
                PlayerPrefs.SetString("D2DT", time);
            }
            else
            {
                PlayerPrefs.SetInt("D2score", scoring);
                PlayerPrefs.SetString("D2DT", time);
            }
        }
        // Writes the PlayerPrefs changes to disk now rather than waiting for the app to quit.
        PlayerPrefs.Save();
        Debug.Log(time);
    }

    IEnumerator JustWait()
    {
        yield return new WaitForSeconds(2f);
    }

    void sayInfo(string imageName)
    {
        if (imageName == "Optimus")
        {

        }
    }

    void motivation()
    {
        // Uses the same thresholds as the stars to choose a Fungus block. Every branch resets
        // scoring to 0, so the next round starts from zero.
        if (scoring == 10)
        {
            flQuiz.ExecuteBlock("PerfectScore");
            scoring = 0;
        }
        else if(scoring >= 7)
        {
            scoring = 0;
            flQuiz.ExecuteBlock("2star");
        }
        else if (scoring >= 5)
        {
            scoring = 0;
            flQuiz.ExecuteBlock("1star");
        }
        else
        {
            scoring = 0;
        }
    }
}
