/*
 * Marks an area that accepts DraggableTemp items; the pointer enter and exit handlers do nothing
 * beyond their null checks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropZoneTemp : MonoBehaviour,IDropHandler,IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        if(eventData.pointerDrag == null)
        return;
        DraggableTemp DraggedItem = eventData.pointerDrag.GetComponent<DraggableTemp>();
        if(DraggedItem != null)
        {
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if(eventData.pointerDrag == null)
        return;
    }

    public void OnDrop(PointerEventData eventData)
    {
        DraggableTemp DraggedItem = eventData.pointerDrag.GetComponent<DraggableTemp>();
        if(DraggedItem != null)
        {
            // Only the item's own musicPlatform or tempParent accepts it; a drop on any other zone
            // sends it back to tempParent instead.
            if(DraggedItem.musicPlatform == this.transform || DraggedItem.tempParent == this.transform)
            {
                // DraggableTemp.OnEndDrag reparents the item to this value afterward.
                DraggedItem.parentToReturn = this.transform;
                return;
            }
        }

        if(DraggedItem != null)
        {
            DraggedItem.parentToReturn = DraggedItem.tempParent;
        }
        
    }
}
