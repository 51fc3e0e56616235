/*
 * Runs a picture-word quiz in which each question is one load of the scene. Start picks a random
 * unanswered PictureWord, builds a letter button per character of its randomletter array and an
 * empty slot per answer letter, and the player fills slots by tapping letters. When all slots are
 * full, checkAnswer compares them with the answer; a correct one scores. transitionToNextQuestion
 * then drops the question from the pool and reloads the scene after a delay, as a timeout in
 * Update also does. Static pools, the score and roundDrill carry the round across reloads until
 * Start sees enough questions asked and calls Finished, which saves and shows stars.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Fungus;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class wordGameScript : MonoBehaviour
{
    public Flowchart fl;
    public PictureWord[] question;
    public Image imgQuestion;
    public GameObject answerbutton;
    public GameObject choices;


    //Finished panel
    [Header("Finished Panel")]
    public GameObject finishedPanel;
    public Text gameScore;
    public GameObject starEffects;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    //timer
    [Header("Timer")]
    [SerializeField] public Text timerText;
    [SerializeField] float timeBeforeNextQuestion = 5f;
    public float countdownTimer;
    bool callOnce;
    public Text wordPicScore;
    bool isFinished;



    [SerializeField] Transform AnswerField;
    [SerializeField] Transform AnswerField2;
    [SerializeField] Transform LetterField;
    public List<Button> answerHolder = new List<Button>();
    public Button[] optionHolder;
    public List<Button> deactiveList = new List<Button>();
    public List<Button> activeList = new List<Button>();
    /// <summary>
    /// Every question shown so far this round, added when asked rather than when answered; Start
    /// compares its count with numberOfQuestion.
    /// </summary>
    static List<PictureWord> answeredQuestion = new List<PictureWord>();
    /// <summary>
    /// Questions still to draw; null until the first questionSetter, and refilled from question
    /// when empty.
    /// </summary>
    static List<PictureWord> unansweredQuestion;

    PictureWord CurrentPic;

    /// <summary>
    /// The round's correct answers; static so it survives the reload between questions, and
    /// Finished zeroes it after saving.
    /// </summary>
    public static int wordPicScoring;
    /// <summary>
    /// The drill whose round the static pools and score hold.
    /// </summary>
    static string roundDrill;
    public string answer;

    public string answer2; 
    public int numberOfQuestion;

    public enum drillState {normal, flowchart}
        public drillState myDrillState;
    // Start is called before the first frame update
    void Start()
    {
        // Another drill starts a round of its own, so a drill left midway leaves nothing behind.
        if (roundDrill != DrillStatic.drillName)
        {
            roundDrill = DrillStatic.drillName;
            unansweredQuestion = null;
            answeredQuestion.Clear();
            wordPicScoring = 0;
        }
        // Example: two correct with numberOfQuestion 5 shows 2/5 before the next question is
        // built.
        wordPicScore.text =  wordPicScoring +"/" + numberOfQuestion;



        // Reaching the count means the reload after the last question just happened, so the round
        // ends here instead of building another question.
        if (answeredQuestion.Count >= numberOfQuestion)
        {
            Finished();

            // Emptying both pools lets the next load of the scene start a new round.
            unansweredQuestion.Clear();
            answeredQuestion.Clear();

        }
        else
        {
            callOnce = false;
            questionSetter();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isFinished)
        {
            // countdownTimer comes from the inspector and starts over on each scene reload; f0
            // rounds it for display, so 4.6 shows 5.
            if (countdownTimer > 0)
            {
                countdownTimer -= Time.deltaTime;
                timerText.text = countdownTimer.ToString("f0");
            }
            else
            {
                // callOnce makes the invalid sound play once per question, while the reload
                // coroutine moves on.
                if (callOnce == false)
                {
                    FindObjectOfType<AudioManager>().Play("invalid");
                    callOnce = true;
                }


                StartCoroutine(transitionToNextQuestion());
            }
        }

    }

    //player select letter
    public void letter(Button button) {

        // The tapped letter goes into the first empty slot in answerHolder order, with first-word
        // slots before second-word slots.
        foreach (Button a in answerHolder)
        {
            FindObjectOfType<AudioManager>().Play("dropSound");
            string txtAnswerHolder = a.GetComponentInChildren<Text>().text;
            if (string.IsNullOrEmpty(txtAnswerHolder))
            {
                a.GetComponentInChildren<Text>().text = button.GetComponentInChildren<Text>().text;
                button.interactable = false;

                deactiveList.Add(button);
                int deactiveCounter = deactiveList.Count;
                int answerholderCount = answerHolder.Count;

                // Each placed letter adds one disabled choice and ReturnLetter removes one, so
                // equal counts mean every slot is filled. clear re-enables the choices first, and
                // the letters stay in the slots for checkAnswer to read.
                if (deactiveCounter == answerholderCount)
                {
                    clear();
                    checkAnswer();
                }
                break;
            }
        }
    }

    //reset holder
    public void clear()
    {
        foreach(Button c in deactiveList)
        {
            c.interactable = true;
        }
        deactiveList.Clear();
    }

    public void checkAnswer()
    {
        string PlayerAnswer = string.Empty;

        // The slot texts, joined in answerHolder order, must match answer + answer2; for example,
        // answer SEA and answer2 HORSE need the eight slots to read SEAHORSE.
        foreach (Button txtAnswerHolder in answerHolder)
        {
            PlayerAnswer += txtAnswerHolder.GetComponentInChildren<Text>().text;


        }



        string Answer = answer + answer2;
        // Once time is up (callOnce) the answer no longer scores.
        if (PlayerAnswer == Answer && callOnce == false)
        {
            // The question is over, so the countdown stops and cannot time it out.
            isFinished = true;
            FindObjectOfType<AudioManager>().Play("Correct");

            wordPicScoring++;
            StartCoroutine(transitionToNextQuestion());
        }
        else
        {
            // A wrong answer keeps its letters visible for a second, then empties the slots; the
            // choices are already enabled again.
            StartCoroutine(delayClear());
        }

    }


    void getRandomQuestion()
    {
        // Random.Range with int bounds excludes the upper one, so the index always falls within
        // the pool.
        int random = UnityEngine.Random.Range(0, unansweredQuestion.Count);
        CurrentPic = unansweredQuestion[random];
        imgQuestion.sprite = CurrentPic.img;


        //for mystery drill
        if(myDrillState == drillState.flowchart)
        {
            imgQuestion.preserveAspect = true;
        }
        else
        {
            imgQuestion.preserveAspect = false;
        }
        answer = CurrentPic.answer;

        answer2 = CurrentPic.answer2;

        // The question is recorded as asked here; its removal from unansweredQuestion waits until
        // transitionToNextQuestion.
        answeredQuestion.Add(CurrentPic);


        instantiateLetterChoices(CurrentPic.randomletter);

        instantiateAnswerHolder(answer, answer2);

    }
    void questionSetter()
    {
        // An empty pool is refilled from the full question array, so questions can come round
        // again once every one has been removed.
        if (unansweredQuestion == null || unansweredQuestion.Count == 0)
        {
            unansweredQuestion = question.ToList();
        }

        getRandomQuestion();
    }

    void instantiateAnswerHolder(string answer, string answer2)
    {
        int numberOfAnswer = answer.Length;
        int numberOfAnswer2 = answer2.Length;

        // Cell size follows the first word's length only: 10 or more letters gives 30 by 30, 8 or
        // 9 gives 35 by 35, and shorter keeps the prefab's size. Both fields use it.
        if (numberOfAnswer >= 10)
        {
            AnswerField.GetComponent<GridLayoutGroup>().cellSize = new Vector2(30, 30);
            AnswerField2.GetComponent<GridLayoutGroup>().cellSize = new Vector2(30, 30);
        }else if(numberOfAnswer >= 8)
        {
            AnswerField.GetComponent<GridLayoutGroup>().cellSize = new Vector2(35, 35);
            AnswerField2.GetComponent<GridLayoutGroup>().cellSize = new Vector2(35, 35);
        }

        for (int x = 0; x < numberOfAnswer; x++)
        {
            GameObject AnswerSheet = Instantiate(answerbutton);
            AnswerSheet.transform.SetParent(AnswerField, false);
            // AnswerSheet is declared inside the loop, so each lambda captures its own slot.
            AnswerSheet.GetComponent<Button>().onClick.AddListener(() => ReturnLetter(AnswerSheet.GetComponent<Button>()));
            AnswerSheet.GetComponentInChildren<Text>().text = string.Empty;
            answerHolder.Add(AnswerSheet.GetComponent<Button>());

        }


        for (int x = 0; x < numberOfAnswer2; x++)
        {
            GameObject AnswerSheet = Instantiate(answerbutton);
            AnswerSheet.transform.SetParent(AnswerField2, false);
            AnswerSheet.GetComponent<Button>().onClick.AddListener(() => ReturnLetter(AnswerSheet.GetComponent<Button>()));
            AnswerSheet.GetComponentInChildren<Text>().text = string.Empty;
            answerHolder.Add(AnswerSheet.GetComponent<Button>());

        }





    }
    void instantiateLetterChoices(char[] letters)
    {
        foreach (char ch in letters)
        {

            GameObject choice1 = Instantiate(choices);
            choice1.transform.SetParent(LetterField, false);
            choice1.GetComponentInChildren<Text>().text = ch.ToString();
            // Each choice1 is a fresh variable per iteration, so every listener passes its own
            // button to letter.
            choice1.GetComponent<Button>().onClick.AddListener(() => letter(choice1.GetComponent<Button>()));
        }
    }

    /// <summary>
    /// Removing here covers both a correct answer and a timeout. WaitForSecondsRealtime ignores
    /// Time.timeScale. The reload rebuilds this object, so instance fields start over while the
    /// statics remain.
    /// </summary>
    IEnumerator transitionToNextQuestion()
    {
        
        unansweredQuestion.Remove(CurrentPic);
        yield return new WaitForSecondsRealtime(timeBeforeNextQuestion);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }

    IEnumerator delayClear()
    {
        yield return new WaitForSecondsRealtime(1);
        foreach (Button a in answerHolder)
        {
            a.GetComponentInChildren<Text>().text = string.Empty;
        }

    }


    void Finished()
    {

        // callFinalSound is invoked by name half a second later.
        Invoke("callFinalSound", 0.5f);
        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);
        // saveScore runs before the score is zeroed below, so it stores the round's real total.
        saveScore();
        isFinished = true;
       
        finishedPanel.SetActive(true);
        gameScore.text = wordPicScoring.ToString() + "/" + numberOfQuestion;
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);

        //star calculation
        if (wordPicScoring == numberOfQuestion)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
            wordPicScoring = 0;

        }
        else if(wordPicScoring >= Mathf.Round((numberOfQuestion / 2))+1) {
            star3.SetActive(true);
            star2.SetActive(true);
            wordPicScoring = 0;
        }
        else if (wordPicScoring >= Mathf.Round((numberOfQuestion / 2)))
        {
            star3.SetActive(true);
            wordPicScoring = 0;
        }else
        {
            wordPicScoring = 0;
        }



    }
    /// <summary>
    /// Resets the whole attempt: every choice is enabled again and every slot emptied at once.
    /// </summary>
    public void answerfieldClear()
    {
        clear();
       
        foreach (Button a in answerHolder)
        {
            a.GetComponentInChildren<Text>().text = string.Empty;
        }

    }



    //PUT LETTER TO EMPTY SLOT
    public void ReturnLetter(Button button)
    {
        FindObjectOfType<AudioManager>().Play("slide");

        string txtAnswerHolder = button.GetComponentInChildren<Text>().text;
        // The first disabled choice with the same letter is re-enabled, so with duplicate letters
        // any matching one returns. The break must follow Remove, since continuing a foreach over
        // a changed List throws.
        foreach (Button b in deactiveList) //back to original state
        {
            if (b.GetComponentInChildren<Text>().text == txtAnswerHolder)
            {
                b.interactable = true;
                deactiveList.Remove(b);
                button.GetComponentInChildren<Text>().text = string.Empty;
                break;
            }
        }

    }

    /// <summary>
    /// One score key and one time key per drill, overwritten on every finish. The time is
    /// local and kept to the minute.
    /// </summary>
    void saveScore()
    {
        System.DateTime now = System.DateTime.Now;
        // In a custom format "/" stands for the current culture's date separator, so the stored
        // text can vary by locale.
        string date = now.ToString("yyyy/MM/dd HH:mm");

        if(PlayerStats.grade == 4)
        {
            if (DrillStatic.drillName == "D9")
            {
                PlayerPrefs.SetInt("D9score", wordPicScoring );
                PlayerPrefs.SetString("D9DT", date);
            }



            if (DrillStatic.drillName == "D10")
            {
                PlayerPrefs.SetInt("D10score", wordPicScoring );
                PlayerPrefs.SetString("D10DT", date);
            }


            if (DrillStatic.drillName == "D11")
            {
                PlayerPrefs.SetInt("D11score", wordPicScoring );
                PlayerPrefs.SetString("D11DT", date);
            }

            if (DrillStatic.drillName == "D21")
            {
                PlayerPrefs.SetInt("D21score", wordPicScoring );
                PlayerPrefs.SetString("D21DT", date);
            }
        }


        else if (PlayerStats.grade == 5 || PlayerStats.grade == 6)
        {
            if (DrillStatic.drillName == "D10")
            {
                PlayerPrefs.SetInt("D10score", wordPicScoring );
                PlayerPrefs.SetString("D10DT", date);
            }


            if (DrillStatic.drillName == "D11")
            {
                PlayerPrefs.SetInt("D11score", wordPicScoring );
                PlayerPrefs.SetString("D11DT", date);
            }

            if (DrillStatic.drillName == "D12")
            {
                PlayerPrefs.SetInt("D12score", wordPicScoring );
                PlayerPrefs.SetString("D12DT", date);
            }

            if (DrillStatic.drillName == "D12")
            {
                PlayerPrefs.SetInt("D12score", wordPicScoring );
                PlayerPrefs.SetString("D12DT", date);
            }

            if (DrillStatic.drillName == "D22")
            {
                PlayerPrefs.SetInt("D22score", wordPicScoring );
                PlayerPrefs.SetString("D22DT", date);
            }
        }






        PlayerPrefs.Save();
    }

    public void proceed()
    {
        // Flowchart mode runs the block named for the grade, and grades other than 4, 5 and 6 run
        // nothing; normal mode always runs proceed.
        if(myDrillState == drillState.flowchart)
        {

            if(PlayerStats.grade == 4)
            {
            fl.ExecuteBlock("G4");
            }

            if(PlayerStats.grade == 5)
            {
            fl.ExecuteBlock("G5");
            }

            if (PlayerStats.grade == 6)
            {
                fl.ExecuteBlock("G6");
            }

        }
        else
        {
            fl.ExecuteBlock("proceed");
        }
    }
    public void callFinalSound()
    {
        FindObjectOfType<AudioManager>().Play("finalSound");
    }
}
