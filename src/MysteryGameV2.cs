/*
 * Runs a timed hidden-item hunt. Each item button that is found lowers the remaining count for its
 * kind, updates the X n label and plays an animation before the button is destroyed. checkFinish
 * ends the game once the needed counts reach zero; that unlocks the next lesson, stops the Timer
 * on this object and runs the end block. startGame starts the timer, while hideMenu, yes and
 * restartGame handle pausing, leaving and retrying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Fungus;

public class MysteryGameV2 : MonoBehaviour
{
    public enum lessonNum { lesson17,lesson20}
    public Flowchart fl;
    public Text[] countDisplay;
    /// <summary>
    /// Remaining items per kind; entry i pairs with countDisplay[i] and popPos[i].
    /// </summary>
    public int[] count;
    public GameObject itemPop;
    public Transform[] popPos;
    public GameObject blocker;
    public GameObject prompt;
    public GameObject startPanel;
    int counter;
    public lessonNum myLesson;

    void Start()
    {
        for (int i = 0; i < countDisplay.Length; i++)
        {
            countDisplay[i].text = "X " + count[i];
        }

        // Sets the Timer's starting time to 120 before startGame runs it.
        Timer.initialTime = 120;

    }

    // Update is called once per frame
    void Update()
    {
        

    }

    public void found(Button btn)
    {
        FindObjectOfType<AudioManager>().Play("Correct");
        // Disabling the button keeps a second click from counting the same item while its
        // animation plays.
        btn.enabled = false;
        // Names item1 to item5 select indices 0 to 4; any other name changes no count but still
        // runs checkFinish.
        if (btn.gameObject.name == "item1")
        {
            Instantiate(itemPop,popPos[0].position,itemPop.transform.rotation);
            count[0]--;
            countDisplay[0].text = "X " + count[0];
            StartCoroutine(playAnim(btn));
        }

        if (btn.gameObject.name == "item2")
        {
            Instantiate(itemPop, popPos[1].position, itemPop.transform.rotation);
            count[1]--;
            countDisplay[1].text = "X " + count[1];
            StartCoroutine(playAnim(btn));
        }

        if (btn.gameObject.name == "item3")
        {
            Instantiate(itemPop, popPos[2].position, itemPop.transform.rotation);
            count[2]--;
            countDisplay[2].text = "X " + count[2];
            StartCoroutine(playAnim(btn));
        }

        if (btn.gameObject.name == "item4")
        {
            Instantiate(itemPop, popPos[3].position, itemPop.transform.rotation);
            count[3]--;
            countDisplay[3].text = "X " + count[3];
            StartCoroutine(playAnim(btn));
        }

        if (btn.gameObject.name == "item5")
        {
            Instantiate(itemPop, popPos[4].position, itemPop.transform.rotation);
            count[4]--;
            countDisplay[4].text = "X " + count[4];
            StartCoroutine(playAnim(btn));
        }


        checkFinish();
    }

    IEnumerator playAnim(Button btn)
    {

        Animator anim = btn.gameObject.GetComponent<Animator>();
        anim.ResetTrigger("clicked");
        anim.SetTrigger("clicked");
        // Waits one second per clip in the controller, so 2 clips mean a 2-second wait before the
        // button is destroyed.
        int runTime = anim.runtimeAnimatorController.animationClips.Length;
        yield return new WaitForSeconds(runTime);
        Destroy(btn.gameObject);
    }
    public void restartGame()
    {
        fl.ExecuteBlock("tryAgain");
        // Reloading the active scene by its build index resets every count and the timer.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void finished()
    {
        if (PlayerPrefs.HasKey("LessonNumber"))
        {
            if (PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber"))
            {
                PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                PlayerPrefs.Save();
            }

        }
        // setTimer(true) stops the countdown; startGame passes false to run it.
        GetComponent<Timer>().setTimer(true);

        fl.ExecuteBlock("end");
    }

    public void yes()
    {
        Time.timeScale = 1;
        FindObjectOfType<AudioManager>().Play("Launch");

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
    /// An even counter opens the prompt and blocker and pauses; an odd counter closes them and
    /// resumes.
    /// </summary>
    public void hideMenu()
    {
        if (counter % 2 == 1)
        {
            blocker.SetActive(false);
            prompt.SetActive(false);
           Time.timeScale = 1;
        }
        else
        {
            Time.timeScale = 0;
            prompt.SetActive(true);
            blocker.SetActive(true);
        }

        FindObjectOfType<AudioManager>().Play("butClick");

        counter += 1;
    }

    void checkFinish()
    {

        // Lesson 20 needs every count to reach zero, checked only when there are more than two
        // kinds; lesson 17 needs only the first two kinds cleared.
        if (myLesson == lessonNum.lesson20) {

            if (count.Length > 2)
            {
                int val = 0;
                foreach (int item in count)
                {
                    val += item;
                }
                if (val == 0)
                {
                    finished();
                }
            }
        
        }


        if(myLesson == lessonNum.lesson17)
        {

            if (count[0] == 0 && count[1] == 0)
            {
                finished();
            }

        }


    }

    public void startGame()
    {
        startPanel.SetActive(false);
        GetComponent<Timer>().setTimer(false);
    }


}
