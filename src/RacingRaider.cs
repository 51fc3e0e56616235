/*
 * Runs a lane-switching runner minigame and its pause prompts, and hands scene flow to Fungus
 * flowchart blocks. RacingRaider moves forward each frame once gameStart sets started, and swipes
 * step it between four lanes tracked by CurPos. resetPos costs a life and respawns in Raider form,
 * or restarts the game in Bird form, where a gas gauge drains until addGas refills it. finishLine
 * chooses between the Finish and restartGame blocks and may raise the saved LessonNumber. Both
 * classes pause through Time.timeScale and restore it before running the grade blocks G4, G5 or
 * G6.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fungus;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PromptController : MonoBehaviour
{
    public Flowchart fl;
    public GameObject promptPanel;
    /// <summary>
    /// Starting at 1 means the first prompt() call sees an odd count, opens the panel and pauses;
    /// each later call flips the state.
    /// </summary>
    int count = 1; 
    /// <summary>
    /// Restores normal time first, removes a GameManager clone found by its name if one exists,
    /// then runs the block for grade 4, 5 or 6; any other grade runs no block.
    /// </summary>
    public void proceed(){
        Time.timeScale = 1f;
        if(GameObject.Find("GameManager(Clone)") != null){
            GameObject x =GameObject.Find("GameManager(Clone)");
            Destroy(x);
        }
        if(PlayerStats.grade == 4){
            fl.ExecuteBlock("G4");
        }
        if(PlayerStats.grade == 5){
            fl.ExecuteBlock("G5");
        }
        if(PlayerStats.grade == 6){
            fl.ExecuteBlock("G6");
        }
    }
    public void prompt(){
        if(count%2 == 1){
            count++;
            promptPanel.SetActive(true);
            // With timeScale at 0, deltaTime-based movement and WaitForSeconds timers stop until
            // the panel is closed.
            Time.timeScale = 0f;
        }
        else{
            count++;
            Time.timeScale = 1f;
            promptPanel.SetActive(false);
        }
    }
}
public class RacingRaider : MonoBehaviour
{
    public enum rangerForm{
        Raider,Bird
    }
    public Flowchart fl;
    private Vector2 FpointPress;
    private Vector2 SpointPress;
    private Vector2 currSwipe;
    /// <summary>
    /// Lane index from 0 to 3, starting in lane 1; each lane change moves distanceToMove units
    /// sideways.
    /// </summary>
    private int CurPos=1;
    private float distanceToMove=1.0f;
    /// <summary>
    /// Gates forward movement, swipe input and gas drain; gameStart sets it, and crashes and an
    /// empty tank clear it.
    /// </summary>
    bool started;
    [SerializeField] private int speed;
    public GameObject BlockPanel;
    public GameObject startButton;
    public GameObject promptBox;
    public GameObject meaningHolder;
    public Image imageHolder;
    public Text textDef;
    public GameObject starPop;
    public GameObject crashPop;
    public Transform origin;
    /// <summary>
    /// Counts addCount calls; finishLine compares it with imageList.Count.
    /// </summary>
    public int blockCount;
    /// <summary>
    /// Used as an index into lifeImage when an icon is hidden, and a value below 0 means no lives
    /// remain.
    /// </summary>
    public int life;
    /// <summary>
    /// Even values mean the prompt is closed, odd values mean it is open.
    /// </summary>
    private int promptCount;
    public List<GameObject> lifeImage;
    public List<Sprite> imageList;
    //----------------block change----------------
    Rigidbody2D rb;
    public rangerForm myForm;
    public Slider hp;
    bool finished;
    /// <summary>
    /// Gas level from 0 to 100, mirrored on the hp slider.
    /// </summary>
    float ep=100;
    private void Start(){
        rb = GetComponent<Rigidbody2D>();
    }
    // Update is called once per frame
    void Update()
    {
        if(started){
            // Swipes are read only while the run is active.
            getSwipe();
            // speed is in units per second along the object's up axis. The step is zero while
            // timeScale is 0.
            transform.position += transform.up * Time.deltaTime * speed;
            if(myForm == rangerForm.Bird && !finished){
            minusGas(30f * Time.deltaTime );
            }
        }
    }
    private void getSwipeValue(){
        if(Input.GetMouseButton(0)){
            FpointPress = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
        }
        if(Input.GetMouseButtonUp(0)){
            SpointPress = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
            currSwipe = new Vector2(SpointPress.x - FpointPress.x, SpointPress.y - FpointPress.y);

            if(currSwipe.x>0){
                if(CurPos>=0 && CurPos< 3){
                    transform.Translate(new Vector3(distanceToMove, 0f, 0f));
                    CurPos +=1;
                }
            }else{
                if(CurPos<=3 && CurPos>0){
                    transform.Translate(new Vector3(-distanceToMove, 0f, 0f));
                    CurPos-=1;
                }
            }
        }
    }
    /// <summary>
    /// Only the first touch is tracked: Began stores the start point and Ended measures the swipe.
    /// A positive x difference moves one lane right, and zero or negative moves left, unless the
    /// lane is already 3 or 0. Example: in lane 1, a swipe from x 200 to x 350 gives 150 and moves
    /// to lane 2.
    /// </summary>
    private void getSwipe(){
        if(Input.touchCount != 0){
            if(Input.GetTouch(0).phase == TouchPhase.Began){
                FpointPress = new Vector2(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y);
            }else if( Input.GetTouch(0).phase == TouchPhase.Ended){
                SpointPress = new Vector2(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y);
                currSwipe = new Vector2(SpointPress.x - FpointPress.x, SpointPress.y - FpointPress.y);

                if(currSwipe.x>0){
                    if(CurPos>=0 && CurPos< 3){
                        transform.Translate(new Vector3(distanceToMove, 0f, 0f));
                        CurPos +=1;
                    }
                }else{
                    if(CurPos<=3 && CurPos>0){
                        transform.Translate(new Vector3(-distanceToMove, 0f, 0f));
                        CurPos-=1;
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Names "1" to "7" select imageList entries 0 to 6 and their definition text. Any other name
    /// shows the panel with its previous image and text. blockCount rises on every call, including
    /// repeated names.
    /// </summary>
    public void addCount(string name){
        Instantiate(starPop, transform.position,starPop.transform.rotation);
        meaningHolder.SetActive(true);
        if(name == "1"){
            imageHolder.sprite = imageList[0];
            textDef.text = "Pauses script for the specified amount of seconds.";
        }else if(name == "2"){
            imageHolder.sprite = imageList[1]; 
            textDef.text = "Block held inside this block will repeat for a specific number of times.";
        }else if(name == "3"){
            imageHolder.sprite = imageList[2]; 
            textDef.text = "Execute some block if the condition is true and another block if the condition is false";
        }else if(name == "4"){
            imageHolder.sprite = imageList[3]; 
            textDef.text = "Block held inside this block will be in a loop.";
        }else if(name == "5"){
            imageHolder.sprite = imageList[4]; 
            textDef.text = "Pauses script until a certain condition are met.";
        }else if(name == "6"){
            imageHolder.sprite = imageList[5]; 
            textDef.text = "Block held inside this block will run repeatedly until a certain condition are met.";
        }else if(name == "7"){
            imageHolder.sprite = imageList[6]; 
            textDef.text = "The block will check its boolean condition. if the condition is true, the block held inside it will run.";
        }

        blockCount++;
    }
    public void setToFalse(){
        meaningHolder.SetActive(false);
    }
    /// <summary>
    /// Hides the icon at index life and counts down. After 2 seconds it either ends the run through
    /// finishLine once life is below 0, or respawns at origin in lane 1 and resumes 2 seconds
    /// later. Example: with life 0, icon 0 is hidden, life becomes -1, and finishLine takes the
    /// restartGame path.
    /// </summary>
    IEnumerator resetPosition(){
        started = false;
        FindObjectOfType<AudioManager>().Play("impact");
        Instantiate(crashPop, transform.position,crashPop.transform.rotation);
        meaningHolder.SetActive(false);
        if(life >= 0){
            lifeImage[life].SetActive(false);
            life-=1;
        }
        yield return new WaitForSeconds(2f);
        if(life < 0){
            finishLine();
        }else{
            transform.position = origin.position;
            CurPos =1;
            yield return new WaitForSeconds(2f);
            started = true;
        }
    }  
    /// <summary>
    /// Bird form has no lives, so a crash waits 2 seconds and then runs restartGame.
    /// </summary>
    IEnumerator resetPostBird(){
        started = false;
        FindObjectOfType<AudioManager>().Play("impact");
        Instantiate(crashPop, transform.position,crashPop.transform.rotation);
        yield return new WaitForSeconds(2f);
        fl.ExecuteBlock("restartGame");
        
    }
    /// <summary>
    /// The two checks cannot both run, because myForm holds one value.
    /// </summary>
    public void resetPos(){
        if(myForm == rangerForm.Bird){
            StartCoroutine(resetPostBird());
        }
        if(myForm == rangerForm.Raider){
            StartCoroutine(resetPosition());
        }
    }
    public void finishLine(){
        if(myForm == rangerForm.Raider){
            // Success needs at least as many addCount calls as there are images, plus a remaining
            // life.
            if(blockCount >= imageList.Count && life >= 0){
                FindObjectOfType<AudioManager>().Play("Launch");
                // LessonNumber rises only when a saved value exists and the current lesson is at
                // least that value. For example, a saved 3 with lesson 3 saves 4, while lesson 2
                // leaves 3. Without the key, nothing is written.
                if(PlayerPrefs.HasKey("LessonNumber") && PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber")){
                    PlayerPrefs.SetInt("LessonNumber",PlayerStats.LessonNumber+1);
                    PlayerPrefs.Save();
                }
                fl.ExecuteBlock("Finish");          
            }else{
                fl.ExecuteBlock("restartGame");
            }
        }
        if(myForm == rangerForm.Bird){
            // The launch sound plays before lives are checked, so it plays on both outcomes.
            FindObjectOfType<AudioManager>().Play("Launch");
            if(life >= 0){
                // Setting finished stops the gas drain in Update after the finish.
                finished = true;
                if(PlayerPrefs.HasKey("LessonNumber") && PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber")){
                    PlayerPrefs.SetInt("LessonNumber",PlayerStats.LessonNumber+1);
                    PlayerPrefs.Save();
                }
                fl.ExecuteBlock("Finish");          
            }else{
                fl.ExecuteBlock("restartGame");
            }
        }
    }
    public void prompt(){
        FindObjectOfType<AudioManager>().Play("butClick");
        // promptCount starts at 0, so even counts open the pause prompt and odd counts close it.
        if(promptCount % 2 == 0){
            Time.timeScale = 0f;
            BlockPanel.SetActive(true);
            promptBox.SetActive(true);
            promptCount+=1;
        }else{
            Time.timeScale = 1f;
            promptBox.SetActive(false);
            BlockPanel.SetActive(false);
            promptCount+=1;
        }
    }
    public void promptYes(){
        // The prompt paused the game; the next scene starts running.
        Time.timeScale = 1f;
        FindObjectOfType<AudioManager>().Play("Launch");
        if(PlayerStats.grade == 4){
            fl.ExecuteBlock("G4");
        }
        if(PlayerStats.grade == 5){
            fl.ExecuteBlock("G5");
        }
        if(PlayerStats.grade == 6){
            fl.ExecuteBlock("G6");
        }
    }
    /// <summary>
    /// Shows the block panel with the start button; the run stays stopped until gameStart sets
    /// started.
    /// </summary>
    public void pressStartToBegin(){
        BlockPanel.SetActive(true);
        promptBox.SetActive(false);
        startButton.SetActive(true);
    }
    public void gameStart(){
        FindObjectOfType<AudioManager>().Play("butClick");
        started = true;
        BlockPanel.SetActive(false);
    }
    public void dataResetter(){
        // Reloading the active scene by its build index rebuilds all scene objects, including this
        // component's state.
        Scene scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.buildIndex);
    }
    IEnumerator ResetScene(){
        yield return new WaitForSeconds(2f);
        dataResetter();
    }
    //----------------block change----------------
    public void addGas(){
        // Refills the tank to 100 and syncs the slider.
        FindObjectOfType<AudioManager>().Play("Correct");
        Instantiate(starPop, transform.position,starPop.transform.rotation);
        ep = 100;
        hp.value = ep;
    }
    public void minusGas(float x){
        // Each frame's drain is subtracted unrounded, so a full tank of 100 drained at 30 a second
        // runs out after about 3.3 seconds at any frame rate.
        ep -= x;
        hp.value = ep;
        // Going below zero refills the tank to 100 before resetPos, so the next Bird run starts
        // full. Clearing started also stops Update from draining during the crash delay.
        if(ep < 0){
            started = false;
            ep = 100;
            hp.value = 100;
            resetPos();
        }
    }
}
