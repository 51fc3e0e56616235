using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Fungus;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class JetpackGameController : MonoBehaviour
{
    public Flowchart fl;
    public GameObject MissionPanel;//ng panel nga naprint kung ng-prompt ang player para moadvance ang dialog

    public GameObject promptPanel;
    public Text missionText; 
    public float setTime;
    bool callOnce;
    public GameObject startPanel;
    bool gameStarted = false;
    int count = 1;
    // Start is called before the first frame update
    void Start()
    {
        fl.ExecuteBlock("OpeningRemarks");
        // Hands setTime to Timer through its static initialTime field.
        Timer.initialTime = setTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (CrossPlatformInputManager.GetButtonUp("Quest"))
        {
            pause();
        }


        if (CrossPlatformInputManager.GetButtonUp("OkQuest"))
        {
            xpause();
        }

        if (CrossPlatformInputManager.GetButtonUp("ShowMenu"))
        {
            Back();

        }
    }

    void pause()//kung human na ang player makakita na siya sa mission kay naghunong ang time ug ngadto na sa mission panel
    {
      


        // Shows progress as found over total, e.g. "3/10" when displayBlock() gives 3 and
        // numOfItems is 10.
        missionText.text = FindObjectOfType<JetpackCarlo>().displayBlock() + "/" + FindObjectOfType<JetpackCarlo>().numOfItems;//ang mga source code ang nakalahutay para mugawas ang text sa mission panel
        MissionPanel.transform.localPosition = new Vector2(0, 0);//usbon ang position sa  mission panel vector2 (0,0)
        // Update keeps running at timeScale 0, so the OkQuest and ShowMenu buttons still respond
        // while paused.
        Time.timeScale = 0;//ang time kay paused


    }
    void xpause()
    {

        // Hides the panel by moving it off-screen to x = -1500; pause() moves it back to the
        // centre.
        MissionPanel.transform.localPosition = new Vector2(-1500, 0);//ibutang ang mission cpanel atubangan sa langit mao na mawala da dayon ang mission panel
        Time.timeScale = 1f;//si timeScale usab kay mapahunongon  mao mi tawag sa pause serech function na kung mopindot ag OkQuest
    }

    public void Back()
    {
        // count starts at 1, so odd presses show the prompt and stop time, and even presses hide
        // it and resume time.
        if (count % 2 == 1)

        {
            promptPanel.SetActive(true);
            Time.timeScale = 0;


        }

        else 
        {
            promptPanel.SetActive(false);
            Time.timeScale = 1f;



        }

        count++;
        
    }

    public void Yes() //function siya sa button na yes sa prompt panel
    {

        // Time resumes before any grade block runs; a grade other than 4, 5 or 6 runs no block but
        // still resumes time.
        Time.timeScale = 1f;//ang time mu resume na siya

        if (PlayerStats.grade==4)
        {
            fl.ExecuteBlock("G4");//ibulad ang block name sa flowchart nga G4 para makulaata mga sayri nga dialog nga grade 4
            Debug.Log(PlayerStats.grade);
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
    public void closing()//function nga makita sa openingremarks script na gitawag kung naa nay divert block nga closing samot sa dialogs kaning nasweepingsa kada mithi sa aku leksyon
    {

        if (!callOnce)
        {

            // callOnce keeps the Closing block to a single run, however often closing() is called.
            fl.ExecuteBlock("Closing");
            callOnce = true;
        }
    }

    public void restartGame()
    {
        fl.ExecuteBlock("timeOut");
    }


    public void startGame()
    {
        startPanel.SetActive(false);
        
        GetComponent<Timer>().setTimer(false);
    }
}
