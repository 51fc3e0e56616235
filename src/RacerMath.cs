/*
 * Moves one racer toward the finish line each frame once changeState has started the race. Whether
 * it uses the player's or the computer's speed depends on raceStatus. Button handlers adjust those
 * speeds. Trigger events tell the MathRaceController on ControlHolder when to ask a question, show
 * the rank or count a computer finisher.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class RacerMath : MonoBehaviour
{
    public enum RacerState {player,AI};
    public RacerState raceStatus;

    public enum gameState {idle,started}
    public gameState state;

    public enum gamemode { Lesson, part2};
    public gamemode mymode;

    public Transform[] endPos;
    public Transform finishLine;

    /// <summary>
    /// Found by name at Start; the trigger handlers call MathRaceController on it.
    /// </summary>
    private GameObject controlHolder;
    private Vector3 origin;
    private float playerSpeed;
    private float AIspeed;
    // Start is called before the first frame update
    void Start()
    {
        controlHolder = GameObject.Find("ControlHolder");
        AIspeed = 0;
        playerSpeed = 0;
        origin = this.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (state == gameState.started)
        {
            move(playerSpeed);
        }        
    }

    /// <summary>
    /// The speed argument drives only the player; the computer always uses its own AIspeed field.
    /// </summary>
    public void move(float speed)
    {
        if (raceStatus == RacerState.AI)
        {
            transform.position = Vector3.MoveTowards(transform.position, finishLine.position, AIspeed * Time.deltaTime);
        }
        if (raceStatus == RacerState.player)
        {
            transform.position = Vector3.MoveTowards(transform.position, finishLine.position, speed * Time.deltaTime);
        }
    }

    public void addSpeed()
    {
        if (playerSpeed < 15)
        {
            // The int overload of Random.Range excludes its max, so each call adds 2 or 3. The cap
            // is checked before adding, so speed can end at 16 or 17.
            playerSpeed += Random.Range(2, 4);
        }
    }

    /// <summary>
    /// Slows the player by one, never below 1, and speeds the computer by 2 or 3 while it is under
    /// 15.
    /// </summary>
    public void minusSpeed()
    {
        if (playerSpeed > 1)
        {
            playerSpeed--;
        }

        if (AIspeed < 15) { AIspeed += Random.Range(2, 4); }
    }

    void OnTriggerEnter2D(Collider2D others)
    {
        if (mymode == gamemode.part2)
        {
            if (raceStatus == RacerState.player && others.tag == "Finish")
            {
                controlHolder.GetComponent<MathRaceController>().showRank();
            }
        }
        else
        {
            if (controlHolder != null && raceStatus == RacerState.player)
            {
                if (others.tag == "questionTrigger")
                {
                    controlHolder.GetComponent<MathRaceController>().showQuestion();
                }
                if (others.tag == "Finish")
                {
                    controlHolder.GetComponent<MathRaceController>().showRank();
                }
            }
        }
    }

    /// <summary>
    /// Each computer racer passing out of the finish trigger adds one to the controller's rank
    /// count.
    /// </summary>
    void OnTriggerExit2D(Collider2D others)
    {
        if (raceStatus == RacerState.AI && others.tag == "Finish")
        {
            controlHolder.GetComponent<MathRaceController>().rankCountUp();
        }
    }

    public void changeState()
    {
        if (mymode == gamemode.Lesson)
        {
            // Lesson mode starts both racers level at 4.
            playerSpeed = 4;
            AIspeed = 4;
        }

        if (mymode == gamemode.part2)
        {
            // Part 2 speed comes from the assembled parts, four per point; the computer gets 12,
            // 18 or 24.
            playerSpeed = (AssembleController.head + AssembleController.body + AssembleController.wheels) * 4;
            AIspeed = Random.Range(2, 5) * 6;
        }

        state = gameState.started;
    }

    public void addSpeedTap()
    {
        // Each tap adds one, up to 50.
        if(playerSpeed <50) { playerSpeed++; }
    }
}
