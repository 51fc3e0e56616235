/*
 * Runs a timed puzzle driven by a Fungus flowchart. Update counts gameTime down and shows it as
 * mm:ss. Finished ends the round either on timeout or when checkNode finds every node flag of the
 * current drill set. Finished totals the correct answers read from the flowchart, shows stars and
 * the score against targetScore, and stores a first score in PlayerPrefs, after which motivation
 * runs a flowchart block matching the stars. For grade 5 a round spans two activities: the static
 * activityCount and scoreForG5 keep the first activity's count between them, since statics outlive
 * a scene load, and Finished resets both.
 */
using UnityEngine;
using Fungus;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SumshapeController : MonoBehaviour
{
    public Flowchart fl;
    public int targetScore;

    private bool callOnce;
    bool node1, node2, node3, node4;
    bool isFinished;
    int scores;


    //Timer
    public Text timerText;
    
    int min, sec;
    public float gameTime; //in seconds

    //Grade5
    public static int activityCount; //activity#1, activity#2
    public static int scoreForG5; //store score for activity#1, activity#2 and final score

    //Finished panel
    [Header("Finished Panel")]
    public GameObject finishedPanel;
    public Text gameScore;
    public GameObject starEffects;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    /// <summary>
    /// Start forces grade 5, drill D9 and a 120-second clock, overriding any inspector value of
    /// gameTime, so checkNode takes its grade 5, D9 branch unless something changes these later.
    /// </summary>
    void Start()
    {
        PlayerStats.grade = 5;
        DrillStatic.drillName = "D9";
        gameTime = 120.0f;
    
        Debug.LogWarning(scoreForG5);
    }

    void Update()
    {
        if (!isFinished)
        {
            gameTime -= Time.deltaTime; //in seconds

            // Example: 65.4 seconds left gives min 1 and sec 5, shown as 01:05; both parts are
            // truncated, not rounded.
            float t = gameTime;
             min = (int)(t / 60);
             sec = (int)(t % 60);

            if (min < 10)
            {

                if (sec < 10)
                {

                    timerText.text = "0" + min.ToString() + ":" + "0" + sec.ToString("f0");

                }
                else
                    timerText.text = "0" + min.ToString() + ":" + sec.ToString("f0");
            }
            else
            {
                timerText.text = min.ToString() + ":" + sec.ToString("f0");
            }


            // isFinished, set in Finished, stops this countdown, so a timeout finishes the round
            // only once.
            if (gameTime <= 0.0f)
            {
                Finished();
            }
        }
    }

    /// <summary>
    /// D9 needs node1 to node3 true and D10 and D11 also need node4; until every required flag is
    /// set, nothing happens.
    /// </summary>
    void checkNode()
    {
        if(PlayerStats.grade == 5)
        {
            if(DrillStatic.drillName == "D9")
            {
                node1 = fl.GetBooleanVariable("node1");
                node2 = fl.GetBooleanVariable("node2");
                node3 = fl.GetBooleanVariable("node3");

                if (node1 && node2 && node3)
                {

                    // activityCount 1 means the first activity's count is already in scoreForG5,
                    // so this second one finishes; otherwise the count is stored and the
                    // flowchart's moveTo block runs.
                    if(activityCount == 1)
                    { 
                        scores = scoreForG5 + fl.GetIntegerVariable("correctCount");
                        // motivation reads scores, which Finished sets, so it has to run after it.
                        Finished();
                        motivation();
                    }
                    else
                    {
                        scoreForG5 = fl.GetIntegerVariable("correctCount");
                        activityCount++;
                        fl.ExecuteBlock("moveTo");
                    }


                }
            }
            else if(DrillStatic.drillName == "D10" || DrillStatic.drillName == "D11")
            {
                node1 = fl.GetBooleanVariable("node1");
                node2 = fl.GetBooleanVariable("node2");
                node3 = fl.GetBooleanVariable("node3");
                node4 = fl.GetBooleanVariable("node4");
                if (node1 && node2 && node3 && node4 )
                {

                    if (activityCount == 1) 
                    {
                        Finished();
                        motivation();
                    }
                    else
                    {
                        scoreForG5 = scores;
                        activityCount++;
                        fl.ExecuteBlock("moveTo");
                    }


                }
            }



        }
        //for g4
        else if (DrillStatic.drillName == "D9")
        {
            node1 = fl.GetBooleanVariable("node1");
            node2 = fl.GetBooleanVariable("node2");
            node3 = fl.GetBooleanVariable("node3");

            if (node1 && node2 && node3 )
            {
                Finished();
                motivation();
            }
        }

        else if(DrillStatic.drillName == "D10" || DrillStatic.drillName == "D11")
        {
            node1 = fl.GetBooleanVariable("node1");
            node2 = fl.GetBooleanVariable("node2");
            node3 = fl.GetBooleanVariable("node3");
            node4 = fl.GetBooleanVariable("node4");

            if (node1 && node2 && node3 && node4 )
            {
                Finished();
                motivation();
                
            }
        }

    }

    protected void Finished()
    {


        // For grade 5 the total is the first activity's stored score plus this one's, as checkNode
        // sets it, so a timeout counts the right answers too.
        if(PlayerStats.grade == 5)
        {
            scores = scoreForG5 + fl.GetIntegerVariable("correctCount");
        }
        else
        {
            scores = fl.GetIntegerVariable("correctCount");
        }
        activityCount = 0;
        Instantiate(starEffects,new Vector3(0,0,-10), starEffects.transform.rotation);
        Instantiate(starEffects,new Vector3(0,0,-10), starEffects.transform.rotation,finishedPanel.gameObject.transform);
        isFinished = true;
        finishedPanel.SetActive(true);
        gameScore.text = scores.ToString() + "/" + targetScore;
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);

        //star calculation
        if (scores == targetScore)
        {
            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);

        }
        else if (scores >= targetScore - 10)
        {
            star3.SetActive(true);
            star2.SetActive(true);
        }
        else if (scores >= Mathf.Round((targetScore / 2)))
        {
            star3.SetActive(true);
        }



        if (DrillStatic.drillName == "D9")
        {
            // HasKey means only the first finished score is saved; later finishes leave it as it
            // is.
            if (!PlayerPrefs.HasKey("D9score"))
            {
                PlayerPrefs.SetInt("D9score", scores);
            }
        }


        if (DrillStatic.drillName == "D10")
        {
            if (!PlayerPrefs.HasKey("D9score"))
            {
                PlayerPrefs.SetInt("D9score", scores);
            }
        }
    
        if (DrillStatic.drillName == "D11")
        {
            if (!PlayerPrefs.HasKey("D9score"))
            {
                PlayerPrefs.SetInt("D9score", scores);
            }
        }
    
        // Clearing the statics lets the next play begin a fresh two-activity round.
        scoreForG5 = 0;
        activityCount = 0;



    }

    /// <summary>
    /// Uses the same thresholds as the star display to choose a flowchart block; below half of
    /// targetScore no block runs.
    /// </summary>
    void motivation()
    {
        if (scores == targetScore)
          {
             fl.ExecuteBlock("PerfectScore");
          }
          else if(scores >= targetScore - 10)
          {
            fl.ExecuteBlock("2star");
          }
          else if(scores >= Mathf.Round((targetScore / 2)))
          {
             fl.ExecuteBlock("1star");
          }


    }

    public void proceed()
    {
        fl.ExecuteBlock("proceed");
    }
    /// <summary>
    /// Takes five seconds only when at least five remain, so 7 becomes 2 while 4 stays at 4.
    /// </summary>
    void timeDeduct()
    {
        if(gameTime >= 5)
        gameTime -= 5.0f;
    }
}
