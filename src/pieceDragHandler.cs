/*
 * Lets a UI piece follow a single touch while it is being dragged and snap back to its starting
 * position on release. The dragged object is exposed through a static field during the drag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class pieceDragHandler : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{

    public static GameObject beingDragged;

    Vector3 startPos;

    public void OnDrag(PointerEventData eventData)
    {
        // The piece moves only when exactly one finger is down, so multi-touch frames leave it
        // where it is.
        if (Input.touchCount == 1)
        {
            Vector2 pos = Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position);

            transform.position = pos;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        beingDragged = null;
        transform.position = startPos;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        beingDragged = gameObject;
        startPos = transform.position;
    }
}
