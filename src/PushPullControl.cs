/*
 * Lets the player latch onto a box in front of it in two ways. Grabbing joins the box to the
 * player's Rigidbody2D through the box's FixedJoint2D, so it moves with the player. Carrying first
 * moves the box to holdpoint and then joins it, and the next press throws it. Each mode has a
 * cross-platform button and a keyboard key that run the same code. The box found by the raycast is
 * kept in box, and PlayerStats.grabbed and carrying publish the state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PushPullControl : MonoBehaviour {
    /// <summary>
    /// Where a carried box is placed, and the point probed against notBox before carrying.
    /// </summary>
    public Transform holdpoint;
    /// <summary>
    /// Length of the forward ray, also drawn by OnDrawGizmos.
    /// </summary>
    public float distance;
    public LayerMask layMask;
    /// <summary>
    /// Layers that block a pickup when they overlap holdpoint.
    /// </summary>
    public LayerMask notBox;
    /// <summary>
    /// Carrying sets hasGrabbed false, and grabbing starts only when isCarry is false.
    /// </summary>
    private bool hasGrabbed;
    private bool isCarry;
    private RaycastHit2D hit;
    /// <summary>
    /// Set by a successful raycast. It is cleared after a throw but kept after a grab is released.
    /// </summary>
    private GameObject box;
    public float throwForce;
    // Start is called before the first frame update
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Grab")) {
            // Turned off so a ray starting inside the player's own collider does not report the
            // player as its hit.
            Physics2D.queriesStartInColliders = false;
            if(!hasGrabbed && !isCarry) {
                // The direction follows the sign of localScale.x, so a negative x scale aims the
                // ray left. The hit must be on layMask and also tagged Grabbable.
                hit = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x, distance, layMask);//position,direction,distance,layer mask
                if(hit.collider != null && hit.collider.tag == "Grabbable") {
                    PlayerStats.grabbed = true;
                    hasGrabbed = true;
                    box = hit.collider.gameObject;//picks the game object hit
                    box.GetComponent<BoxBehavior>().beingPushed = true;
                    box.GetComponent<FixedJoint2D>().enabled = true;
                    box.GetComponent<FixedJoint2D>().connectedBody = GetComponent<Rigidbody2D>();//connects grabbed object to player
                }
            } else if(isCarry == false && hasGrabbed == true) { //only grabbed does this
                PlayerStats.grabbed = false;
                hasGrabbed = false;
                box.GetComponent<BoxBehavior>().beingPushed = false;
                box.GetComponent<FixedJoint2D>().enabled = false;
            }

        }
        if(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("throw")) {
            // If holdpoint overlaps anything on notBox, the pickup is refused, so the box is not
            // moved into it.
            bool blocked = Physics2D.OverlapPoint(holdpoint.position, notBox);//checks point
            Physics2D.queriesStartInColliders = false;
            // Carrying is refused while grabbing, and a press while carrying throws instead.
            if(!isCarry && !blocked && !PlayerStats.grabbed) {
                hit = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x, distance, layMask);//position,direction,distance,layer mask
                if(hit.collider != null && hit.collider.tag == "Grabbable") {
                    PlayerStats.grabbed = false;
                    PlayerStats.carrying = true;
                    hasGrabbed = false;
                    isCarry = true;
                    box = hit.collider.gameObject;
                    // The box is placed at holdpoint first, then jointed to the player.
                    box.transform.position = holdpoint.position;
                    box.GetComponent<BoxBehavior>().beingPushed = true;
                    box.GetComponent<FixedJoint2D>().enabled = true;
                    box.GetComponent<FixedJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
                    Debug.Log(PlayerStats.grabbed);
                }
            } else if(PlayerStats.grabbed == false && isCarry == true) {
                PlayerStats.carrying = false;
                hasGrabbed = false;
                isCarry = false;
                if(box != null) {
                    box.GetComponent<FixedJoint2D>().enabled = false;
                    // Velocity is (localScale.x, 3) times throwForce. With scale x of -1 and
                    // throwForce 4, the box leaves at (-4, 12), up and to the left.
                    box.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.localScale.x, 3) * throwForce;

                    box.GetComponent<BoxBehavior>().beingPushed = false;
                    box = null;
                }
            }
        }
        // Z repeats the throw button's logic for the keyboard.
        if(Input.GetKeyDown(KeyCode.Z)) {
            bool blocked = Physics2D.OverlapPoint(holdpoint.position, notBox);//checks point
            Physics2D.queriesStartInColliders = false;
            if(!isCarry && !blocked && !PlayerStats.grabbed) {
                hit = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x, distance, layMask);//position,direction,distance,layer mask
                if(hit.collider != null && hit.collider.tag == "Grabbable") {
                    PlayerStats.grabbed = false;
                    PlayerStats.carrying = true;
                    hasGrabbed = false;
                    isCarry = true;
                    box = hit.collider.gameObject;
                    box.transform.position = holdpoint.position;
                    box.GetComponent<BoxBehavior>().beingPushed = true;
                    box.GetComponent<FixedJoint2D>().enabled = true;
                    box.GetComponent<FixedJoint2D>().connectedBody = GetComponent<Rigidbody2D>();
                    Debug.Log(PlayerStats.grabbed);
                }
            } else if(PlayerStats.grabbed == false && isCarry == true) {
                PlayerStats.carrying = false;
                hasGrabbed = false;
                isCarry = false;
                if(box != null) {
                    box.GetComponent<FixedJoint2D>().enabled = false;
                    box.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.localScale.x, 3) * throwForce;

                    box.GetComponent<BoxBehavior>().beingPushed = false;
                    box = null;
                }
            }
        }
        // X repeats the Grab button's logic for the keyboard.
        if(Input.GetKeyDown(KeyCode.X)) { //only grabbed
            Physics2D.queriesStartInColliders = false;
            if(!hasGrabbed && !isCarry) {
                hit = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x, distance, layMask);//position,direction,distance,layer mask
                if(hit.collider != null && hit.collider.tag == "Grabbable") {
                    PlayerStats.grabbed = true;
                    hasGrabbed = true;
                    box = hit.collider.gameObject;//picks the game object hit
                    box.GetComponent<BoxBehavior>().beingPushed = true;
                    box.GetComponent<FixedJoint2D>().enabled = true;
                    box.GetComponent<FixedJoint2D>().connectedBody = GetComponent<Rigidbody2D>();//connects grabbed object to player
                }
            } else if(isCarry == false && hasGrabbed == true) { //only grabbed does this
                PlayerStats.grabbed = false;
                hasGrabbed = false;
                box.GetComponent<BoxBehavior>().beingPushed = false;
                box.GetComponent<FixedJoint2D>().enabled = false;

            }
        }
    }
    /// <summary>
    /// Draws the grab ray in the editor so its reach matches distance.
    /// </summary>
    void OnDrawGizmos() {
        Gizmos.color = Color.cyan;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.right * transform.localScale.x * distance);
    }
    /// <summary>
    /// Clears beingPushed on the given object one second after the coroutine starts.
    /// </summary>
    IEnumerator waitToDrop(GameObject x) {
        yield return new WaitForSeconds(1);
        x.GetComponent<BoxBehavior>().beingPushed = false;
    }
}
