/*
 * Runs a timed quiz of six-choice questions, one question per scene load, and reloads the scene
 * after each answer or timeout. Static state outlives the reloads: the pool of questions not yet
 * removed, the list of questions shown, the running score and the drill that owns them. After ten
 * questions have been shown, a load scores the round instead: it sets the stars, plays the ending
 * through Fungus flowchart blocks, writes the score and a timestamp to the drill's PlayerPrefs
 * keys and saves them, then clears the round. The state is also wiped whenever the loaded drill
 * differs from the one that filled it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FallingQuizGame : MonoBehaviour
{
    [Space]
    public Fungus.Flowchart fl;
    public FallingQuestions[] question;
    [Space]
    static List<FallingQuestions> unansweredQuestion;
    
    FallingQuestions currentQuestion;

    
    /// <summary>
    /// The count of correct answers this round. It is static so reloads keep it, and it is zeroed
    /// by motivation or by a drill change.
    /// </summary>
    static int FallingScore;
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
    /// Each question is added here on display, not on answer, so its count measures questions
    /// shown, including timed-out ones.
    /// </summary>
    static List<FallingQuestions> answeredQuestion = new List<FallingQuestions>();
    /// <summary>
    /// The drill whose round the static pools and score hold.
    /// </summary>
    static string roundDrill;
    [SerializeField] private Text Answer;
    [SerializeField] private Text falseAnswer;
    bool answerClicked;
    public Text Abtn;
    public Text Bbtn;
    public Text Cbtn;
    public Text Dbtn;
    public Text Ebtn;
    public Text Fbtn;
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
        // Another drill starts a round of its own from this scene's questions, whatever the last
        // drill left in the pool.
        if (roundDrill != DrillStatic.drillName)
        {
            roundDrill = DrillStatic.drillName;
            // Setting the pool to null makes setterForEasy rebuild it from this scene's question
            // array.
            unansweredQuestion = null;
            answeredQuestion.Clear();
            FallingScore = 0;
        }
        trueClicked = false;
        falseClicked = false;
        scoreText.text = "SCORE: " + FallingScore + " / 10";
   
        Debug.Log(answeredQuestion.Count);

        // The tenth shown question is the last one. The load that follows shows results instead of
        // asking, and Finished sets isFinished, which halts the countdown.
        if (answeredQuestion.Count >= 10)
        {
            Finished();
            motivation();
            // The list is cleared after Finished has used its count for the score text.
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
                // "f0" rounds to whole seconds, so 0.4 left shows "0".
                timertxt.text = countDownTimer.ToString("f0");
            }
            else
            {
                // Update keeps reaching this branch every frame after timeout, so callOnce limits
                // the sound to once.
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
        // Refills when empty. Example: with 7 questions, after 7 have been removed the pool
        // refills, so the 8th to 10th shown repeat earlier ones.
        if (unansweredQuestion == null || unansweredQuestion.Count == 0)
        {
            unansweredQuestion = question.ToList();
        }
        getRandomQuestion(); 
        
    }


    private void getRandomQuestion()
    {
        // The integer Random.Range excludes its maximum, so the index always falls inside the
        // list.
        int randomQuestionIndex = Random.Range(0, unansweredQuestion.Count);
        currentQuestion = unansweredQuestion[randomQuestionIndex];
        imgQuest.sprite = currentQuestion.img;
        textQuestion.text = currentQuestion.fact;
        // Adding on display is what drives the ten-question limit that Start checks.
        answeredQuestion.Add(currentQuestion);
        Abtn.GetComponent<Text>().text = currentQuestion.Abutton;
        Bbtn.GetComponent<Text>().text = currentQuestion.Bbutton;
        Cbtn.GetComponent<Text>().text = currentQuestion.Cbutton;
        Dbtn.GetComponent<Text>().text = currentQuestion.Dbutton;
        Ebtn.GetComponent<Text>().text = currentQuestion.Ebutton;
        Fbtn.GetComponent<Text>().text = currentQuestion.Fbutton;
    }
    IEnumerator transitionToNextQuestion()
    {
        // The current question is removed before the wait so the next load cannot draw it again,
        // unless the pool is refilled.
        unansweredQuestion.Remove(currentQuestion);
        yield return new WaitForSeconds(timeBetweenQuestions);
        // Reloading the scene rebuilds this component, so instance fields such as the timer,
        // answerClicked and callOnce return to their scene values.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void Aclicked()
    {
        if (currentQuestion.AisTrue)
        {
            Answer.text = "Correct";
            FallingScore = FallingScore + 1;

        }
        else
        {
            Answer.text = "Oops!";
        }
        StartCoroutine(transitionToNextQuestion());
    }
    public void clickAnswer(Button button){
        // Only the first click changes the score. Every click still stops the flowchart and starts
        // a transition.
        if(!answerClicked){
            // Button names "1" to "6" map to answers A to F. The name is compared as text, so each
            // button in the scene must carry exactly one of these names.
            if(button.name == "1"){ 
                if(currentQuestion.AisTrue){
                   Answer.text = "Correct!";
                   FallingScore = FallingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                
                   FindObjectOfType<AudioManager>().Play("invalid");
                   Answer.text = "Oops!";
                }
            } else if(button.name == "2"){
                if(currentQuestion.BisTrue){
                   Answer.text = "Correct!";
                   FallingScore = FallingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                
                    FindObjectOfType<AudioManager>().Play("invalid");
                    Answer.text = "Oops!";
                }
            } else if(button.name == "3"){
                if(currentQuestion.CisTrue){
                   Answer.text = "Correct!";
                   FallingScore = FallingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                    FindObjectOfType<AudioManager>().Play("invalid");
                    Answer.text = "Oops!";
                }
            } else if(button.name == "4"){
                if(currentQuestion.DisTrue){
                   Answer.text = "Correct!";
                   FallingScore = FallingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                   FindObjectOfType<AudioManager>().Play("invalid");
                   Answer.text = "Oops!";
                }
            } else if(button.name == "5"){   
                if(currentQuestion.EisTrue){
                   Answer.text = "Correct!";
                   FallingScore = FallingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                   FindObjectOfType<AudioManager>().Play("invalid");
                   Answer.text = "Oops!";
                }
            } else if(button.name == "6"){
                if(currentQuestion.FisTrue){
                   Answer.text = "Correct!";
                   FallingScore = FallingScore + 1;
                   FindObjectOfType<AudioManager>().Play("Correct");
                } else {
                   Answer.text = "Oops!";
                   FindObjectOfType<AudioManager>().Play("invalid");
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
        // The timestamp is kept to the minute and stored next to the score as the drill's last
        // play time.
        string date = now.ToString("yyyy/MM/dd HH:mm");

        Invoke("callFinalSound", 0.5f);
        fl.ExecuteBlock("stop");

        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);

        isFinished = true;
        finishedPanel.SetActive(true);
        gameScore.text = FallingScore.ToString() +"/" +answeredQuestion.Count;
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        // Example thresholds: 10 lights all three stars, 7 to 9 light star2 and star3, 5 or 6
        // light star3, and 4 or below lights none.
        if (FallingScore == 10)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }
        else if(FallingScore >= 7){
             star3.SetActive(true);
             star2.SetActive(true);
        }
        else if (FallingScore >= 5){
            star3.SetActive(true);
        }
  
        // Only drill names D1 to D6 write a score. An empty name, as left by playLaunchSound,
        // writes nothing.
        if(DrillStatic.drillName=="D1"){
            PlayerPrefs.SetInt("D1score",FallingScore);
            PlayerPrefs.SetString("D1DT",date);
        }
        else if(DrillStatic.drillName=="D2"){
            PlayerPrefs.SetInt("D2score",FallingScore);
            PlayerPrefs.SetString("D2DT",date);
        }
        else if(DrillStatic.drillName=="D3"){
            PlayerPrefs.SetInt("D3score",FallingScore);
            PlayerPrefs.SetString("D3DT",date);
        }
        else if(DrillStatic.drillName=="D4"){
            PlayerPrefs.SetInt("D4score",FallingScore);
            PlayerPrefs.SetString("D4DT",date);
        }
        else if(DrillStatic.drillName=="D5"){
            PlayerPrefs.SetInt("D5score",FallingScore);
            PlayerPrefs.SetString("D5DT",date);
        }
        else if(DrillStatic.drillName=="D6"){
            PlayerPrefs.SetInt("D6score",FallingScore);
            PlayerPrefs.SetString("D6DT",date);
        }
        // Writes the new score and time to disk now rather than waiting for the application to
        // quit.
        PlayerPrefs.Save();
    }

    void motivation()
    {
        // Picks the flowchart block with the same thresholds as the stars. Every branch zeroes the
        // score so the next round starts at 0.
        if (FallingScore == 10)
        {
            fl.ExecuteBlock("PerfectScore");
            FallingScore = 0;

        }
        else if (FallingScore >= 7)
        {
            fl.ExecuteBlock("2star");
            FallingScore = 0;
        }
        else if (FallingScore >= 5)
        {
            fl.ExecuteBlock("1star");
            FallingScore = 0;
        }
        else
        {
            FallingScore = 0;
        }
    }
    public void proceed()
    {
         FindObjectOfType<AudioManager>().Play("Launch");
         // The Launch sound plays at once. Half a second later, playLaunchSound clears drillName
         // and ends the audio.
         Invoke("playLaunchSound", 0.5f);
        fl.ExecuteBlock("Proceed");
    }
    public void playLaunchSound()
    {
        
        // With drillName empty, the next Start differs from roundDrill only if a new drill has
        // been set, and it then resets the round.
        DrillStatic.drillName = string.Empty;
        FindObjectOfType<AudioManager>().end();
    }
    void callFinalSound(){
        FindObjectOfType<AudioManager>().Play("finalSound");
    }
}
