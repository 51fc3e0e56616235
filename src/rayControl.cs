/*
 * Collects the text of letter tiles a single finger drags across. While exactly one touch is in
 * the Moved phase, a 2D raycast with zero direction tests only the point under the finger,
 * converted to world space by the main camera. A hit on a matching tile appends its TextMesh text
 * to charList and logs it.
 */
using System.Collections.Generic;
using UnityEngine;

public class rayControl : MonoBehaviour
{
    Ray ray;
    public List<string> charList;
    void Start()
    {
    }
    void Update()
    {
        if (Input.touchCount == 1)
        {
            Touch touchBegan = Input.GetTouch(0);
            if (touchBegan.phase == TouchPhase.Began)
            {
            }
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved)
            {
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(0).position), Vector2.zero);
                // Only trigger colliders tagged "letter" are collected, once for each frame the
                // finger moves on it.
                if (hit && hit.collider.tag == "letter" && hit.collider.isTrigger)
                {
                    charList.Add(hit.transform.gameObject.GetComponent<TextMesh>().text);
                    Debug.Log(hit.transform.gameObject.GetComponent<TextMesh>().text);
                }
                else if (hit == false) { return; }
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
            }
        }
    }
    public void display()
    {
        Debug.Log("test");
    }
}
