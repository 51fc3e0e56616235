/*
 * Drives a flashlight search: while the light is on it drains energy at 5 per second, and while it
 * is off energy refills at 1 per second, mirrored in the hp slider. Catches go through
 * itemCountAdd with a 0.5 second gate. Reaching 10 calls finish, which may advance the saved
 * lesson and runs the closing Fungus block.
 */
using UnityEngine;
using UnityEngine.UI;
using Fungus;

public class FindHidden : MonoBehaviour
{
    public Flowchart fl;
    public Light flashLight;
    public Slider hp;
    public Text itemText;
    private int itemCount;
    public GameObject starPop;
    private bool onetime;
    private bool callOnce;
    private float ep = 100.0f;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(flashLight.enabled == true)
        {
            minusEnergy(5 * Time.deltaTime);
        }else
        {
            addEnergy();
        }
        
    }

    public void openFlashlight()
    {
        if(flashLight.enabled == true)
        {
            flashLight.enabled = false;
        }else
        {
            flashLight.enabled = true;
        }
    }

    public void minusEnergy(float x)
    {
        ep -= x;
        hp.value = ep;
        // The light is forced off at zero; ep can end slightly below zero and refills from there.
        if(ep <= 0)
        {
            flashLight.enabled = false;
        }
    }

    public void addEnergy()
    {
        // The check comes before adding, so ep can pass 100 by up to one frame's worth.
        if(ep < 100.0f)
        {
            ep += Time.deltaTime;
            hp.value = ep;
        }
    }

    public void itemCountSetter(int item)
    {
        itemCount = item;
    }

    public int itemCountGetter()
    {
        return itemCount;
    }

    public void itemCountAdd(Vector3 pos)
    {
        if(!callOnce)
        {
            callOnce = true;
            FindObjectOfType<AudioManager>().Play("Correct");
            Instantiate(starPop, pos, transform.rotation);
            itemCount++;
            itemText.text = "Parts: " + itemCount + "/ 10";

            if(itemCount >= 10)
            {
                finish();
            }
            Invoke("setToFalse",0.5f);
        }
        
    }

    public void tellInstra()
    {
        if(!onetime)
        {
            fl.ExecuteBlock("lightInstra");
            onetime = true;
        }
        
    }

    public void finish()
    {
        FindObjectOfType<AudioManager>().Play("Launch");
        // Advances only when the key already exists and the current lesson is not behind it:
        // stored 3 with lesson 3 writes 4, while lesson 2 writes nothing.
        if(PlayerPrefs.HasKey("LessonNumber") && PlayerStats.LessonNumber >=  PlayerPrefs.GetInt("LessonNumber"))
        {
            PlayerPrefs.SetInt("LessonNumber", PlayerStats.LessonNumber+1);
            PlayerPrefs.Save();
        }
        fl.ExecuteBlock("closing");
    }
    void setToFalse()
    {
        callOnce = false;
    }
}
