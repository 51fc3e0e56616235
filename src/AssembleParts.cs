/*
 * Drives drag-and-drop assembly, where each part is either a draggable piece or a drop slot for
 * wheels, body or head. When a draggable touches another object tagged with its own category, it
 * sends that object back to where it began, so two pieces of one kind can't stack. When a slot is
 * touched by a matching tagged object, it reads that object's name and records the part number in
 * AssembleController's static fields.
 */
using UnityEngine;
using UnityEngine.UI;


public class AssembleParts : MonoBehaviour
{
    /// <summary>
    /// World position captured in Start; backToStartPos returns the object here.
    /// </summary>
    private Vector2 origin;
    public enum partCategory{
        Draggable,
        DragTarget
    }

    public enum partState{
        wheel,
        body,
        head
    }
    
    public partCategory partCat;
    public partState itemState;
    // Start is called before the first frame update
    void Start()
    {
        origin = gameObject.transform.position;
        
    }

    private void OnTriggerEnter2D(Collider2D others) {
        if (partCat == partCategory.Draggable) {
            // Tags are compared with the enum name, so objects must be tagged exactly wheel, body
            // or head and carry an AssembleParts component.
            if(itemState == partState.wheel && others.gameObject.tag == partState.wheel.ToString()){
                others.gameObject.GetComponent<AssembleParts>().backToStartPos();
            } 
            if(itemState == partState.body && others.gameObject.tag == partState.body.ToString()){
                others.gameObject.GetComponent<AssembleParts>().backToStartPos();
            }
            if (itemState == partState.head && others.gameObject.tag == partState.head.ToString()) {
                others.gameObject.GetComponent<AssembleParts>().backToStartPos();
            }
        } else if(partCat == partCategory.DragTarget){
            if(itemState == partState.wheel && others.gameObject.tag == partState.wheel.ToString()){
                checkPartWheel(others.gameObject);
            } 
            if(itemState == partState.body && others.gameObject.tag == partState.body.ToString()){
                checkPartBody(others.gameObject);
            }
            if (itemState == partState.head && others.gameObject.tag == partState.head.ToString()) {
                checkPartHead(others.gameObject);
            }
        }

        
    }

    public void backToStartPos() {
        gameObject.transform.position = origin;
    }

    public void checkPartHead(GameObject part) {
        // Only the names head1 to head3 count, giving 1 to 3; any other name leaves the stored
        // value as it was, so a piece named head4 changes nothing.
        string objectName = part.name;
        if (objectName == "head1") {
            AssembleController.head = 1;
        }else if (objectName == "head2") {
            AssembleController.head = 2;
        }else if (objectName == "head3") {
            AssembleController.head = 3;
        }
    }

    public void checkPartBody(GameObject part) {
        string objectName = part.name;
        if (objectName == "body1") {
            AssembleController.body = 1;
        }else if (objectName == "body2") {
            AssembleController.body = 2;
        }else if (objectName == "body3") {
            AssembleController.body = 3;
        }
    }

    public void checkPartWheel(GameObject part) {
        string objectName = part.name;
        if (objectName == "wheel1") {
            AssembleController.wheels = 1;
        }else if (objectName == "wheel2") {
            AssembleController.wheels = 2;
        }else if (objectName == "wheel3") {
            AssembleController.wheels = 3;
        }
    }
}
