/*
 * Watches for two-finger touches and, while exactly two are down, sets the image's scale to a
 * fixed 2 by 2.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Fungus;
using UnityEngine.UI;

public class PinchScale : MonoBehaviour
{
    public Canvas canvass;
    public Image imageHolder;

    // Update is called once per frame
    void Update()
    {
        checkPinch();
    }

    public float zoomSpeed = 0.5f;        

    private void checkPinch(){
       
        // With one, three or more touches the scale is left unchanged.
        if (Input.touchCount == 2) {
        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);

        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

        float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

        imageHolder.rectTransform.localScale = new Vector2(2,2);
        }
    }
}
