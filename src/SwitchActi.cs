/*
 * Turns a switch on once, when the player is inside its trigger and releases the Talk button. The
 * sprite changes and isOn blocks repeats; only in Lesson12 does a switch sound play and
 * lightHolder get activated.
 */
using UnityEngine;

public class SwitchActi : MonoBehaviour
{
    public enum LessonState { Lesson1,Lesson12}
    public Sprite[] spriteImage;
    public bool isOn;
    public GameObject lightHolder;
    public LessonState myLesson;


    void OnTriggerStay2D(Collider2D others)
    {
        if (others.tag == "Player" && UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp("Talk") && isOn == false)
        {
            this.GetComponent<SpriteRenderer>().sprite = spriteImage[0];
            isOn = true;

            if(myLesson == LessonState.Lesson12)
            {
                FindObjectOfType<AudioManager>().Play("switch");
                openLights();
            }
        }


    }

    void openLights()
    {
        lightHolder.SetActive(true);
    }

 
}
