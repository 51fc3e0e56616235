/*
 * Lets the player pick up objects tagged Grabbable and throw them with the "throw" button. A press
 * while empty-handed casts a ray in the facing direction given by the sign of localScale.x. A
 * press while holding throws the object diagonally, unless something on the notBox layers overlaps
 * the hold point. While held, the object is moved to holdpoint every frame.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class GrabController : MonoBehaviour
{
    public bool grabbed;
    RaycastHit2D hit;
    public float distance;
    public Transform holdpoint;
    public LayerMask laymask;
    public LayerMask notBox;
    public float throwForce;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(CrossPlatformInputManager.GetButtonDown("throw") && !grabbed){
            hit = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x, distance, laymask);
            if(hit.collider != null && hit.collider.tag == "Grabbable"){
                grabbed = true;
            }   
        }

        else if(CrossPlatformInputManager.GetButtonDown("throw") && !Physics2D.OverlapPoint(holdpoint.position, notBox) && grabbed){
            grabbed = false;
            if(hit.collider.GetComponent<Rigidbody2D>() != null){
                // Example: facing left with localScale.x -1 and throwForce 5 gives velocity (-5,
                // 5).
                hit.collider.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(transform.localScale.x, 1) * throwForce;
            }
        }

        if(grabbed){
            // hit still holds the collider found by the grabbing press, so the same object follows
            // the hold point.
            hit.collider.gameObject.transform.position = holdpoint.position;
        }
    }

    void OnDrawGizmos(){
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.right * transform.localScale.x * distance);
    }
}
