/*
 * Runs a catch game: FixedUpdate sweeps the spawner back and forth, and gameStart begins dropping
 * a random sprite every 1.5 seconds after a 2 second wait. itemCountAdd records a catch and
 * spawnDrop a miss, and both raise spawnCount toward the end condition. gameNotFinished, set only
 * by gameStart, lets Finished run once, and Finished stops drops, shows the panel and stars, and
 * saves the score.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Fungus;
using System;

/// <summary>
/// Catch game. The spawner sweeps between post[0] and post[1] dropping items, and the game ends
/// once 20 items are caught or missed.
/// </summary>
public class FallingItemGame : MonoBehaviour
{
    public Flowchart fl;
    public Sprite[] itemImg;
    public GameObject item;
    public GameObject spawner;
    public GameObject[] post;
    public float spawnerSpeed;
    public float spawnTime;
    public Text itemText;
    public bool moveRight;
    private bool callOnce;
    private bool callOnce2;
    private int itemCount;
    public GameObject starPop;
    public GameObject itemPop;
    public GameObject startPanel;
    [Header("Finished Panel")]
    public GameObject finishedPanel;
    public Text gameScore;
    public GameObject starEffects;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public int numberOfQuestion;
    private bool gameNotFinished = false;
    private int spawnCount;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        moveSpawner();
    }


    public void dropItem()
    {
         int random = UnityEngine.Random.Range(0, itemImg.Length);
         // The sprite is written to item before cloning so the new copy carries it.
         item.gameObject.GetComponent<SpriteRenderer>().sprite = itemImg[random];
         Instantiate(item,spawner.transform.position,item.transform.rotation);
    }

    void moveSpawner()
    {
        if(moveRight)
        {
            spawner.transform.position = Vector3.MoveTowards(spawner.transform.position,post[1].transform.position,spawnerSpeed*Time.deltaTime);
            // MoveTowards never overshoots, so the spawner lands exactly on the post and this
            // equality can hold; inside FixedUpdate, Time.deltaTime is the fixed step.
            if(spawner.transform.position == post[1].transform.position)
            {
                moveRight = false;
            }
        }else
        {
            spawner.transform.position = Vector3.MoveTowards(spawner.transform.position,post[0].transform.position,spawnerSpeed*Time.deltaTime);
            if(spawner.transform.position == post[0].transform.position)
            {
                moveRight = true;
            }
        }
    }

    public void itemCountAdd(Vector3 pos)
    {
        // Catches within 0.5 seconds of a counted one are ignored, and they add to neither
        // itemCount nor spawnCount.
        if(!callOnce)
        {
            callOnce = true;
            FindObjectOfType<AudioManager>().Play("Correct");
            Instantiate(starPop, pos, transform.rotation);
            itemCount++;
            itemText.text = "Parts: " + itemCount + "/ 20";
            spawnCount++;
            if(spawnCount >= 20 && gameNotFinished)
            {
                gameNotFinished = false;
                Finished();
            }
            // Scheduled after Finished's CancelInvoke, so it still runs even when this catch ends
            // the game.
            Invoke("setToFalse",0.5f);
        }
        
    }

    void setToFalse()
    {
        callOnce = false;
    }

     void Finished()
    {
        // Stops the repeating dropItem and any pending setToFalse.
        CancelInvoke();
        Invoke("CallFinalSound", 0.5f);
        Instantiate(starEffects,transform.position,starEffects.transform.rotation);
        saveScore();
         finishedPanel.SetActive(true);
         // Shows catches out of numberOfQuestion, not out of spawnCount.
         gameScore.text = itemCount + "/" + numberOfQuestion;
         
         star1.SetActive(false);
         star2.SetActive(false);
         star3.SetActive(false);
         // numberOfQuestion/2 is integer division, so Round changes nothing: with 20, all 20 gives
         // three stars, 11 to 19 gives two, 10 gives one, and below 10 gives none.
         if(itemCount == numberOfQuestion)
         {
             star1.SetActive(true);
             star2.SetActive(true);
             star3.SetActive(true);
         }else if(itemCount >= Mathf.Round(numberOfQuestion/2)+1)
         {
             star3.SetActive(true);
             star2.SetActive(true);
         }else if(itemCount >= Mathf.Round(numberOfQuestion/2))
         {
             star3.SetActive(true);
         }
         
    }

    void saveScore()
    {
        string dateTime = DateTime.Now.ToString("yyyy/MM/dd HH:mm");

        // Grade 4 with D25 saves to D25 keys, and grades 5 and 6 with D26 share the D26 keys;
        // other pairs write nothing, though Save still runs.
        if(PlayerStats.grade == 4 && DrillStatic.drillName == "D25")
            {
                PlayerPrefs.SetInt("D25score",itemCount);
                PlayerPrefs.SetString("D25DT",dateTime);
            }
        if(PlayerStats.grade == 5 && DrillStatic.drillName == "D26")
            {
                PlayerPrefs.SetInt("D26score",itemCount);
                PlayerPrefs.SetString("D26DT",dateTime);
            }
        if(PlayerStats.grade == 6 && DrillStatic.drillName == "D26")
            {
                PlayerPrefs.SetInt("D26score",itemCount);
                PlayerPrefs.SetString("D26DT",dateTime);
            }

        PlayerPrefs.Save();
    }

    public void gameStart()
    {
        startPanel.SetActive(false);
        gameNotFinished = true;
        InvokeRepeating("dropItem",2.0f,1.5f);
        
    }

    public void spawnDrop(Vector3 pos)
    {
        FindObjectOfType<AudioManager>().Play("dropSound");
        Instantiate(itemPop, pos, transform.rotation);
        // A miss has no 0.5 second gate, unlike itemCountAdd, so every call counts.
        spawnCount++;
        if(spawnCount >= 20 && gameNotFinished)
        {
            gameNotFinished = false;
            Finished();
        }
    }

    void CallFinalSound()
    {
        FindObjectOfType<AudioManager>().Play("finalSound");
    }
}
