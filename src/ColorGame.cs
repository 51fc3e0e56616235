/*
 * Runs a color-code quiz in which each round shows a code image and a color wheel, and the typed
 * answer must equal the matching string exactly. submitAnswer guards against double submission
 * with a flag that the coroutine clears after each wrong answer or non-final right answer. After
 * the last right answer it saves lesson progress and hands off to a grade-specific flowchart
 * block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ColorGame : MonoBehaviour
{

    public Flowchart fl;
    public List<Sprite> codeBlocks;
    public List<Sprite> colorWheels;
    public List<string> answerHolder;
    public Image wheelHolder;
    public Image questionHolder;
    public InputField answerText;
    public GameObject popStar;
    public GameObject mainPanel;
    public GameObject promptPanel;

    private int questionCount = 0;
    /// <summary>
    /// True while an answer is being judged; it stays true after the final question, so later
    /// submits do nothing.
    /// </summary>
    private bool checking = false;
    private int count = 1;

    void Start()
    {
        questionCount = 0;
        questionHolder.sprite = codeBlocks[questionCount];
        wheelHolder.sprite = colorWheels[questionCount];
    }

    void Update()
    {
        
    }

    public void submitAnswer(){
        if (!checking) {
            checking = true;
            StartCoroutine(nextQuestion());
        }
    }

    IEnumerator nextQuestion(){
        string ans = answerText.text;
        if (ans == answerHolder[questionCount]) {
            answerText.text = string.Empty;
            FindObjectOfType<AudioManager>().Play("Correct");  
            // make star popup here.
            Instantiate(popStar, wheelHolder.transform.position, popStar.transform.rotation);
            if (questionCount < codeBlocks.Count - 1) {    
                questionCount++;
                checking = false;     
                questionHolder.sprite = codeBlocks[questionCount];
                wheelHolder.sprite = colorWheels[questionCount];
            }else{
                // colorWheels needs one more entry than codeBlocks: with 3 questions, the last
                // correct answer shows colorWheels[3].
                questionCount++;
                wheelHolder.sprite = colorWheels[questionCount];
                endGame();
            }    
        }else{
            answerText.text = string.Empty;
            FindObjectOfType<AudioManager>().Play("invalid");    
            checking = false;
        }
        yield return new WaitForSeconds(1);
    }

    void endGame(){
        // Progress only advances when the key already exists and this lesson is at or past the
        // stored one, so stored 3 with lesson 3 saves 4.
        if (PlayerPrefs.HasKey("LessonNumber")) {
            if (PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber")) {
                PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                PlayerPrefs.Save();
            } 
        }
        mainPanel.SetActive(false);
        if (PlayerStats.grade == 4) {
            fl.ExecuteBlock("G4");
        }else if (PlayerStats.grade == 5) {
            fl.ExecuteBlock("G5");
        }else if (PlayerStats.grade == 6) {
            fl.ExecuteBlock("G6");
        }
    }

    public void Back()
    {
        // count starts at 1, so odd presses pause the game and show the prompt, and even presses
        // resume.
        if (count % 2 == 1) {
            promptPanel.SetActive(true);                //Pause Screen 2
            Time.timeScale = 0;
        }else{
            promptPanel.SetActive(false);               //Continue Game
            Time.timeScale = 1;
        }
        count++;
    }

    public void Yes(){                                             //Go to the Prompt
        // Restores normal time in case Back paused it.
        Time.timeScale = 1;
        if (PlayerStats.grade == 4) {
            fl.ExecuteBlock("G4");
        }

        if (PlayerStats.grade == 5) {
            fl.ExecuteBlock("G5");
        }

        if (PlayerStats.grade == 6) {
            fl.ExecuteBlock("G6");
        }
    }
}
