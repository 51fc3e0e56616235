/*
 * Scores falling notes that enter this trigger, using the jam game controller found by name at
 * Start. An activator adds a point to the jam score and spawns an effect at its own position. Both
 * kinds add to the item counter, hide the note and ask the controller to check whether the game
 * has ended.
 */
using UnityEngine;

public class NoteActivator : MonoBehaviour
{
    private bool active;
    private GameObject jamGameHolder;
    public enum destroyerState {activator,destroyer };
    public destroyerState myDes;

    // Start is called before the first frame update
    void Start()
    {
        // If the controller isn't in the scene, notes are still hidden on contact but nothing is
        // counted.
        if (GameObject.Find("JamGameController") != null)
        {
            jamGameHolder = GameObject.Find("JamGameController");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    void OnTriggerEnter2D(Collider2D others)
    {
        if (others != null && others.tag == "Note")
        {
            if (jamGameHolder != null)
            {
                if (myDes == destroyerState.activator )
                {
                    int jamScore = jamGameHolder.GetComponent<JamGameController>().jamScoreGetter();
                jamScore++;
                jamGameHolder.GetComponent<JamGameController>().jamScoreSetter(jamScore);

                    jamGameHolder.GetComponent<JamGameController>().effectsPopper(gameObject.transform);
                }

                


                int itemCount = jamGameHolder.GetComponent<JamGameController>().itemCounterGetter();
                itemCount++;
                Debug.Log(itemCount);
                jamGameHolder.GetComponent<JamGameController>().itemCounterSetter(itemCount);
                

            }
            others.gameObject.SetActive(false);
            if (jamGameHolder != null)
                jamGameHolder.GetComponent<JamGameController>().endGame();

        }

    }
}
