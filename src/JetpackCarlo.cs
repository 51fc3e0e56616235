/*
 * Drives the jetpack player. Update sets the ground-walk animation from horizontal input, while
 * FixedUpdate checks the ground area, switches the flying animation and booster effects, and
 * applies booster thrust, movement and facing. Input is read only while myCondition is Alive.
 * Triggers call resetPos, addBlockCount and finishLine: resetPos marks the player Dead and moves
 * it to the first checkpoint, addBlockCount counts collected items, and finishLine ends the level
 * only once that count equals numOfItems, then saves lesson progress and hands off to
 * JetpackGameController.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Fungus;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class JetpackCarlo : MonoBehaviour {
    public GameObject[] checkpoints;
    private Rigidbody2D myRb;
    private Animator anim;
    private Transform myTrans;
    [SerializeField]
    private int boosterPower;
    [SerializeField]
    private int speed;
    /// <summary>
    /// The sprite is taken to start facing right; flip uses this flag to mirror only when the input
    /// direction changes.
    /// </summary>
    private bool isFacingRight = true;
    private int blockCount;
    public int numOfItems;
    bool isGrounded;
    public LayerMask playerMask;
    public Transform point1;
    public Transform point2;
    public bool includeChildren = true;
    public GameObject boosterEffect;
    public ParticleSystem boosterParticle;

    public GameObject popDead;
    public GameObject starPop;

    public enum condition { Dead, Alive, Finish,} ;
    public enum state {Grounded, onAir,} ;
    public condition myCondition;
    state mystate;


    // Use this for initialization
    void Start(){
        myRb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        blockCount = 0;
    }

    // Update is called once per frame
    void Update(){
        if(myCondition == condition.Alive){
            if (CrossPlatformInputManager.GetAxis("Horizontal") != 0 || Input.GetAxis("Horizontal") != 0) {
                // While onAir, isMovingGround keeps whatever value it had at takeoff.
                if (mystate != state.onAir) {
                    anim.SetBool("isMovingGround", true);
                }

            }else{
                if (mystate != state.onAir) {
                    anim.SetBool("isMovingGround", false);
                }
            }
            
        }
    }

    private void FixedUpdate(){
        // OverlapArea tests the rectangle spanned by point1 and point2 against the playerMask
        // layers; any overlapping collider counts as ground.
        isGrounded = Physics2D.OverlapArea(point1.position, point2.position, playerMask);
        if(isGrounded){
            mystate = state.Grounded;
        }else{
            mystate = state.onAir;
        }

        if(mystate == state.onAir) { 
            anim.SetBool("isFlying", true);
        }else if(mystate == state.Grounded){
            // Every grounded physics step stops the booster sound and particles, since only
            // booster starts them.
            FindObjectOfType<AudioManager>().Stop("booster");
            boosterEffect.gameObject.GetComponent<ParticleSystem>().Stop();
            anim.SetBool("isFlying", false);
        }
        
        if (myCondition == condition.Alive){
            // Holding Jump calls booster on every physics step, not once per press.
            if ( CrossPlatformInputManager.GetButton("Jump") || Input.GetButton("Jump")){
                booster();
            }
            if (CrossPlatformInputManager.GetAxis("Horizontal") != 0 || Input.GetAxis("Horizontal") != 0) {
                // Either input source enables movement, but move and flip receive the
                // CrossPlatformInputManager axis value.
                move(CrossPlatformInputManager.GetAxis("Horizontal"));
                flip(CrossPlatformInputManager.GetAxis("Horizontal"));
            }
        }
    }

    public void booster() {
        FindObjectOfType<AudioManager>().Play("booster");
        boosterEffect.gameObject.GetComponent<ParticleSystem>().Emit(7);
        // Zeroing velocity before the force makes each boost start from rest, so falling speed
        // does not eat into the lift.
        myRb.velocity = Vector3.zero;
        myRb.AddForce(Vector2.up * boosterPower);
    }
    private void flip(float horizontal) {
        if (horizontal > 0 && !isFacingRight || horizontal < 0 && isFacingRight) {
            isFacingRight = !isFacingRight;
            Vector3 theScale = transform.localScale;
            // Negating x mirrors the sprite; the same scale is written to child 0, so the player
            // needs at least one child.
            theScale.x *= -1;
            transform.localScale = theScale;
            transform.GetChild(0).localScale = theScale;
        }

    }

    public void move(float horiInput){
        myRb.velocity = new Vector2(horiInput * speed * Time.deltaTime, myRb.velocity.y);

    }

    public void resetPos() {
        anim.SetBool("isMovingGround", false);
        myCondition = condition.Dead;
        // The death effect spawns at the old position before the coroutine moves the player.
        Instantiate(popDead, transform.position,popDead.transform.rotation);
        PlayerStats.isTalking = true;
        StartCoroutine(resetPosition());
    }

    IEnumerator resetPosition(){
        // The player always returns to checkpoints[0], so the array must hold at least one entry.
        transform.position = checkpoints[0].transform.position;
        PlayerStats.isTalking = false;
        FindObjectOfType<CameraFollow>().changeCamSpeed();
        // The 3-second wait comes after the move, so it delays nothing in this method.
        yield return new WaitForSeconds(3);
    }

    public void addBlockCount() {
        // callOnce keeps overlapping trigger calls from counting one item twice. Each call
        // schedules another reset 2 seconds later.
        if (!callOnce) {
            FindObjectOfType<AudioManager>().Play("Correct");
            Instantiate(starPop, transform.position, starPop.transform.rotation);
            blockCount++;
            callOnce = true;
        }
        Invoke("setCallOnce", 2f);
    }
    bool callOnce;
    private void setCallOnce() {
        callOnce = false;
    }
    /// <summary>
    /// Returns the item count as text for display.
    /// </summary>
    public string displayBlock() {
        return "" + blockCount;
    }

    public void finishLine() {
        // Exact equality: with numOfItems 5, reaching the exit at 4 items does nothing, so the
        // player can come back later.
        if(blockCount == numOfItems) {
            FindObjectOfType<Timer>().setTimer(true);
            myCondition = condition.Finish;
            // Progress advances only if a saved LessonNumber exists and this lesson is at or past
            // it: saved 3 with lesson 3 stores 4, while lesson 2 leaves it at 3.
            if (PlayerPrefs.HasKey("LessonNumber") && PlayerStats.LessonNumber >= PlayerPrefs.GetInt("LessonNumber")) {
                PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber + 1);
                PlayerPrefs.Save();
            }
            FindObjectOfType<JetpackGameController>().closing();
        }
    }

    public void showGueessSound() {
    }

    public void checkSoundAnswer() {
    }
}
