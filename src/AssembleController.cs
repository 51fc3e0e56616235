/*
 * Keeps the chosen head, body and wheel numbers in static fields that drag targets set, so the
 * choice survives into the next scene. In part one, buildRanger needs all three set before it runs
 * the block that moves on. In part two, Start shows the matching sprites.
 */
using UnityEngine;
using Fungus;


public class AssembleController : MonoBehaviour
{
    public enum GamePart{
        part1,
        part2
    }
    public Flowchart fl;
    /// <summary>
    /// 0 means not chosen; drag targets store 1 to 3.
    /// </summary>
    public static float head,body,wheels;
    public Sprite[] heads;
    public Sprite[] bodies;
    public Sprite[] wheelss;
    public GameObject charHead, charBody, charWheels;
    public GamePart gpart;
    void Start()
    {
        if (gpart == GamePart.part2) {
            setCharacter();
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void buildRanger() {
        if (head != 0 && wheels != 0 && body != 0) {
            FindObjectOfType<AudioManager>().Play("Launch");
            Debug.Log(head);
            Debug.Log(body);
            Debug.Log(wheels);
            fl.ExecuteBlock("moveToPart2");
        }else{
            FindObjectOfType<AudioManager>().Play("invalid");
        }
        
    }
    private void setCharacter() {
        if (head != 0 && wheels != 0 && body != 0) {
            int headVal = (int)head;
            int bodyVal = (int)body;
            int wheelVal = (int)wheels;
            // Part n uses array slot n-1, so head 2 shows heads[1].
            charHead.GetComponent<SpriteRenderer>().sprite = heads[headVal-1];
            charBody.GetComponent<SpriteRenderer>().sprite = bodies[bodyVal-1];
            charWheels.GetComponent<SpriteRenderer>().sprite = wheelss[wheelVal-1];
        }
    }
    private void playDropSound(){
        FindObjectOfType<AudioManager>().Play("dropSound");
    }

}
