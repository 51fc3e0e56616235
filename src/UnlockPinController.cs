/*
 * Checks a typed word and toggles an exit prompt. A correct entry swaps the lock sprite. When a
 * LessonNumber key already exists, it also raises the saved lesson, plays the correct sound and
 * runs the flowchart's correct block.
 */
using UnityEngine;
using Fungus;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UnlockPinController : MonoBehaviour
{
    public Sprite[] spriteLocks;
    public Image img;

    public InputField input;
    public GameObject panel;
    public Text promptMessage;
    public Flowchart fl;


    [SerializeField] string answer;
    [SerializeField] int tryCount;
    int counter = 2;
    
    public void checkAnswer()
    {
        answer = input.text;
        // Null or empty input plays the invalid sound without comparing; the comparison itself is
        // exact and case-sensitive.
        if (answer != null && answer != string.Empty)
        {
            if (answer.Equals("RANGER"))
            {
                img.sprite = spriteLocks[0];

                if (PlayerPrefs.HasKey("LessonNumber"))
                {
                    // Progress only rises: replaying a lesson earlier than the saved one leaves
                    // the key unchanged.
                    if (PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber"))
                    {
                        PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1); //untuk  play next sceneV2
                        PlayerPrefs.Save();
                    }


                    FindObjectOfType<AudioManager>().Play("Correct");


                    fl.ExecuteBlock("correct");
                }



                Debug.Log("correct");
            }
            else
            {
                Debug.Log("Incorrect");
                FindObjectOfType<AudioManager>().Play("invalid");
            }
        }
        else
        {
            FindObjectOfType<AudioManager>().Play("invalid");
        }
    }

    public void OpenPropmt()
    {
        FindObjectOfType<AudioManager>().Play("butClick");
        // counter starts at 2, so the first call shows the warning panel, the next hides it, and
        // so on alternately.
        if (counter % 2 == 1)
        {
            panel.gameObject.SetActive(false);
        }
        else
        {
            promptMessage.text = "Are you sure you want to exit mission? all progress will be lost.";

            panel.gameObject.SetActive(true);
        }
        counter++;
    }


    public void proceed()
    {
        FindObjectOfType<AudioManager>().Play("Launch");
        fl.ExecuteBlock("nextScene");

    }



}
