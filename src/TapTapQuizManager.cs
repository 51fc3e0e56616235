/*
 * Runs a timed true-or-false quiz in which each question takes one scene load. Start shows the
 * results once enough questions have been drawn, and otherwise draws a random question. The player
 * answers by tapping Hot or Cold until that button's random counter runs out. An answer or an
 * expired timer removes the question and reloads the scene after one second. Static lists and the
 * static score carry progress across these reloads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TapTapQuizManager : MonoBehaviour
{
    [Header ("stars")]
    public GameObject starEffects;
    public GameObject star1, star2, star3;
    public Fungus.Flowchart fl;
    public List<Questions> questions;
    /// <summary>
    /// Static, so it grows across reloads. A question is added when it is drawn, and the list's
    /// count decides when the quiz is over.
    /// </summary>
    public static List<Questions> answeredQuestionTap = new List<Questions>();
    /// <summary>
    /// Null on the first load, and refilled with a copy of questions whenever it is empty.
    /// </summary>
    public static List<Questions> unansweredQuestionTap;
    private Questions currentQuestion;

    public static int scoreTap;

    public int numberOfQuestion;
    /// <summary>
    /// Random.Range with ints excludes max, so min 3 and max 6 give tap counts of 3, 4 or 5.
    /// </summary>
    public int min, max, tapCountA, tapCountB;

    public Image questionImage;
    public Text questionDisplay, scoreDisplay, aText, bText;

    private bool HotisAnswer;
    /// <summary>
    /// callOnce makes sure the answer feedback and checkAnswer happen at most once for each
    /// question.
    /// </summary>
    private bool isFinished = false, callOnce = false;

    public float countdownTimer;
    public Text timerText;

    [Header ("Finished Panel")]
    public GameObject finishedPanel;

    public Text gameScore;

    public GameObject clickEffect1, clickEffects2;
    public GameObject hotPos, coldPos;
    public Sprite ekz;
    public GameObject correctMark;
    // Start is called before the first frame update
    void Start()
    {
        // Checked before drawing, so the results appear on the load after the last question.
        // Clearing the static list lets a new play start over.
        if (answeredQuestionTap.Count >= numberOfQuestion)
        {
            Finished();
            answeredQuestionTap.Clear();
            Debug.Log ("Finished");
        }
        else
        {
            questionSetter();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isFinished)
        {
            if (countdownTimer > 0)
            {
                countdownTimer -= Time.deltaTime;
                // The f0 format rounds the remaining time to whole seconds.
                timerText.text = countdownTimer.ToString("f0");
            }
            else
            {
                if (!callOnce)
                {
                    correctMark.SetActive (true);
                    correctMark.GetComponent<Image>().sprite = ekz;
                    FindObjectOfType<AudioManager>().Play ("invalid");
                    callOnce = true;
                }
                // Started on each frame once time is up, until the reload replaces the scene.
                StartCoroutine(transitionToNextQuestion());
            }
        }
    }

    void getRandomQuestion()
    {
        // questionSetter has refilled the list if it was empty, and the exclusive upper bound
        // keeps the index valid.
        int randomIndex = UnityEngine.Random.Range(0, unansweredQuestionTap.Count);
        currentQuestion = unansweredQuestionTap[randomIndex];
        HotisAnswer = currentQuestion.isTrue;
        questionDisplay.text = currentQuestion.fact;
        questionImage.sprite = currentQuestion.img;
        tapCountA = UnityEngine.Random.Range(min, max);
        tapCountB = UnityEngine.Random.Range(min, max);
        aText.text = tapCountA.ToString();
        bText.text = tapCountB.ToString();

        // Added when drawn, not when answered, so a timed-out question still counts toward
        // numberOfQuestion.
        answeredQuestionTap.Add(currentQuestion);
    }

    void questionSetter()
    {
        if (unansweredQuestionTap == null || unansweredQuestionTap.Count == 0)
        {
            // ToList makes a copy, so removing questions later leaves the inspector list intact.
            unansweredQuestionTap = questions.ToList();
        }
        getRandomQuestion();

    }

    public void tapAnswer(Button button)
    {
        Text[] buttonText = button.GetComponentsInChildren<Text>();
        // The second Text found under the button holds that button's remaining tap count.
        string checkCount = buttonText[1].text;
        int total;
        if (int.TryParse(checkCount, out total))
        {
            // Each tap lowers the count, and the tap that finds it at zero submits. A count of 3
            // takes four taps: 3 to 2, 2 to 1, 1 to 0, then the answer.
            if (total > 0)
            {
                total--;
                buttonText[1].text = total.ToString();
                FindObjectOfType<AudioManager>().Play("butClick");
                if (button.name == "Hot")
                {
                    Instantiate(clickEffect1, hotPos.transform.position, clickEffect1.transform.rotation);
                }
                else
                {
                    Instantiate(clickEffects2, coldPos.transform.position, clickEffects2.transform.rotation);
                }

            }

            else if (total == 0)
            {
                buttonText[1].text = total.ToString();
                if (!callOnce)
                {
                    checkAnswer(button.name);
                    callOnce = true;
                }

            }
        }
    }

    void checkAnswer(string name)
    {
        // Hot is right when the question's isTrue is set and Cold when it is not. A wrong pick
        // swaps the mark's sprite to ekz.
        if (name == "Hot")
        {
            if (HotisAnswer)
            {
                FindObjectOfType<AudioManager>().Play("Correct");
                correctMark.SetActive(true);
                scoreTap++;
            }
            else
            {
                correctMark.SetActive(true);
                correctMark.GetComponent<Image>().sprite = ekz;
                FindObjectOfType<AudioManager>().Play("invalid");
            }

        }
        else if (name == "Cold")
        {
            if (!HotisAnswer)
            {
                FindObjectOfType<AudioManager>().Play("Correct");
                correctMark.SetActive(true);
                scoreTap++;
            }
            else
            {
                correctMark.SetActive(true);
                correctMark.GetComponent<Image>().sprite = ekz;
                FindObjectOfType<AudioManager>().Play("invalid");
            }

        }
        StartCoroutine(transitionToNextQuestion());

    }

    IEnumerator transitionToNextQuestion()
    {
        // Removed before the wait, so the reloaded scene cannot draw it again.
        unansweredQuestionTap.Remove(currentQuestion);
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

    void Finished()
    {
        DateTime dateTime = System.DateTime.Now;
        // The timestamp is saved next to the score for the drill.
        string formatTime = dateTime.ToString("yyyy/MM/dd HH:mm");
        Invoke ("callFinalSound", 0.5f);
        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);
        isFinished = true;
        finishedPanel.SetActive(true);
        gameScore.text = scoreTap.ToString() + "/" + numberOfQuestion;
        star1.SetActive (false);
        star2.SetActive (false);
        star3.SetActive (false);
        // Exactly 10 earns three stars, 7 or more (other than 10) earns two, 5 or 6 earns one, and
        // less earns none, whatever numberOfQuestion is.
        if (scoreTap == 10)
        {
            star1.SetActive (true);
            star2.SetActive (true);
            star3.SetActive (true);
        }
        else if (scoreTap >= 7)
        {
            star3.SetActive (true);
            star2.SetActive (true);
        }
        else if (scoreTap >= 5)
        {
            star3.SetActive (true);
        }

        // Only drill D18 in grade 4 and D19 in grades 5 and 6 are saved. Both branches write the
        // same keys, so the latest play overwrites any earlier score.
        if (PlayerStats.grade == 4 && DrillStatic.drillName == "D18")
        {
            if (PlayerPrefs.HasKey("D18score"))
            {
                PlayerPrefs.SetInt("D18score", scoreTap);
                PlayerPrefs.SetString("D18DT", formatTime);

            }
            else
            {
                PlayerPrefs.SetInt("D18score", scoreTap);
                PlayerPrefs.SetString("D18DT", formatTime);
            }

        }

        if (PlayerStats.grade == 5 || PlayerStats.grade == 6)
        {
            if (DrillStatic.drillName == "D19")
            {
                if (PlayerPrefs.HasKey("D19score"))
                {
                    PlayerPrefs.SetInt("D19score", scoreTap);
                    PlayerPrefs.SetString("D19DT", formatTime);

                }
                else
                {
                    PlayerPrefs.SetInt("D19score", scoreTap);
                    PlayerPrefs.SetString("D19DT", formatTime);
                }
            }
        }

        PlayerPrefs.Save();
        Debug.Log(formatTime);
        // Reset after saving, so the next play starts from zero.
        scoreTap = 0;
    }

    public void callFinalSound()
    {
        FindObjectOfType<AudioManager>().Play("finalSound");
    }
}
