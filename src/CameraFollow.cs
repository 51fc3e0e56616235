/*
 * Eases the camera toward the player on x and y with separate SmoothDamp calls, keeping its own z.
 * It stops following while PlayerStats.isTalking is set. Drill mode aims one unit above the player
 * and the other mode aims two units above. When bounds is on, each axis is clamped between
 * minCamPos and maxCamPos.
 */
using UnityEngine;
public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// SmoothDamp keeps each axis's current speed here between frames through ref, so the easing
    /// carries on smoothly from one frame to the next.
    /// </summary>
    Vector2 velo;
    public float smoothX;
    public float smoothY;
    public GameObject player;

    public bool bounds;
    public Vector3 minCamPos;
    public Vector3 maxCamPos;
    public bool isTalkingCam;
    public cameraState camState;
    public enum cameraState{
        Lesson, Drill
    }
	void Start () {
		
	}
	

	void Update () {
        if(camState==cameraState.Drill){
            if(!PlayerStats.isTalking){
                float posX = Mathf.SmoothDamp(transform.position.x, player.transform.position.x, ref velo.x, smoothX);
                // Example: with the player at y 3 the target is 4, and smoothY is roughly the
                // seconds taken to close the gap.
                float posY =  Mathf.SmoothDamp(transform.position.y, 1+player.transform.position.y, ref velo.y, smoothY);
                transform.position = new Vector3(posX, posY, transform.position.z);
                if (bounds){
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, minCamPos.x, maxCamPos.x),
                                                     Mathf.Clamp(transform.position.y, minCamPos.y, maxCamPos.y),
                                                     Mathf.Clamp(transform.position.z, minCamPos.z, maxCamPos.z));
                }
            }
        }
        else{
            if(!PlayerStats.isTalking){
                float posX = Mathf.SmoothDamp(transform.position.x, player.transform.position.x, ref velo.x, smoothX);
                float posY =  Mathf.SmoothDamp(transform.position.y, 2+player.transform.position.y, ref velo.y, smoothY);
                transform.position = new Vector3(posX, posY, transform.position.z);
                if (bounds){
                    transform.position = new Vector3(Mathf.Clamp(transform.position.x, minCamPos.x, maxCamPos.x),
                                                     Mathf.Clamp(transform.position.y, minCamPos.y, maxCamPos.y),
                                                     Mathf.Clamp(transform.position.z, minCamPos.z, maxCamPos.z));
                }
            }
        }
        
    } 
    void FixedUpdate(){
        // Unity's Vector3 == allows a tiny tolerance, so this can hold once the clamp pins the
        // camera at its minimum corner.
        if(transform.position == minCamPos
            && GameObject.Find("jetpackCarlo")!=null 
            && smoothX != 0 
            && smoothY != 0){

            returnToZero();
            FindObjectOfType<JetpackCarlo>().myCondition = JetpackCarlo.condition.Alive;
        }
    }

    public void changeCamSpeed(){
        smoothX = 1;
        smoothY = 1;
    }
    public void returnToZero(){
        // With both values at zero, the FixedUpdate check cannot pass again until changeCamSpeed
        // sets them back to 1.
        smoothX = 0;
        smoothY = 0;
    }
}
