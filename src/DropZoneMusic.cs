/*
 * Acts as a UI drop target for DraggableTemp objects, accepting a drop only when this transform is
 * the item's musicPlatform or tempParent. Pointer enter and exit make no changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DropZoneMusic : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;

        DraggableTemp d = eventData.pointerDrag.GetComponent<DraggableTemp>();
        if (d != null)
        {
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (eventData.pointerDrag == null)
            return;
    }

    public void OnDrop(PointerEventData eventData)
    {
        DraggableTemp d = eventData.pointerDrag.GetComponent<DraggableTemp>();
        if (d != null)
        {
            // On acceptance, the dragged item keeps this transform as its return parent.
            if (d.musicPlatform == transform || d.tempParent == transform)
            {
                d.parentToReturn = this.transform;
                return;
            }
        }
        if (d != null)
        {
            // Any other drop falls back to its tempParent.
            d.parentToReturn = d.tempParent;
        }
    }
}
