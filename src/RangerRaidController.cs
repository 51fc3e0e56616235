/*
 * Runs a ranger level's mission flow through a Fungus flowchart. It counts collected items, pauses
 * the game behind mission and exit panels, and routes to grade-specific blocks when done.
 * openMission and openPrompt share one counter whose parity decides whether a call opens and
 * pauses or closes and resumes. A call to either method therefore flips the state the other sees.
 */
using UnityEngine;
using Fungus;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class RangerRaidController : MonoBehaviour
{
    public Flowchart fl;
    public GameObject promptPanel;
    public GameObject prompt;
    public GameObject mission;
    public Text promptMes;
    public Text missionInfo;
    public Text missionCount;
    public enum rangerForm {raider,bird,raptor};
    public rangerForm myForm;

    private int itemCount;
    private int counter;
    // Start is called before the first frame update
    void Start()
    {
        // Starts odd so the first call to either toggle opens its panel.
        counter = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // GetButtonDown is true only on the frame the button goes down, so one press toggles the
        // prompt once however long it is held.
        if (CrossPlatformInputManager.GetButtonDown("showMenu"))
        {
            openPrompt();
        }
    }

    public void finsihed()
    {
        fl.ExecuteBlock("Finish");
    }

    public void addCount()
    {
        itemCount++;
        Debug.Log(itemCount);

        // The tenth item runs the "finish" block, matching the "/10" shown in the mission panel.
        if (itemCount > 9)
        {
            fl.ExecuteBlock("finish");
        }
    }

    public void proceed()
    {
        // The panels set timeScale to 0, so time is restored before moving on.
        Time.timeScale = 1;
        // Only grades 4, 5 and 6 have a block; any other grade runs nothing.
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

    public void finished()
    {
        // The saved lesson advances only when a value exists and this lesson is at or past it, so
        // replaying an earlier lesson never lowers it. With 3 saved, lesson 3 stores 4 and lesson
        // 2 stores nothing.
        if (PlayerPrefs.HasKey("LessonNumber") && PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber"))
        {
            PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
            PlayerPrefs.Save();
        }
        fl.ExecuteBlock("finish");
        proceed();
    }

    public void openMission()
    {
        if (counter % 2 == 1)
        {
            counter++;
            if (myForm == rangerForm.raptor)
            {
                missionInfo.text = "Go to the end of the city";
                // The raptor mission has no item count to show.
                missionCount.text = string.Empty;
            }
            else
            {
                missionInfo.text = "Collect the parts of Ranger";
                missionCount.text = itemCount + "/10";
            }
            promptPanel.SetActive(true);
            mission.SetActive(true);
            Time.timeScale = 0;
        }

        else
        {
            counter++;
            promptPanel.SetActive(false);
            mission.SetActive(false);
            Time.timeScale = 1;
        }
    }

    public void openPrompt()
    {
        if (counter % 2 == 1)
        {
            counter++;
            promptMes.text = "Are you sure you want to exit mission? All progress will be lost.";
            promptPanel.SetActive(true);
            prompt.SetActive(true);
            Time.timeScale = 0;
        }

        else
        {
            counter++;
            promptPanel.SetActive(false);
            prompt.SetActive(false);
            Time.timeScale = 1;
        }
    }

    public void reloadScene()
    {
        fl.ExecuteBlock("reload");
    }
}
