/*
 * Checks an answer built by ordering child objects under holder, and runs the exit-mission prompt.
 * submit starts checkAnswer, which compares the children's names, joined in order, against
 * CorrectAnswer once there are more than nine of them. A match plays effects, moves the saved
 * lesson forward and runs the flowchart's Exit block. hideMenu opens and closes the prompt in
 * turn, and yes runs the flowchart block for the player's grade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TempGameController : MonoBehaviour
{
    public Fungus.Flowchart fl;
    public Transform holder;
    public string CorrectAnswer;
    public GameObject starPop;
    public GameObject starPopPos;
    /// <summary>
    /// Counts hideMenu calls: an even count opens the prompt and an odd count closes it.
    /// </summary>
    int counter;
    public GameObject prompt; 
    public Text promtMes; 
    public GameObject blocker;
    // Start is called before the first frame update
    void Start()
    {




    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator checkAnswer()
    {
        string ans = string.Empty;
        Debug.Log(holder.childCount);
        // With nine or fewer children, nothing is compared and the coroutine only waits.
        if (holder.childCount > 9)
        {
            for (int i = 0; i < holder.childCount; i++)
            {
                ans += holder.GetChild(i).name;

            }

            if (CorrectAnswer == ans)
            {
                Instantiate(starPop, starPopPos.transform.position, starPop.transform.rotation);
                FindObjectOfType<AudioManager>().Play("Correct");
                // The saved LessonNumber moves to the next lesson only when it already exists and
                // the current lesson is at or past it.
                if (PlayerPrefs.HasKey("LessonNumber") && PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber"))
                {

                    PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                    PlayerPrefs.Save();
                }
                fl.ExecuteBlock("Exit");

            }
            else
            {
                // A wrong order hides the star position and plays the invalid sound.
                starPopPos.SetActive(false);
                FindObjectOfType<AudioManager>().Play("invalid");
                yield return new WaitForSeconds(1f);
            }

            Debug.Log(ans);
        }
        yield return new WaitForSeconds(1f);
    }

    public void submit()
    {
        StartCoroutine(checkAnswer());
    }

    public void hideMenu()
    {
        if (counter % 2 == 1)
        {
             PlayerStats.isTalking = false;
            prompt.SetActive(false);
            Time.timeScale = 1f;
        }
        else
        {
            PlayerStats.isTalking = true;
            promtMes.text = "Are you sure you want to exit mission? All progress will be lost.";
            prompt.SetActive(true);
            // Only lessons 8 and 9 pause time while the prompt is open; closing it restores normal
            // speed in every lesson.
            if (PlayerStats.LessonNumber == 9 || PlayerStats.LessonNumber == 8)
            {
                 Time.timeScale = 0f;
            }
        }
        FindObjectOfType<AudioManager>().Play("butClick");
        counter++;
    }
    public void yes()
    {
        // Restores normal time in case the prompt paused it.
        Time.timeScale = 1f;
        FindObjectOfType<AudioManager>().Play("Launch");
        // The grades exclude each other, so at most one block runs, and grades other than 4 to 6
        // run none.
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

    public void removeBlocker()
    {
        blocker.SetActive(false);
    }

}
