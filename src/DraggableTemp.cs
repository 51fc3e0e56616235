/*
 * Lets a UI element be dragged out of its layout and reordered or dropped elsewhere. Drag start
 * leaves a same-sized empty placeholder at the element's index. During the drag the placeholder
 * slides to follow the pointer's height. At the end the element takes the placeholder's index
 * inside parentToReturn, which DropZoneTemp.OnDrop may have changed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableTemp : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public Transform parentToReturn;
    public Transform musicPlatform;
    public Transform tempParent;
    private GameObject placeHolder;
    private Transform placeHolderParent;
    public void OnBeginDrag(PointerEventData eventData)
    {
        FindObjectOfType<AudioManager>().Play("dropSound");
        placeHolder = new GameObject();
        placeHolder.transform.SetParent(this.transform.parent);
        LayoutElement le = placeHolder.AddComponent<LayoutElement>();
        le.preferredWidth = this.GetComponent<LayoutElement>().preferredWidth;
        le.preferredHeight = this.GetComponent<LayoutElement>().preferredHeight;
        le.flexibleWidth = 1;
        le.flexibleHeight = 1;
        placeHolder.transform.SetSiblingIndex( this.transform.GetSiblingIndex() );
        gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(2,2,0);
        parentToReturn = this.transform.parent;
        placeHolderParent = parentToReturn;
        // Reparenting five levels up takes the element out of its layout group so it can move
        // freely.
        this.transform.SetParent( this.transform.parent.parent.parent.parent.parent );

        // Without this the dragged element would catch the raycast itself, and drop zones
        // underneath would never get OnDrop.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = 100.0f; //distance of the plane from the camera
        transform.position = Camera.main.ScreenToWorldPoint(mousePosition);
        int newSiblingIndex = parentToReturn.childCount;
        if(placeHolder.transform.parent != placeHolderParent)
        {
            placeHolder.transform.SetParent(placeHolderParent);
        }
        for (int i = 0; i < placeHolderParent.childCount; i++)
        {
            // The first child below the pointer sets the index, less one when the placeholder sits
            // before it: placeholder at 0 and a hit at i=2 gives 1. No hit keeps childCount, which
            // is the end.
            if(transform.position.y > placeHolderParent.GetChild(i).position.y)
            {
                newSiblingIndex = i;
                if(placeHolder.transform.GetSiblingIndex() < newSiblingIndex)
                {
                    newSiblingIndex--;
                }
                break;
            }
        }
        placeHolder.transform.SetSiblingIndex(newSiblingIndex);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        FindObjectOfType<AudioManager>().Play("dropSound");
        gameObject.GetComponent<Image>().rectTransform.localScale = new Vector3(1,1,0);
        this.transform.SetParent( parentToReturn );
        this.transform.SetSiblingIndex( placeHolder.transform.GetSiblingIndex() );
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        // Destroyed immediately so that the Find below, which matches the default name new
        // GameObject() gives, does not see this placeholder.
        DestroyImmediate( placeHolder );
        if(GameObject.Find("New Game Object") == null)
        {
            Debug.Log("test");
            checkAnswer();
        }
    }

    void checkAnswer()
    {
         if(FindObjectOfType<TempGameController>() != null)
         {
             FindObjectOfType<TempGameController>().submit();
         }
    }
}
