/*
 * Acts on 2D trigger entries by Player-tagged colliders according to myState: hazards send the
 * JetpackCarlo back to its checkpoint, keys add to its item count and destroy themselves, and the
 * exit asks it to finish.
 */
using UnityEngine;


public class JetPackTrigger : MonoBehaviour
{
    public enum State { Hazardous, Key, Life, Exit, LaserAlarm }
    public State myState;


    private void OnTriggerEnter2D(Collider2D others) {
        if(myState == State.Hazardous && others.tag == "Player"){
            others.GetComponent<JetpackCarlo>().resetPos();
            Debug.Log("deads");
        }

        if(myState == State.Key && others.tag == "Player"){
            others.GetComponent<JetpackCarlo>().addBlockCount();
            Destroy(gameObject);
        }

        if(myState == State.Exit && others.tag == "Player"){
            others.GetComponent<JetpackCarlo>().finishLine();
        }

        if(myState == State.LaserAlarm) {
            
        }
    }

}
