/*
 * Moves a UI image step by step through numArr once checkAnswer is called. FixedUpdate pushes the
 * image along its right direction at 30 units per second. After it travels more than 120 units
 * from the last stop, FixedUpdate starts nextStep for the next entry. nextStep turns the image for
 * entries 2 and 3, records the new stop in newPos and sets moving again. Motion stops when the
 * last entry's leg is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class moveMiniRanger : MonoBehaviour
{

    public Image img;
    bool moving;
    public RectTransform finish;
    float distance;
    float gapFinish;
    Quaternion xQ;
    Vector3 newPos;
    private RectTransform newDir;
    /// <summary>
    /// Move list: 2 rotates +90 degrees about z, 3 rotates -90, and any other value adds no turn;
    /// every entry adds one leg of travel.
    /// </summary>
    public int[] numArr;
    /// <summary>
    /// Index of the next numArr entry to run.
    /// </summary>
    int indexNum;
    bool plusFalse;
    bool submit;
    float limit = 120;
    // Start is called before the first frame update
    void Start()
    {
        // Records the start position as the first stop.
        newPos = new Vector3(img.GetComponent<RectTransform>().localPosition.x,
            img.GetComponent<RectTransform>().localPosition.y, img.GetComponent<RectTransform>().localPosition.z);
    }

    void FixedUpdate()
    {
        // Runs only after checkAnswer sets submit, and stops once the step of numArr's last entry
        // is done.
        if (moving && indexNum <= numArr.Length  && submit)
        {
        
        
            // The distance is measured from the last stop, before this frame's move.
            distance = Vector3.Distance(newPos, img.GetComponent<RectTransform>().localPosition);
            img.GetComponent<RectTransform>().localPosition +=
                    img.GetComponent<RectTransform>().right * (30 * Time.deltaTime);

            Debug.Log(distance);

            // After travelling more than 120 units from the last stop, the mover consumes the next
            // numArr entry, if one is left.
            if (distance > 120)
            {
                moving = false;
                if (indexNum < numArr.Length)
                    StartCoroutine(nextStep(numArr[indexNum]));
            }
        }else if(!moving && indexNum < numArr.Length && submit)
        {
            // Starts the first step after checkAnswer. For example, numArr {1,2,1} runs three legs
            // with a +90 turn before the second, then stops when indexNum reaches 3.
            StartCoroutine(nextStep(numArr[indexNum]));
        }
    }
    void moveUp()
    {
        
    }

    public void pressUp()
    {
       
    }

    /// <summary>
    /// Destroys any object tagged Finish that this object collides with.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D others)
    {
        if(others.gameObject.tag == "Finish")
        {
            Destroy(others.gameObject);
        }
    }

    void lerpRotation()
    {
        Quaternion newQ;
        Quaternion xQ = img.rectTransform.rotation;
        newQ = Quaternion.Euler(new Vector3(xQ.x, img.rectTransform.rotation.y, 90));
        img.rectTransform.rotation = Quaternion.Lerp(img.rectTransform.rotation, newQ, Time.deltaTime);
    }

    /// <summary>
    /// For place 1, moves the image in a loop within this one call until it is more than limit from
    /// newPos, then makes that position the new stop. For place 2, it only turns 90 degrees.
    /// </summary>
    void moveToken(int place)
    {
        bool done = false;
        if (place == 1)
        {
            while (!done)
            {
                distance = Vector3.Distance(newPos, img.GetComponent<RectTransform>().localPosition);
                img.GetComponent<RectTransform>().localPosition +=
                img.GetComponent<RectTransform>().right * (10 * Time.deltaTime);

                if (distance > limit)
                {
                    newPos = new Vector3(img.GetComponent<RectTransform>().localPosition.x,
                      img.GetComponent<RectTransform>().localPosition.y, img.GetComponent<RectTransform>().localPosition.z);

                    done = true;
                }
            }
        }
        else if (place == 2)
        {
            img.GetComponent<RectTransform>().Rotate(0, 0, 90);
            
        }
    }

    /// <summary>
    /// Starts or restarts the run from the first entry of numArr.
    /// </summary>
    public void checkAnswer()
    {
        submit = true;
        indexNum = 0;
    }

    IEnumerator nextStep(int num)
    {

        if (num == 2)
        {
            img.GetComponent<RectTransform>().Rotate(0, 0, 90);
            Debug.Log("Enter 2");
            // limit is read only by moveToken; nextStep sets 90 after a turn of 90 degrees and
            // 120 after a turn back.
            limit = 90;
        
        }

        if (num == 3)
        {
            img.GetComponent<RectTransform>().Rotate(0, 0, -90);
            limit = 120;
            Debug.Log("Enter 3");
       
        }

        // Advancing the index before moving lets FixedUpdate tell whether more entries remain when
        // this leg ends.
        indexNum += 1;
        newPos = new Vector3(img.GetComponent<RectTransform>().localPosition.x,
           img.GetComponent<RectTransform>().localPosition.y, img.GetComponent<RectTransform>().localPosition.z);
        
        moving = true;
        // The wait only ends the coroutine; nothing runs after it.
        yield return new WaitForSecondsRealtime(2f);
    }
    void callMoving()
    {
        moving = true;
    }

    void stop()
    {
        if (!moving)
        {
          
        }
    }
}
