using UnityEngine;

public class StageStaticController : MonoBehaviour
{
    /// <summary>
    /// Static, so the chapter is shared without an instance and carries over between scenes.
    /// </summary>
    public static int currentChapter;
    // Start is called before the first frame update
    void Start()
    {
        
    }

}
