/*
 * Runs a timed quiz round of ten three-answer questions, each shown with a fact text and image in
 * its own load of the same scene. Start either draws a random question from the static pool or,
 * after ten, shows the results, saves the score under the current drill and runs a Fungus block
 * for the score tier. An answer or the countdown reaching zero settles the question, removes it
 * from the pool and reloads the scene after a delay. Pool, asked list and score carry across
 * reloads; proceed then picks the next Fungus block by player grade.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuizManagerMed : MonoBehaviour
{
    public Fungus.Flowchart fl;
    public StageSwitcher ss;

    /// <summary>
    /// Copied into a new list whenever the pool runs empty; it needs at least one question.
    /// </summary>
    public QuestionsMed[] questions;

    public static List<QuestionsMed> unansQuestion;
    /// <summary>
    /// Gains one entry per question shown; at ten Start ends the round, and its count is the
    /// score's denominator.
    /// </summary>
    private static List<QuestionsMed> answeredQuestion= new List<QuestionsMed>();
    QuestionsMed currentQuestion;

    static int score;

    [Header("GUI SETTER")]

    public Text Abtn;
    public Text Bbtn;
    public Text Cbtn;
    public Image imgQuest;

    public Text textQuestion;

    public Text resultText;


    [SerializeField]

    private Animator anim;

    [SerializeField]

    private float timeBetweenQuestions=1f;



    //FINISHED PANEL
    [Space]


    [Header("Finished Panel")]
    public GameObject finishedPanel;
    public Text gameScore;
    public GameObject starEffects, star1, star2, star3;

    [Space]
    [Header("Timer")]
    public bool isFinished;
    public Text timertxt;
    public float countDownTimer;
    private bool callOnce;

    int starCount;

    /// <summary>
    /// Start, Update, getRandomQuestion and setQuestion are virtual so a subclass can replace them;
    /// the log prints how many questions have been asked.
    /// </summary>
    protected virtual void Start()
    {
        Debug.Log(answeredQuestion.Count);
        // Finished must read the asked count before Clear, and motivation zeroes score only after
        // Finished has displayed and saved it.
        if (answeredQuestion.Count >= 10)
        {

            Finished();
            motivation();
            answeredQuestion.Clear();
        }
        else
        {
            callOnce = false;
            setQuestion();
        }

    }

    protected virtual void Update()
    {

        if (isFinished == false)
        {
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

    protected virtual void getRandomQuestion()
    {
        int randomNumber = UnityEngine.Random.Range(0, unansQuestion.Count);

        currentQuestion = unansQuestion[randomNumber];
        imgQuest.sprite = currentQuestion.img;
        // fact is the question text, shown with the image and the three answers.
        textQuestion.text = currentQuestion.fact;

        answeredQuestion.Add(currentQuestion);

        Abtn.GetComponent<Text>().text = currentQuestion.Abutton;
        Bbtn.GetComponent<Text>().text = currentQuestion.Bbutton;
        Cbtn.GetComponent<Text>().text = currentQuestion.Cbutton;
     
    }

    public void Aclicked()
    {
        // One answer per question, and none once time is up: callOnce is set by the first.
        if (callOnce) return;
        callOnce = true;
        // A correct pick adds one point; both branches set isTrigger for the animator to show
        // resultText before the reload.
        if (currentQuestion.AisTrue)

        {
            resultText.text = "Correct!";
            score += 1;
            FindObjectOfType<AudioManager>().Play("Correct");
            anim.SetBool("isTrigger", true);

        }

        else
        {
            FindObjectOfType<AudioManager>().Play("invalid");
            resultText.text = "Oops!";
            anim.SetBool("isTrigger", true);
        }

        StartCoroutine(transitionToNextQuestion());

    }

    public void Bclicked()
    {
        if (callOnce) return;
        callOnce = true;
        if (currentQuestion.BisTrue)
        {
            resultText.text = "Correct!";
            score+=1;
            FindObjectOfType<AudioManager>().Play("Correct");
            anim.SetBool("isTrigger", true);

        }
        else
        {
            FindObjectOfType<AudioManager>().Play("invalid");
            resultText.text = "Oops!";
            anim.SetBool("isTrigger", true);
        }

        StartCoroutine(transitionToNextQuestion());

    }

    public void Cclicked()
    {
        if (callOnce) return;
        callOnce = true;
        if (currentQuestion.CisTrue)
        {
            resultText.text = "Correct!";
            score+=1;
            FindObjectOfType<AudioManager>().Play("Correct");
            anim.SetBool("isTrigger", true);

        }
        else
        {
            FindObjectOfType<AudioManager>().Play("invalid");
            resultText.text = "Oops!";
            anim.SetBool("isTrigger", true);
        }

        StartCoroutine(transitionToNextQuestion());


    }

    IEnumerator transitionToNextQuestion()
    {
        // Removed before the wait so the reload cannot pick it again; loading the active build
        // index restarts this scene.
        unansQuestion.Remove(currentQuestion);
        yield return new WaitForSeconds(timeBetweenQuestions);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

    protected virtual void setQuestion()
    {
        // Refills only when empty, so leftovers from one round carry into the next; ToList gives a
        // fresh list, leaving the array untouched by Remove.
        if (unansQuestion == null || unansQuestion.Count==0)
            unansQuestion = questions.ToList();
        getRandomQuestion();
    }


    protected void Finished()
    {
        DateTime myDateTime = DateTime.Now;
        // In a custom format '/' becomes the current culture's date separator, so the stored text
        // can differ by locale.
        string sqlFormattedDate = myDateTime.ToString("yyyy/MM/dd HH:mm");

        // Invoke finds callFinalSound by name, so renaming it silently stops the sound.
        Invoke("callFinalSound", 0.5f);

        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);
        this.isFinished = true;
        finishedPanel.SetActive(true);
        this.gameScore.text = score.ToString() + "/" + answeredQuestion.Count;

        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        // Star tiers: 10 gives three, 7 to 9 gives two (star2, star3), 5 or 6 gives one (star3),
        // below 5 none; e.g. 6 gives one.
        if (score == 10)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
            starCount = 3;
        }
        else if (score >= 7)
        {
            star3.SetActive(true);
            star2.SetActive(true);
            starCount = 2;
        }
        else if (score >= 5)
        {
            star3.SetActive(true);
            starCount = 1;
        }
        // Drills D3, D4 and D12 each keep their own score and timestamp keys; other names save
        // nothing here.
        if (DrillStatic.drillName == "D3")
        {
            PlayerPrefs.SetInt("D3score", score);
            PlayerPrefs.SetString("D3DT", sqlFormattedDate);
        }
        else if (DrillStatic.drillName == "D4")
        {
            PlayerPrefs.SetInt("D4score", score);
            PlayerPrefs.SetString("D4DT", sqlFormattedDate);
        }
        else if (DrillStatic.drillName == "D12")
        {
            PlayerPrefs.SetInt("D12score", score);
            PlayerPrefs.SetString("D12DT", sqlFormattedDate);
        }
        // D13 is stored only at grade 5 or 6; at any other grade a D13 round saves nothing.
        if (PlayerStats.grade == 5 || PlayerStats.grade == 6)
        {
            if (DrillStatic.drillName == "D13")
            {
                PlayerPrefs.SetInt("D13score", score);
                PlayerPrefs.SetString("D13DT", sqlFormattedDate);
            }
        }
        PlayerPrefs.Save();
    }

    void motivation()
    {
        // Runs the Fungus block for the score tier and zeroes score in every branch; under 5 no
        // block runs.
        if (score == 10)
        {
            score = 0;
            fl.ExecuteBlock("PerfectScore");
        }
        else if (score >= 7)
        {
            score = 0;
            fl.ExecuteBlock("2star");
        }
        else if (score >= 5)
        {
            score = 0;
            fl.ExecuteBlock("1star");

        }
        else
        {
            score = 0;
        }
    }

    public void proceed()
    {
        DrillStatic.drillName = string.Empty;
        FindObjectOfType<AudioManager>().Play("Launch");
        Invoke("destroyAudioManager", 1f);
        // Grade chooses the block: 4 runs lessonModule, 5 runs G5, 6 runs G6; other grades run
        // none, though drillName, the sound and the delayed end() still happen.
        if(PlayerStats.grade == 4)
        {
            fl.ExecuteBlock("lessonModule");
        }
        else if (PlayerStats.grade == 5)
        {
            fl.ExecuteBlock("G5");
        }
        else if(PlayerStats.grade == 6)
        {
            fl.ExecuteBlock("G6");
        }
        
    }

    public void playLaunchSound()
    {
        DrillStatic.drillName = string.Empty;
        FindObjectOfType<AudioManager>().end();
    }

    void destroyAudioManager()
    {
        FindObjectOfType<AudioManager>().end();
    }

    void callFinalSound()
    {
        FindObjectOfType<AudioManager>().Play("finalSound");
    }
}
