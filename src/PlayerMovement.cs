/*
 * Moves the player by dragging, as long as the Fungus flowchart's "isTalking" boolean is false.
 * Each frame, holding the left mouse button moves the transform by the mouse axis deltas times
 * 0.1, and a moving first touch moves it by its pixel delta times 0.002. Both paths call flip,
 * which mirrors the sprite when the horizontal direction disagrees with facingRight. Trigger
 * contacts start Fungus blocks: an NPC-tagged collider runs one block, and a Sensor-tagged
 * collider runs a block chosen by its object name. Staying in contact with a "floor"-tagged
 * collider sets isGrounded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fungus;
public class PlayerMovement : MonoBehaviour
{
    public bool facingRight;
    private Rigidbody2D  myRigidBody;
    [SerializeField]
    private float playerSpeed = 0.13f;
    [SerializeField]
    public float playerJumpPower = 0.2f; 
    public Flowchart fungusFlow;
    public bool isGrounded = true;
    void Start()
    {
        // Resetting to true here overrides any inspector value, so flip assumes the sprite starts
        // out facing right.
        facingRight = true;
        myRigidBody = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        // All input handling waits on this flowchart variable, so fungusFlow has to be assigned
        // for the player to move.
        if(!fungusFlow.GetBooleanVariable("isTalking")){
            if(Input.GetMouseButton(0)){
                // The Mouse X and Mouse Y axes report movement since the last frame, so holding
                // the button without moving the mouse gives zero and the player stays put.
                float hori = Input.GetAxis("Mouse X");
                float ver = Input.GetAxis("Mouse Y");
                handleMovement(hori,ver);
            }
            // Mouse and touch are both read, so both can move the player in the same frame.
            if(Input.touchCount>0){
                Vector2 touchDeltaPosition;
                Touch touch = Input.GetTouch(0);
                touchDeltaPosition = touch.deltaPosition;
                // Only a Moved phase moves the player; Began just logs, and the other phases do
                // nothing.
                switch(touch.phase)
                {
                    case TouchPhase.Began:
                    Debug.Log("began");
                        break;
                     case TouchPhase.Moved:
                     Debug.Log("moved");
                        // deltaPosition is in pixels, hence the small 0.002 scale: a 50-pixel
                        // swipe to the right moves the player 0.1 units right.
                        float hori = touchDeltaPosition.x;
                        float ver = touchDeltaPosition.y;
                        handleMovementMobile(hori,ver);
                        break;
                }

                
            }
        }
    }
        private void playerMove()
        {
            if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Began)
            {
                
                Vector2 touchPosition = new Vector2(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y);
                // The touch is converted to a world point, and the Lerp then moves only the
                // fraction playerSpeed*deltaTime of the way there; at 60 fps that is about
                // 0.13*0.0167 ≈ 0.2% per call.
                Vector2 TargetPosition = Camera.main.ScreenToWorldPoint(touchPosition);
                Debug.Log("test");
                transform.position = Vector2.Lerp(transform.position,TargetPosition,playerSpeed*Time.deltaTime);
            }
        
        }
    
        private void OnTriggerEnter2D(Collider2D others)
        {
            Debug.Log("test");
            // NPC is checked first; for Sensor objects, a name that matches none of the five cases
            // starts no block.
            if(others.tag=="NPC"){
                fungusFlow.ExecuteBlock("NPCBlockEmsie");
            }
            else if(others.tag=="Sensor"){
                if(others.name=="infraSensor"){
                fungusFlow.ExecuteBlock("lightSensor");
                }
                else if(others.name=="tempSensor"){
                    fungusFlow.ExecuteBlock("tempSensor");
                }
                else if(others.name=="proximitySensor"){
                    fungusFlow.ExecuteBlock("proximitySensor");
                }
                else if(others.name=="pressureSensor"){
                    fungusFlow.ExecuteBlock("pressureSensor");
                }
                else if(others.name=="touchSensor"){
                    fungusFlow.ExecuteBlock("touchSensor");
                }
            }
        }
        private void OnTriggerStay2D(Collider2D others)
        {
        }
        private void OnTriggerExit2D(Collider2D others)
        {
            Debug.Log("On Exit");
        }
        private void OnCollisionStay2D(Collision2D others) {
                // Only floor-tagged contacts set the flag; other collisions leave it as it is.
                if(others.collider.tag == "floor"){
                isGrounded = true;    
            }
        }
        private void OnCollisionExit2D(Collision2D others) {
        }
        IEnumerator wait()
        {
            yield return new WaitForSeconds(0.2f);
            // After the 0.2 second delay this coroutine clears isGrounded, provided it has been
            // started.
            isGrounded=false;
        }
    private void handleMovement(float hori,float ver)
    {
         // For example, a Mouse X reading of 2 moves the player 0.2 units right and turns it to
         // face right.
         transform.Translate(hori*0.1f, ver*0.1f, 0);
        flip(hori);
    }
    private void flip(float horizontal){
        // A zero horizontal value matches neither case, so vertical-only drags keep the current
        // facing.
        if(horizontal > 0 && !facingRight || horizontal < 0 && facingRight){
            facingRight = !facingRight;
            Vector3 lScale = transform.localScale;
            lScale.x *= -1;
            transform.localScale = lScale;
        }
    }
    private void handleMovementMobile(float hori,float ver)
    {
        transform.Translate(hori*0.002f, ver*0.002f,0);
        flip(hori);
    }
}
