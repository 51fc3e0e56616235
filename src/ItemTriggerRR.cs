/*
 * Turns one scene object into a pickup, hazard, goal or falling part, chosen by the status field,
 * and routes contact from the Player (and, for parts2, a BreakableFloor) to the matching handler.
 * Item and Baricade react to both solid collisions and trigger overlaps, while Finish, Gas, parts
 * and parts2 react only to trigger overlaps. parts and parts2 report to a ControlHolder object
 * looked up in Start, so Start has to run before the first contact. Consumable kinds destroy their
 * own object right after reporting.
 */
using UnityEngine;

public class ItemTriggerRR : MonoBehaviour
{
    /// <summary>
    /// Selects which branch of the contact handlers runs; Baricade and Finish are never destroyed
    /// here, whereas Item, Gas, parts and parts2 destroy themselves on a matching contact.
    /// </summary>
    public enum Stats
    {
        Baricade,
        Item,
        Finish,
        Gas,
        parts,
        parts2
    }

    /// <summary>
    /// Assigned only when status is parts or parts2; for every other status it stays null and is
    /// never read.
    /// </summary>
    private GameObject controlHolder;
    public Stats status;

    void Start()
    {
        if (status == Stats.parts)
        {
            // Cache the ControlHolder once at start so the trigger handlers don't search the scene
            // on every hit. If no such object exists, controlHolder stays null and a parts or parts2
            // trigger will throw when the player touches it.
            if(GameObject.Find("ControlHolder") != null)
                controlHolder = GameObject.Find("ControlHolder");
        }

        if (status == Stats.parts2)
        {
            if (GameObject.Find("ControlHolder") != null)
                controlHolder = GameObject.Find("ControlHolder");
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Solid-collision path, where only Item and Baricade react; a Baricade hit here also stops the
    /// "machine" sound before resetting the racer, which the trigger path below does not do.
    /// </summary>
    void OnCollisionEnter2D(Collision2D others)
    {
        if (status == Stats.Item)
        {
            if (others.gameObject.tag == "Player")
            {
                // The pickup's own object name is what addCount receives, so renaming the object
                // in the scene changes the value the racer gets.
                others.gameObject.GetComponent<RacingRaider>().addCount(gameObject.name);
                Destroy(gameObject);
            }
        }
        else
        {
            if(status == Stats.Baricade)
            {
                if (others.gameObject.tag == "Player")
                {
                    FindObjectOfType<AudioManager>().Stop("machine");
                    others.gameObject.GetComponent<RacingRaider>().resetPos();
                }
            }
        }
    }

    /// <summary>
    /// Trigger path that checks status as a chain of cases; every branch requires the Player tag
    /// except the parts2 BreakableFloor case.
    /// </summary>
    void OnTriggerEnter2D(Collider2D others)
    {
        if (status == Stats.Item)
        {
            if (others.gameObject.tag == "Player")
            {
                others.gameObject.GetComponent<RacingRaider>().addCount(gameObject.name);
                Destroy(gameObject);
            }
        }
        else
        {
            if (status == Stats.Baricade)
            {
                if (others.gameObject.tag == "Player")
                {
                    others.gameObject.GetComponent<RacingRaider>().resetPos();
                }
            }
            else
            {
                if(status == Stats.Finish)
                {
                    if (others.gameObject.tag == "Player")
                    {
                        Debug.Log("test");
                        others.gameObject.GetComponent<RacingRaider>().finishLine();
                    }
                }
                else
                {
                    if(status == Stats.Gas)
                    {
                        if (others.gameObject.tag == "Player")
                        {
                            others.gameObject.GetComponent<RacingRaider>().addGas();
                            Destroy(gameObject);
                        }
                    }
                    else
                    {
                        if(status == Stats.parts)
                        {
                            if (others.gameObject.tag == "Player")
                            {
                                // The part's world position is read before Destroy, and Destroy
                                // only takes effect later in the frame, so the receiver gets a
                                // valid position.
                                controlHolder.GetComponent<FindHidden>().itemCountAdd(this.transform.position);
                                Destroy(gameObject);
                            }
                        }

                        if (status == Stats.parts2)
                        {
                            if (others.gameObject.tag == "Player")
                            {
                                controlHolder.GetComponent<FallingItemGame>().itemCountAdd(this.transform.position);
                                Destroy(gameObject);
                            }

                            // A parts2 object landing on a BreakableFloor hands its position to
                            // spawnDrop and removes itself, without going through itemCountAdd.
                            if(others.gameObject.tag == "BreakableFloor")
                            {
                                controlHolder.GetComponent<FallingItemGame>().spawnDrop(this.transform.position);
                                Destroy(gameObject);
                            }

                        }
                    }
                }
            }
        }
    }


}
