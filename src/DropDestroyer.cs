using UnityEngine;

public class DropDestroyer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    /// <summary>
    /// Every object that collides is destroyed unless it is tagged "Player".
    /// </summary>
    void OnCollisionEnter2D(Collision2D other)
    {
        if(other.transform.gameObject.tag == "Player")
        {
        
        }else
        {
            Destroy(other.transform.gameObject);
        }
    }
}
