/*
 * Runs one timed multiple-choice question per scene load and reloads the same scene after each
 * answer or timeout to bring up the next one. Static fields carry the round across reloads:
 * unansweredQuestion is the pool still to draw from, answeredQuestion counts the questions shown,
 * and FadingScore counts correct answers. On each load, Start either shows a random question or,
 * once ten have been shown, opens the finished panel, sets the stars, stores the score under the
 * current drill's PlayerPrefs keys and resets the round. A Fungus Flowchart runs named blocks for
 * narration along the way.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each answer flag is checked on its own, so the data may mark any number of the four labels as
/// correct.
/// </summary>
[System.Serializable]
public class FadingQuestions
{
    public string fact;
    public Sprite img;

    public bool AisTrue;
    public bool BisTrue;
    public bool CisTrue;
    public bool DisTrue;
    public string Abutton;
    public string Bbutton;
    public string Cbutton;
    public string Dbutton;
    

}
public class FadingQuizGame : MonoBehaviour
{
    [Space]
    public Fungus.Flowchart fl;
    public FadingQuestions[] question;
    [Space]
    static List<FadingQuestions> unansweredQuestion;
    
    FadingQuestions currentQuestion;

    
    static int FadingScore;
    private float startTime;
    public float countDownTimer;

    string imageName;
    public GameObject trueButton;
    public GameObject falseButton;
    private bool trueClicked;
    private bool falseClicked;
    public Text timertxt;
    public bool isFinished;
    /// <summary>
    /// Questions are added here when they are shown, not when they are answered, so a timed-out
    /// question still counts toward the ten.
    /// </summary>
    static List<FadingQuestions> answeredQuestion = new List<FadingQuestions>();
    [SerializeField] private Text Answer;
    [SerializeField] private Text falseAnswer;
    bool answerClicked;
    public Text Abtn;
    public Text Bbtn;
    public Text Cbtn;
    public Text Dbtn;
    [SerializeField]Image imgQuest;
    public Text scoreText;
    public Text textQuestion;
    [Space]
    [Header("Finished Panel")]
    public GameObject finishedPanel;
    public Text gameScore;
    public GameObject starEffects;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    bool callOnce;
    [SerializeField] float timeBetweenQuestions = 1f;

    // Start is called before the first frame update
    void Start()
    {
        trueClicked = false;
        falseClicked = false;
        scoreText.text = "SCORE: " + FadingScore + " / 10";
   
        Debug.Log(answeredQuestion.Count);

        // Reaching ten ends the round. This load shows the results instead of a question, so the
        // countdown stops through isFinished.
        if (answeredQuestion.Count >= 10)
        {
            Finished();
            motivation();
            // The list is cleared only after Finished has printed its count, and motivation has
            // already zeroed the score, so the next load starts a fresh round.
            answeredQuestion.Clear();
        }
        else
        {
            callOnce = false;
            setterForEasy();
            fl.ExecuteBlock("New Block1");
        }
       
    }

  // Update is called once per frame
    void Update()
    {
  
        if (!isFinished)
        {
            if (countDownTimer > 0)
            {
                countDownTimer -= Time.deltaTime;
                // "f0" rounds to a whole number, so 2.6 seconds left shows as "3".
                timertxt.text = countDownTimer.ToString("f0");
            }
            else
            {
                if(!callOnce){
                   FindObjectOfType<AudioManager>().Play("invalid");
                   callOnce = true;
                }
                
                 StartCoroutine(transitionToNextQuestion());

            }
        }
    }


    void setterForEasy()
    {
        // If the pool holds fewer than ten questions it refills partway through the round.
        // Example: with 8 questions, the 9th and 10th shown repeat earlier ones.
        if (unansweredQuestion == null || unansweredQuestion.Count == 0)
        {
            unansweredQuestion = question.ToList();
        }
        getRandomQuestion(); 
        
    }


    private void getRandomQuestion()
    {
        // The integer overload of Random.Range excludes its maximum, so the index runs from 0 to
        // Count - 1.
        int randomQuestionIndex = Random.Range(0, unansweredQuestion.Count);
        currentQuestion = unansweredQuestion[randomQuestionIndex];
        imgQuest.sprite = currentQuestion.img;
        textQuestion.text = currentQuestion.fact;
        answeredQuestion.Add(currentQuestion);
        Abtn.GetComponent<Text>().text = currentQuestion.Abutton;
        Bbtn.GetComponent<Text>().text = currentQuestion.Bbutton;
        Cbtn.GetComponent<Text>().text = currentQuestion.Cbutton;
        Dbtn.GetComponent<Text>().text = currentQuestion.Dbutton;
    }
    IEnumerator transitionToNextQuestion()
    {
        // The question leaves the pool before the wait, so the reloaded scene cannot draw it again
        // until the pool refills.
        unansweredQuestion.Remove(currentQuestion);
        yield return new WaitForSeconds(timeBetweenQuestions);
        // A reload recreates this component. Instance fields such as countDownTimer, answerClicked
        // and callOnce return to their scene values, while the static fields keep the round.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void Aclicked()
    {
        if (currentQuestion.AisTrue)
        {
            Answer.text = "Correct";
            FadingScore = FadingScore + 1;

        }
        else
        {
            Answer.text = "Oops!";
        }
        StartCoroutine(transitionToNextQuestion());
    }
    public void clickAnswer(Button button){
        // Only the first click is scored. Later clicks still stop the flowchart and start another
        // transition.
        if(!answerClicked){
            // Button names "1" to "4" map to answers A to D. Any other name scores nothing but
            // still sets answerClicked.
            if(button.name == "1"){ 
                if(currentQuestion.AisTrue){
                   Answer.text = "Correct!";
                   FadingScore = FadingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                
                   FindObjectOfType<AudioManager>().Play("invalid");
                   Answer.text = "Oops!";
                }
            } else if(button.name == "2"){
                if(currentQuestion.BisTrue){
                   Answer.text = "Correct!";
                   FadingScore = FadingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                
                    FindObjectOfType<AudioManager>().Play("invalid");
                    Answer.text = "Oops!";
                }
            } else if(button.name == "3"){
                if(currentQuestion.CisTrue){
                   Answer.text = "Correct!";
                   FadingScore = FadingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                    FindObjectOfType<AudioManager>().Play("invalid");
                    Answer.text = "Oops!";
                }
            } else if(button.name == "4"){
                if(currentQuestion.DisTrue){
                   Answer.text = "Correct!";
                   FadingScore = FadingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                   FindObjectOfType<AudioManager>().Play("invalid");
                   Answer.text = "Oops!";
                }
            }
           
            answerClicked = true;
        }
        fl.ExecuteBlock("stop");
         StartCoroutine(transitionToNextQuestion());
    }
    protected void Finished()
    {

        System.DateTime now = System.DateTime.Now;
        // A local timestamp to the minute is stored beside the score as the drill's last play
        // time.
        string date = now.ToString("yyyy/MM/dd HH:mm");

        Invoke("callFinalSound", 0.5f);
        fl.ExecuteBlock("stop");

        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);

        isFinished = true;
        finishedPanel.SetActive(true);
        // The score is shown out of the number of questions shown, which is normally ten.
        gameScore.text = FadingScore.ToString() +"/" +answeredQuestion.Count;
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        // Thresholds: 10 lights three stars, 7 to 9 light star2 and star3, 5 or 6 light star3
        // only, and below 5 lights none. Example: a score of 8 shows two stars.
        if (FadingScore == 10)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }
        else if(FadingScore >= 7){
             star3.SetActive(true);
             star2.SetActive(true);
        }
        else if (FadingScore >= 5){
            star3.SetActive(true);
        }

        // drillName picks the PlayerPrefs key pair. Any other name, including the empty one left
        // by playLaunchSound, stores nothing.
        if(DrillStatic.drillName=="D1"){
            PlayerPrefs.SetInt("D1score",FadingScore);
            PlayerPrefs.SetString("D1DT",date);
        }
        else if(DrillStatic.drillName=="D2"){
            PlayerPrefs.SetInt("D2score",FadingScore);
            PlayerPrefs.SetString("D2DT",date);
        }
        else if(DrillStatic.drillName=="D3"){
            PlayerPrefs.SetInt("D3score",FadingScore);
            PlayerPrefs.SetString("D3DT",date);
        }
        else if(DrillStatic.drillName=="D4"){
            PlayerPrefs.SetInt("D4score",FadingScore);
            PlayerPrefs.SetString("D4DT",date);
        }
        else if(DrillStatic.drillName=="D5"){
            PlayerPrefs.SetInt("D5score",FadingScore);
            PlayerPrefs.SetString("D5DT",date);
        }
        else if(DrillStatic.drillName=="D6"){
            PlayerPrefs.SetInt("D6score",FadingScore);
            PlayerPrefs.SetString("D6DT",date);
        }
    }

    void motivation()
    {
        // Uses the same thresholds as the stars to pick the flowchart block, and every branch
        // zeroes the score for the next round.
        if (FadingScore == 10)
        {
            fl.ExecuteBlock("PerfectScore");
            FadingScore = 0;

        }
        else if (FadingScore >= 7)
        {
            fl.ExecuteBlock("2star");
            FadingScore = 0;
        }
        else if (FadingScore >= 5)
        {
            fl.ExecuteBlock("1star");
            FadingScore = 0;
        }
        else
        {
            FadingScore = 0;
        }
    }
    public void proceed()
    {
        FindObjectOfType<AudioManager>().Play("Launch");
        // The Launch sound plays at once. Half a second later, playLaunchSound clears the drill
        // name and ends the audio.
        Invoke("playLaunchSound", 0.5f);
        fl.ExecuteBlock("Proceed");
    }
    public void playLaunchSound()
    {
        DrillStatic.drillName = string.Empty;
        FindObjectOfType<AudioManager>().end();
    }
    void callFinalSound(){
        FindObjectOfType<AudioManager>().Play("finalSound");
    }
}
