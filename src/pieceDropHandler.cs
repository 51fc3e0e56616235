using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Spawns the matching prefab when a piece is released outside this panel over its picture, and
/// removes that entry from the list so it is placed once.
/// </summary>
public class pieceDropHandler : MonoBehaviour, IDropHandler {

    // used to store the spawned prefabs that are filled into the images
    GameObject temp;
    /// <summary>
    /// Each entry's name must match the name of the UI object under the pointer. Unmatched names
    /// spawn nothing new.
    /// </summary>
    public List<GameObject> pieces;
  
    public void OnDrop (PointerEventData eventData)
    {
        RectTransform invPanel = transform as RectTransform;

        if (Input.touchCount == 1)
        {
            Vector2 touchPosition = Input.GetTouch(0).position;

            Vector2 position = Camera.main.ScreenToWorldPoint(touchPosition);

            // Acts only on the frame the single touch ends, while pieces are still left to place.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && !RectTransformUtility.RectangleContainsScreenPoint(invPanel, touchPosition) && pieces.Count > 0)
            {
                temp = null;
                for (int i = 0; i < pieces.Count; i++)
                {
                    // Matched by object name, so two entries with the same name are both removed
                    // in one drop.
                    if (pieces[i].gameObject.name == eventData.pointerEnter.gameObject.name)
                    {
                        // Hides the source picture so it cannot be dragged in again.
                        eventData.pointerEnter.gameObject.transform.GetComponent<Image>().enabled = false;
                        temp = pieces[i];
                        pieces.RemoveAt(i);
                        i--;
                    }
                }
                foreach (GameObject g in pieces)
                {
                    Debug.Log(g.name);
                }

                // Spawns at the touch point converted to world space, using this panel's rotation;
                // a name with no entry spawns nothing.
                if (temp != null)
                    Instantiate(temp, position, transform.rotation);
                eventData = null;
            }
        }
    }
}
