/*
 * Forwards this object's 2D trigger and collision events to the RangerRaidController on the scene
 * object named ScriptHolder, which Start looks up once. Hitting an rparts-tagged object spawns the
 * pop prefab, adds to the controller's count and destroys that object. Hitting pit or Barricade
 * reloads the scene, and finish or FinishLine calls the controller's finish methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RangerTriggers : MonoBehaviour
{
    public GameObject pop;
    private GameObject getController;
  

    void Start()
    {
        getController = GameObject.Find("ScriptHolder");
    }
 
    /// <summary>
    /// The checks are separate ifs, so a collider that matches several of them runs each matching
    /// branch.
    /// </summary>
    void OnTriggerEnter2D(Collider2D others)
    {
        if(others.gameObject.tag == "rparts")
        {
            if(getController != null)
            {
                // The spawned effect takes the prefab's own rotation, not this object's.
                Instantiate(pop, transform.position, pop.transform.rotation);
                getController.GetComponent<RangerRaidController>().addCount();
                Destroy(others.gameObject);
            }
            else
            {
                Debug.Log("null");
            }
            
        }
        if (others.gameObject.tag == "finish")
            if (getController != null)
            {
                getController.GetComponent<RangerRaidController>().finsihed();
            } 
        if (others.gameObject.name == "pit")
        {
            getController.GetComponent<RangerRaidController>().reloadScene();
        }
        if(others.gameObject.name == "FinishLine")
        {
            getController.GetComponent<RangerRaidController>().finished();
        }
    }
    void OnCollisionEnter2D(Collision2D others)
    {
        if (others.gameObject.name == "Barricade")
        {
            getController.GetComponent<RangerRaidController>().reloadScene();
        }
        
    }

   
}
