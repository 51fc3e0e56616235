/*
 * Checks a tune the player arranges as children of holder against CorrectAnswer. submit starts
 * playSong, which shows the star spot and runs checkAnswer. A match plays musicClip[6] to its end,
 * then rewards the player, unlocks the next lesson and runs the Exit block. A mismatch hides the
 * star spot and plays error sounds. hideMenu and yes handle the exit prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fungus;
public class MusicGameController : MonoBehaviour
{
    public Flowchart fl;
    public AudioSource s;
    public Transform holder;
    public AudioClip[] musicClip;
    public string CorrectAnswer;
    /// <summary>
    /// Toggle count for hideMenu: an even value shows the exit prompt and an odd value hides it.
    /// </summary>
    int counter;
    public GameObject prompt;
    public Text promtMes;
    public GameObject starPop;
    public GameObject starPopPos;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator playSong()
    {
        starPopPos.SetActive(true);
        yield return StartCoroutine(checkAnswer());
    }

    IEnumerator playHappyBday()
    {
        // musicClip must hold at least seven clips.
        s.clip = musicClip[6];
        s.Play();
        yield return new WaitWhile(() => s.isPlaying);
    }

    /// <summary>
    /// Plays musicClip[num] on s and finishes when the clip stops.
    /// </summary>
    IEnumerator playNote(int num)
    {
        s.clip = musicClip[num];
        s.Play();
        yield return new WaitWhile(() => s.isPlaying);
    }

    IEnumerator checkAnswer()
    {
        string ans = string.Empty;

        // Child names are joined in sibling order, so children named C, D and E give CDE; the
        // order of the children matters.
        for (int i = 0; i < holder.childCount ; i++)
        {
            ans += holder.GetChild(i).name;
        }

        Debug.Log(ans);

        
        

        if (CorrectAnswer == ans)
        {
            // Rewards and the lesson unlock come only after the clip has finished playing.
            yield return StartCoroutine(playHappyBday());
            Instantiate(starPop, starPopPos.transform.position, starPop.transform.rotation);
            FindObjectOfType<AudioManager>().Play("Correct");
            if (PlayerPrefs.HasKey("LessonNumber"))
            {
                if (PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber"))
                {
                    PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                    PlayerPrefs.Save();
                }
            
            }

            fl.ExecuteBlock("Exit");
        }
        else
        {
            starPopPos.SetActive(false);
            FindObjectOfType<AudioManager>().Play("invalid");
            FindObjectOfType<AudioManager>().Play("LHBG");
            yield return new WaitForSeconds(1);
        }

    }

    public void submit()
    {
        // While the right answer's tune plays, the answer is already being taken.
        if (s.isPlaying)
            return;
        FindObjectOfType<AudioManager>().Stop("LHBG");

        StartCoroutine(playSong());
    }

    public void hideMenu()
    {
        if (counter % 2 == 1)
        {
            PlayerStats.isTalking = false;
            prompt.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            PlayerStats.isTalking = true;
            promtMes.text = "Are you sure you want to exit mission? All progress will be lost.";
            prompt.SetActive(true);
            // Only lessons 8 and 9 pause time while the prompt is open.
            if(PlayerStats.LessonNumber == 9 || PlayerStats.LessonNumber == 8)
            {
                Time.timeScale = 0;
            }
        }

        FindObjectOfType<AudioManager>().Play("butClick");

        counter += 1;
    }

    public void yes()
    {
        // Restores time in case the prompt paused it, then runs the block for grade 4, 5 or 6.
        Time.timeScale = 1;
        FindObjectOfType<AudioManager>().Play("Launch");
        if(PlayerStats.grade == 4)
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

}
