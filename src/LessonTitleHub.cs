using UnityEngine;
using UnityEngine.UI;

public class LessonTitleHub : MonoBehaviour
{
    public Image img;
    public Sprite[] imgSprites;
    // Start is called before the first frame update
    void Start()
    {
        // Only lessons 1 and 4 get a title image. Other lessons keep the Image's current sprite.
        if (PlayerStats.LessonNumber == 1) {
            img.sprite = imgSprites[0];
        }else if (PlayerStats.LessonNumber == 4) {
            img.sprite = imgSprites[1];
        }
    }
}
