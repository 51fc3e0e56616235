using UnityEngine;

public class DropperController : MonoBehaviour
{
    public GameObject[] itemsToDrop;
    public float StartTime;


    // Start is called before the first frame update
    void Start()
    {
        // The first drop comes after 5 seconds, then one drop every 5 seconds.
        InvokeRepeating("DropObject",5.0f,5.0f);
    }

    // Update is called once per frame
    void Update()
    {
        StartTime += Time.deltaTime;
    }

    void DropObject()
    {
        // The integer Range excludes its max, so the index stays in bounds. itemsToDrop must not
        // be empty.
        int random = Random.Range(0 ,itemsToDrop.Length);
        Debug.Log("test");
        Instantiate(itemsToDrop[random],transform.position,itemsToDrop[random].transform.rotation);
    }
}
