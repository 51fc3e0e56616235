/*
 * Starts a background track chosen by bgNumber when the scene begins and offers two one-shot
 * effects, each by asking the first AudioManager found to play a sound by name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

 public class SetBG : MonoBehaviour
{
    public int bgNumber;
    public enum setGame {
        others,
        musicGame
    };

    public setGame myGame;

    // Start is called before the first frame update
    void Start()
    {
        // Only the others mode plays a track; with musicGame, Start does nothing. Values 1 to 5
        // each map to their own sound name, and any other value, 0 included, falls through to
        // "BGmusic".
        if(myGame == setGame.others)
        {
            if(bgNumber == 1)
            {
                FindObjectOfType<AudioManager>().Play("LHBG");
                return;
            }else if(bgNumber == 2)
            {
                FindObjectOfType<AudioManager>().Play("plat1");
                return;
            }else if(bgNumber == 3)
            {
                FindObjectOfType<AudioManager>().Play("plat2");
                return;
            }else if(bgNumber == 4)
            {
                FindObjectOfType<AudioManager>().Play("schoolBg");
                return;
            }
            else if (bgNumber == 5)
            {
                FindObjectOfType<AudioManager>().Play("RaptorBg");
                return;
            }
            else
            {
                FindObjectOfType<AudioManager>().Play("BGmusic");
                return;
            }
        }
    }
    public void callSound()
    {
        FindObjectOfType<AudioManager>().Play("itemPick");
    }
    public void callDoorLocked()
    {
        FindObjectOfType<AudioManager>().Play("DoorLock");
    }
}
