/*
 * Runs a picture-ordering puzzle that advances by reloading its own scene. Static lists of
 * answered and unanswered ArrangePic entries, the score and firstRun survive each reload. Start
 * uses them either to end the session once numberOfQuestion questions are answered or to set a
 * random unanswered question and shuffle the holder's children. submitAnswer compares the
 * children's names in order against answer and, when correct, reloads after two seconds. Drill
 * mode counts correct answers and shows stars and saved scores at the end; lesson mode saves
 * lesson progress and runs the Fungus Exit block.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LogicFormGame : MonoBehaviour
{
    public Fungus.Flowchart fl;
    public ArrangePic[] arrpic;
    [SerializeField]
    static List<ArrangePic> unansweredArrange;
    private ArrangePic currentQuestion;
    public Transform holder;
    public string answer;
    /// <summary>
    /// Scratch pool of sibling indices, filled and drained by imageRandomizer.
    /// </summary>
    public List<int> numberList;
    public int numberOfQuestion;

    public GameObject starPop;

    public GameObject prompt;
    public GameObject blocker;
    public Text promptMes;
    public static bool firstRun;
    public float setTime;
    static List<ArrangePic> answeredArrange = new List<ArrangePic>();
    int counter;
    bool answered;
    public enum ModuleState { Lesson, Drill }
    public ModuleState MS;
    public enum LessonState { ArrangePic, ArrangeFlow }
    public LessonState LS;

    [Header("stars")]
    public GameObject starEffects;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject finishedPanel;
    public Text gameScore;
    public static int scoreLogicForm;
    // Start is called before the first frame update
    void Start()
    {
        if (MS == ModuleState.Drill) {
            GetComponent<Timer>().setTimer(false);
        }
        // firstRun is static: the first load plays the Dialogue block and sets Timer.initialTime,
        // while later reloads for the next question only hide the blocker.
        if (!firstRun) {
            fl.ExecuteBlock("Dialogue");
            Timer.initialTime = setTime;
            firstRun = true;
        }
        else {
            removeBlocker();
        }
        // Example: with numberOfQuestion 10, the reload after the tenth correct answer finds ten
        // answered entries and ends the session here, clearing both lists for the next one.
        if (answeredArrange.Count >= numberOfQuestion) {
            unansweredArrange.Clear();
            answeredArrange.Clear();
            GetComponent<Timer>().finished = true;
            holder.gameObject.SetActive(false);
            if (MS == ModuleState.Drill) {
                Finished();
            }
            else {
                saveLesson();
                fl.ExecuteBlock("Exit");
            }
        }
        else {
            setQuestion();
            imageRandomizer();
        }
    }
    private void getRandomQuestion() {
        // Integer Random.Range excludes the upper bound, so randpoint is a valid index; the pool
        // must be non-empty, which setQuestion ensures.
        int randpoint = Random.Range(0, unansweredArrange.Count);
        currentQuestion = unansweredArrange[randpoint];
        if (LS == LessonState.ArrangePic) {
            // Each child of holder gets the question image at the same index, so images needs at
            // least holder.childCount entries.
            for (int i = 0; i < holder.childCount; i++) {
                (holder.GetChild(i)).gameObject.GetComponent<Image>().sprite = currentQuestion.images[i];

            }
        }
        if (LS == LessonState.ArrangePic) {
            for (int i = 0; i < holder.childCount; i++) {
                (holder.GetChild(i)).gameObject.GetComponent<Image>().sprite = currentQuestion.images[i];
            }
        }
        // Start counts answeredArrange to decide when the session ends.
        answeredArrange.Add(currentQuestion);
        unansweredArrange.Remove(currentQuestion);
    }
    private void setQuestion() {
        // An empty pool is refilled from arrpic; if arrpic has 4 entries and numberOfQuestion is
        // 6, the pool refills after the fourth question and pictures repeat.
        if (unansweredArrange == null || unansweredArrange.Count == 0) {
            unansweredArrange = arrpic.ToList();
        }
        getRandomQuestion();
    }

    /// <summary>
    /// Draws a random remaining value and removes it, so repeated calls hand out each index once.
    /// </summary>
    private int randomizer() {
        int rand = Random.Range(0, numberList.Count);
        int num = numberList[rand];
        numberList.Remove(num);
        return num;
    }

    private void imageRandomizer() {
        string shuffledOrder = string.Empty;
        // Adds indices 0 to childCount-1; the next loop draws all of them, leaving numberList as
        // it was before.
        for (int i = 0; i < holder.childCount; i++) {
            numberList.Add(i);
        }

        for (int i = 0; i < holder.childCount; i++) {
            // Each child is moved to a randomly drawn sibling index.
            holder.GetChild(i).SetSiblingIndex(randomizer());
        }

        for (int i = 0; i < holder.childCount; i++) {
            shuffledOrder += holder.GetChild(i).name;
        }

        // If the shuffle happens to match the solution, it shuffles again so the puzzle never
        // starts solved.
        if (shuffledOrder != string.Empty && shuffledOrder == answer) {
            imageRandomizer();
        }
    }

    IEnumerator transitionToNextQ() {
        yield return new WaitForSeconds(2);
        // Reloading the active scene runs Start again with the static lists, which picks the next
        // question.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void submitAnswer() {
        // After a right answer the reload is on its way, so a second submit does nothing.
        if (answered) {
            return;
        }
        string swapnames = string.Empty;
        // The answer is the children's names joined in current order: children A, B, C in that
        // order give ABC.
        for (int i = 0; i < holder.childCount; i++) {
            swapnames += holder.GetChild(i).name;
        }
        if (swapnames == answer) {
            Instantiate(starPop, transform.position, starPop.transform.rotation);
            FindObjectOfType<AudioManager>().Play("Correct");
            answered = true;
            StartCoroutine(transitionToNextQ());
            // Only Drill mode scores; lessons just advance.
            if (MS == ModuleState.Drill) {
                scoreLogicForm++;
            }
        }
        else {
            FindObjectOfType<AudioManager>().Play("invalid");
        }
    }

    public void yes() {
        Time.timeScale = 1;
        // Resetting firstRun makes the next load replay the opening dialogue.
        firstRun = false;
        FindObjectOfType<AudioManager>().Play("Launch");
        // Grades other than 4, 5 and 6 run no block.
        if (PlayerStats.grade == 4) {
            fl.ExecuteBlock("G4");
        } else if (PlayerStats.grade == 5) {
            fl.ExecuteBlock("G5");
        } else if (PlayerStats.grade == 6) {
            fl.ExecuteBlock("G6");
        }
    }

    void saveLesson() {
        if (PlayerPrefs.HasKey("LessonNumber") && PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber")) {
            PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
            PlayerPrefs.Save();
        }
    }
    public void hideMenu() {
        // counter parity toggles the prompt: call 0 opens it, call 1 closes it, call 2 opens it
        // again.
        if (counter % 2 == 1) {
            PlayerStats.isTalking = false;
            prompt.SetActive(false);
            Time.timeScale = 1;
        }
        else {
            PlayerStats.isTalking = true;
            promptMes.text = "Are you sure you want to exit mission? All progress will be lost.";
            prompt.SetActive(true);
            // Time freezes only in lessons 8 and 9; otherwise the prompt opens while the game
            // keeps running.
            if (PlayerStats.LessonNumber == 9 || PlayerStats.LessonNumber == 8) {
                Time.timeScale = 0;
            }
        }
        FindObjectOfType<AudioManager>().Play("butClick");
        counter++;
    }
    public void removeBlocker() {
        blocker.SetActive(false);
    }

    public void finished() {
        FindObjectOfType<Timer>().finished = true;
    }

    public void restartGame() {
        // Clearing all static state makes the Reload block start a fresh session with the
        // dialogue.
        unansweredArrange.Clear();
        answeredArrange.Clear();
        scoreLogicForm = 0;
        firstRun = false;
        Timer.initialTime = setTime;
        fl.ExecuteBlock("Reload");
    }
    void Finished() {
        System.DateTime now = System.DateTime.Now;
        string dateTimeString = now.ToString("yyyy/MM/dd HH:mm");
        // The final sound plays half a second after the panel appears.
        Invoke("callFinalSound", 0.5f);
        Instantiate(starEffects, finishedPanel.transform.position, starEffects.transform.rotation);
        finishedPanel.SetActive(true);
        gameScore.text = scoreLogicForm.ToString() + "/" + numberOfQuestion;
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        // A score of 10 lights all three stars, 7 to 9 lights star2 and star3, 5 and 6 light only
        // star3, and below 5 lights none. The top tier needs exactly 10 whatever numberOfQuestion
        // is.
        if (scoreLogicForm == 10) {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
        }
        else if (scoreLogicForm >= 7) {
            star3.SetActive(true);
            star2.SetActive(true);
        }
        else if (scoreLogicForm >= 5) {
            star3.SetActive(true);
        }

        // The score and a yyyy/MM/dd HH:mm timestamp go under the D19 keys for grade 4 or the D20
        // keys for grades 5 and 6, replacing any earlier result.
        if (PlayerStats.grade == 4 && DrillStatic.drillName == "D19") {
            if (PlayerPrefs.HasKey("D19score")) {
                PlayerPrefs.SetInt("D19score", scoreLogicForm);
                PlayerPrefs.SetString("D19DT", dateTimeString);
            }
            else {
                PlayerPrefs.SetInt("D19score", scoreLogicForm);
                PlayerPrefs.SetString("D19DT", dateTimeString);
            }
        }
        if (PlayerStats.grade == 5 || PlayerStats.grade == 6) {
            if (DrillStatic.drillName == "D20") {
                if (PlayerPrefs.HasKey("D20score")) {
                    PlayerPrefs.SetInt("D20score", scoreLogicForm);
                    PlayerPrefs.SetString("D20DT", dateTimeString);
                }
                else {
                    PlayerPrefs.SetInt("D20score", scoreLogicForm);
                    PlayerPrefs.SetString("D20DT", dateTimeString);
                }
            }
        }
        PlayerPrefs.Save();
        Debug.Log(dateTimeString);
        // Reset after saving so the next session starts from zero.
        scoreLogicForm = 0;
    }

    public void callFinalSound() {
        FindObjectOfType<AudioManager>().Play("finalSound");
    }
}
