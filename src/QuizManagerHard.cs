/*
 * Runs a timed quiz round of ten four-answer questions, each shown in its own load of the same
 * scene. On each load Start either shows a random question from a static pool or, once ten have
 * been asked, shows the results panel, runs a Fungus block by score tier and clears the asked
 * list. An answer click, or the countdown reaching zero, settles the question, drops it from the
 * pool and reloads the scene after timeBetweenQuestions. The pool, the asked list and the score
 * are static so they survive the reload, while the countdown and callOnce start fresh each time.
 */
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

public class QuizManagerHard : MonoBehaviour
{
    public Fungus.Flowchart fl;
    public StageSwitcher ss;
    /// <summary>
    /// Source of the pool; it needs at least one entry, as drawing from an empty pool indexes past
    /// its end.
    /// </summary>
    public List<QuestionsHard> questions;

    public static List<QuestionsHard> unansweredQues; //static so data can carrry on other scene
    /// <summary>
    /// Gains one entry per question shown; ten entries end the round and its count is the
    /// denominator of the shown score.
    /// </summary>
    public static List<QuestionsHard> answeredQues= new List<QuestionsHard>();
    
    
     
     
    QuestionsHard currentQues;//one question at a time
    
    /// <summary>
    /// Static so the score adds up across scene reloads. motivation() resets it to zero once the
    /// round is finished.
    /// </summary>
    static int scoreHard;

    [Header("GUI SETTER")]
   
    public Text Abtn;
    public Text Bbtn;
    public Text Cbtn;
    public Text Dbtn;
    public Image imgQuest;

    public Text resultText;

    [SerializeField]

    private Animator anim;

    [SerializeField]

    private float timeBetweenQuestions = 1f;
     //FINISHED PANEL
    [Space]


    [Header("Finished Panel")]
    public GameObject finishedPanel;
    public Text gameScore;


    public GameObject starEffects,star1,star2,star3;
    [Space]
    [Header("Timer")]
    public bool isFinished;
    public Text timertxt;
    public float countDownTimer;

    bool callOnce;

    int starCount;

    private void Start()
    {
        // Order matters: Finished reads answeredQues.Count for the score text before Clear, and
        // motivation zeroes scoreHard only after Finished has shown and saved it.
        if (answeredQues.Count >= 10)
        {

            Finished();
            motivation();
            answeredQues.Clear();
        }
        else
        {
            // Lets this question take one answer or one timeout, and the timeout sound once.
            callOnce = false ;
            setQuestion();
        }
        
    }

    private void Update()
    {


        if (isFinished == false)
        {
            if (countDownTimer > 0)
            {
                countDownTimer -= Time.deltaTime;
                // f0 shows whole seconds, e.g. 4.6 seconds left displays as 5.
                timertxt.text = countDownTimer.ToString("f0");

            }

            else
            {
                if (callOnce == false)
                {
                    FindObjectOfType<AudioManager>().Play("invalid");
                    callOnce = true;
                }

                // A timed-out question stays in answeredQues, so it still counts toward the ten,
                // just without a point.
                StartCoroutine(transitionToNextQuestion());
            }
        }
    }

    void getRandomQuestion()
    {
        int randomNumber = UnityEngine.Random.Range(0, unansweredQues.Count);

        currentQues = unansweredQues[randomNumber];
        imgQuest.sprite = currentQues.img;
        // Recorded when shown, before any answer, so the round length counts questions asked
        // rather than answered.
        answeredQues.Add(currentQues);

        Abtn.GetComponent<Text>().text = currentQues.Abutton;
        Bbtn.GetComponent<Text>().text = currentQues.Bbutton;
        Cbtn.GetComponent<Text>().text = currentQues.Cbutton;
        Dbtn.GetComponent<Text>().text = currentQues.Dbutton;
    }

    public void Aclicked()
    {
        // One answer per question, and none once time is up: callOnce is set by the first.
        if (callOnce) return;
        callOnce = true;
        // A correct pick adds one point; both branches set isTrigger so the animator shows
        // resultText before the reload.
        if (currentQues.AisTrue)
        {
            resultText.text = "Correct";
            scoreHard += 1;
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
        if (currentQues.BisTrue)
        {
            resultText.text = "Correct";
            scoreHard+=1;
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
        if (currentQues.CisTrue)

        {
            resultText.text = "Correct";
            scoreHard+=1;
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

    public void Dclicked()
    {
        if (callOnce) return;
        callOnce = true;
        if (currentQues.DisTrue)
        {
            resultText.text = "Correct";
            scoreHard+=1;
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
    void setQuestion()
    {
        // Refills only when empty, so questions left after a round of ten carry into the next;
        // ToList makes a new list, so Remove never changes the Inspector list.
        if (unansweredQues == null || unansweredQues.Count == 0)
            unansweredQues = questions.ToList();
        getRandomQuestion();
    }


    IEnumerator transitionToNextQuestion()
    {
        // Removed before the wait so the reload cannot draw this question again; reloading by
        // build index restarts this same scene.
        unansweredQues.Remove(currentQues);
        yield return new WaitForSeconds(timeBetweenQuestions);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

    public  void Finished()
    {
        DateTime myDateTime = DateTime.Now;
        // In a custom format '/' is replaced by the current culture's date separator, so the saved
        // text can differ by locale.
        string sqlFormattedDate = myDateTime.ToString("yyyy/MM/dd HH:mm");

        // Invoke looks the method up by name, so renaming callFinalSound stops the sound without a
        // compile error.
        Invoke("callFinalSound", 0.5f);

        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);
        this.isFinished = true;
        finishedPanel.SetActive(true);
        this.gameScore.text = scoreHard.ToString() + "/" + answeredQues.Count;

        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        // Tiers: 10 lights all three stars, 7 to 9 lights star2 and star3, 5 or 6 lights only
        // star3, below 5 none; e.g. a score of 8 gives two.
        if (scoreHard == 10)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
            starCount = 3;
        }
        else if (scoreHard >= 7)
        {
            star3.SetActive(true);
            star2.SetActive(true);
            starCount = 2;
        }
        else if (scoreHard >= 5)
        {
            star3.SetActive(true);
            starCount = 1;
        }
        // Only drills D5 and D6 get a stored score and timestamp; any other drillName saves
        // nothing, though Save still runs.
        if(DrillStatic.drillName == "D5")
        {
            PlayerPrefs.SetInt("D5score", scoreHard);
            PlayerPrefs.SetString("D5DT", sqlFormattedDate);
        }
        else if(DrillStatic.drillName == "D6")
        {
            PlayerPrefs.SetInt("D6score", scoreHard);
            PlayerPrefs.SetString("D6DT", sqlFormattedDate);
        }
        PlayerPrefs.Save();
    }

    void motivation()
    {
        // Picks a Fungus block with the same tiers as Finished; every branch zeroes scoreHard so
        // the next round starts from nothing, and below 5 no block runs.
        if (scoreHard == 10)
        {
            scoreHard = 0;
            fl.ExecuteBlock("PerfectScore");
        }
        else if (scoreHard >= 7)
        {
            scoreHard = 0;
            fl.ExecuteBlock("2star");
        }
        else if (scoreHard >= 5)
        {
            scoreHard = 0;
            fl.ExecuteBlock("1star");

        }
        else
        {
            scoreHard = 0;
        }
    }

    public void proceed()
    {
        DrillStatic.drillName = string.Empty;
        FindObjectOfType<AudioManager>().Play("Launch");
        // The one-second delay lets Launch play before end() is called; the string must match
        // destroyAudioManager.
        Invoke("destroyAudioManager", 1f);

        fl.ExecuteBlock("lessonModule");
    }

    /// <summary>
    /// Clears the drill like proceed but calls end() at once, with no Launch sound and no Fungus
    /// block.
    /// </summary>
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
