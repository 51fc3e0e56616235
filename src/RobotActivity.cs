/*
 * Shows one picture at a time in a shared UI Image, picked by the name of the button that was
 * clicked, and drives a slide-in/slide-out panel and back navigation through Fungus flowchart
 * blocks. switchActivity maps a button named "n" to sprites[n-1], resizes the image to that
 * sprite, then calls hideActpanel, which alternates between two flowchart blocks based on how many
 * times it has run. zoom rescales the image relative to the scale recorded in Start, so Start has
 * to run before any zoom button is used. back plays a sound and runs a block chosen by
 * PlayerStats.grade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Fungus;

public class RobotActivity : MonoBehaviour
{
    /// <summary>
    /// Sprite i is shown for the button named i+1, so the list needs at least as many entries as
    /// the highest button name in use; for example, button "112" reads sprites[111] and needs 112
    /// entries, otherwise indexing throws ArgumentOutOfRangeException.
    /// </summary>
    public List<Sprite> sprites;
    /// <summary>
    /// Target Image for every sprite swap; its rectTransform's localScale at Start becomes the base
    /// for all zoom levels.
    /// </summary>
    public Image imageHolder;

    public Canvas cvas;

    /// <summary>
    /// Flowchart whose blocks "movePanel", "movePanelIn", "back4", "back5" and "back6" are started
    /// by name, so those names must match the blocks defined in it.
    /// </summary>
    public Flowchart fl;
    /// <summary>
    /// Counts hideActpanel calls; its parity decides which panel block runs. It starts at 0, so the
    /// first call runs "movePanel".
    /// </summary>
    int counter;
    /// <summary>
    /// Base scale read once in Start and never written by zoom, so zoom levels are absolute
    /// multiples of the original scale rather than compounding on each click.
    /// </summary>
    float currentScalex;
    float currentScaley;
    // Start is called before the first frame update
    void Start()
    {
        // Captured before any click can happen; with a starting localScale of (1, 1), "zoom2"
        // later sets (2, 2, 1) and "zoom1" returns to (1, 1, 1).
        currentScalex = imageHolder.rectTransform.localScale.x;
        currentScaley = imageHolder.rectTransform.localScale.y;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Compares button.name against "1" through "112" in order, with exact, case-sensitive
    /// matching, so a name like " 1" or "01" matches nothing. An unmatched name leaves the current
    /// sprite in place, but the method still resizes the image and toggles the panel below.
    /// </summary>
    public void switchActivity(Button button)
    {
       
        // Looks up the AudioManager in the scene on every click; if none exists, FindObjectOfType
        // returns null and the Play call throws before the sprite changes.
        FindObjectOfType<AudioManager>().Play("butClick");
        // Every branch follows one rule: the name "n" selects sprites[n-1], for example "1" gives
        // sprites[0] and "57" gives sprites[56].
        if (button.name == "1")
        {
            imageHolder.sprite = sprites[0];
        }
        else if (button.name == "2")
        {
            imageHolder.sprite = sprites[1];
        }
        else if (button.name == "3")
        {
            imageHolder.sprite = sprites[2];
        }
        else if (button.name == "4")
        {
            imageHolder.sprite = sprites[3];
        }
        else if (button.name == "5")
        {
            imageHolder.sprite = sprites[4];
        }
        else if (button.name == "6")
        {
            imageHolder.sprite = sprites[5];
        }
        else if (button.name == "7")
        {
            imageHolder.sprite = sprites[6];
        }
        else if (button.name == "8")
        {
            imageHolder.sprite = sprites[7];
        }
        else if (button.name == "9")
        {
            imageHolder.sprite = sprites[8];
        }
        else if (button.name == "10")
        {
            imageHolder.sprite = sprites[9];
        }
        else if (button.name == "11")
        {
            imageHolder.sprite = sprites[10];
        }
        else if (button.name == "12")
        {
            imageHolder.sprite = sprites[11];
        }
        else if (button.name == "13")
        {
            imageHolder.sprite = sprites[12];
        }
        else if (button.name == "14")
        {
            imageHolder.sprite = sprites[13];
        }
        else if (button.name == "15")
        {
            imageHolder.sprite = sprites[14];
        }
        else if (button.name == "16")
        {
            imageHolder.sprite = sprites[15];
        }
        else if (button.name == "17")
        {
            imageHolder.sprite = sprites[16];
        }
        else if (button.name == "18")
        {
            imageHolder.sprite = sprites[17];
        }
        else if (button.name == "19")
        {
            imageHolder.sprite = sprites[18];
        }
        else if (button.name == "20")
        {
            imageHolder.sprite = sprites[19];
        }
        else if (button.name == "21")
        {
            imageHolder.sprite = sprites[20];
        }
        else if (button.name == "22")
        {
            imageHolder.sprite = sprites[21];
        }
        else if (button.name == "23")
        {
            imageHolder.sprite = sprites[22];
        }
        else if (button.name == "24")
        {
            imageHolder.sprite = sprites[23];
        }
        else if (button.name == "25")
        {
            imageHolder.sprite = sprites[24];
        }
        else if (button.name == "26")
        {
            imageHolder.sprite = sprites[25];
        }
        else if (button.name == "27")
        {
            imageHolder.sprite = sprites[26];
        }
        else if (button.name == "28")
        {
            imageHolder.sprite = sprites[27];
        }
        else if (button.name == "29")
        {
            imageHolder.sprite = sprites[28];
        }
        else if (button.name == "30")
        {
            imageHolder.sprite = sprites[29];
        }
        else if (button.name == "31")
        {
            imageHolder.sprite = sprites[30];
        }
        else if (button.name == "32")
        {
            imageHolder.sprite = sprites[31];
        }
        else if (button.name == "33")
        {
            imageHolder.sprite = sprites[32];
        }
        else if (button.name == "34")
        {
            imageHolder.sprite = sprites[33];
        }
        else if (button.name == "35")
        {
            imageHolder.sprite = sprites[34];
        }
        else if (button.name == "36")
        {
            imageHolder.sprite = sprites[35];
        }
        else if (button.name == "37")
        {
            imageHolder.sprite = sprites[36];
        }
        else if (button.name == "38")
        {
            imageHolder.sprite = sprites[37];
        }
        else if (button.name == "39")
        {
            imageHolder.sprite = sprites[38];
        }
        else if (button.name == "40")
        {
            imageHolder.sprite = sprites[39];
        }
        else if (button.name == "41")
        {
            imageHolder.sprite = sprites[40];
        }
        else if (button.name == "42")
        {
            imageHolder.sprite = sprites[41];
        }
        else if (button.name == "43")
        {
            imageHolder.sprite = sprites[42];
        }
        else if (button.name == "44")
        {
            imageHolder.sprite = sprites[43];
        }
        else if (button.name == "45")
        {
            imageHolder.sprite = sprites[44];
        }
        else if (button.name == "46")
        {
            imageHolder.sprite = sprites[45];
        }
        else if (button.name == "47")
        {
            imageHolder.sprite = sprites[46];
        }
        else if (button.name == "48")
        {
            imageHolder.sprite = sprites[47];
        }
        else if (button.name == "49")
        {
            imageHolder.sprite = sprites[48];
        }
        else if (button.name == "50")
        {
            imageHolder.sprite = sprites[49];
        }
        else if (button.name == "51")
        {
            imageHolder.sprite = sprites[50];
        }
        else if (button.name == "52")
        {
            imageHolder.sprite = sprites[51];
        }
        else if (button.name == "53")
        {
            imageHolder.sprite = sprites[52];
        }
        else if (button.name == "54")
        {
            imageHolder.sprite = sprites[53];
        }
        else if (button.name == "55")
        {
            imageHolder.sprite = sprites[54];
        }
        else if (button.name == "56")
        {
            imageHolder.sprite = sprites[55];
        }
        else if (button.name == "57")
        {
            imageHolder.sprite = sprites[56];
        }
        else if (button.name == "58")
        {
            imageHolder.sprite = sprites[57];
        }
        else if (button.name == "59")
        {
            imageHolder.sprite = sprites[58];
        }
        else if (button.name == "60")
        {
            imageHolder.sprite = sprites[59];
        }
        else if (button.name == "61")
        {
            imageHolder.sprite = sprites[60];
        }
        else if (button.name == "62")
        {
            imageHolder.sprite = sprites[61];
        }
        else if (button.name == "63")
        {
            imageHolder.sprite = sprites[62];
        }
        else if (button.name == "64")
        {
            imageHolder.sprite = sprites[63];
        }
        else if (button.name == "65")
        {
            imageHolder.sprite = sprites[64];
        }
        else if (button.name == "66")
        {
            imageHolder.sprite = sprites[65];
        }
        else if (button.name == "67")
        {
            imageHolder.sprite = sprites[66];
        }
        else if (button.name == "68")
        {
            imageHolder.sprite = sprites[67];
        }
        else if (button.name == "69")
        {
            imageHolder.sprite = sprites[68];
        }
        else if (button.name == "70")
        {
            imageHolder.sprite = sprites[69];
        }
        else if (button.name == "71")
        {
            imageHolder.sprite = sprites[70];
        }
        else if (button.name == "72")
        {
            imageHolder.sprite = sprites[71];
        }
        else if (button.name == "73")
        {
            imageHolder.sprite = sprites[72];
        }
        else if (button.name == "74")
        {
            imageHolder.sprite = sprites[73];
        }
        else if (button.name == "75")
        {
            imageHolder.sprite = sprites[74];
        }
        else if (button.name == "76")
        {
            imageHolder.sprite = sprites[75];
        }
        else if (button.name == "77")
        {
            imageHolder.sprite = sprites[76];
        }
        else if (button.name == "78")
        {
            imageHolder.sprite = sprites[77];
        }
        else if (button.name == "79")
        {
            imageHolder.sprite = sprites[78];
        }
        else if (button.name == "80")
        {
            imageHolder.sprite = sprites[79];
        }
        else if (button.name == "81")
        {
            imageHolder.sprite = sprites[80];
        }
        else if (button.name == "82")
        {
            imageHolder.sprite = sprites[81];
        }
        else if (button.name == "83")
        {
            imageHolder.sprite = sprites[82];
        }
        else if (button.name == "84")
        {
            imageHolder.sprite = sprites[83];
        }
        else if (button.name == "85")
        {
            imageHolder.sprite = sprites[84];
        }
        else if (button.name == "86")
        {
            imageHolder.sprite = sprites[85];
        }
        else if (button.name == "87")
        {
            imageHolder.sprite = sprites[86];
        }
        else if (button.name == "88")
        {
            imageHolder.sprite = sprites[87];
        }
        else if (button.name == "89")
        {
            imageHolder.sprite = sprites[88];
        }
        else if (button.name == "90")
        {
            imageHolder.sprite = sprites[89];
        }
        else if (button.name == "91")
        {
            imageHolder.sprite = sprites[90];
        }
        else if (button.name == "92")
        {
            imageHolder.sprite = sprites[91];
        }
        else if (button.name == "93")
        {
            imageHolder.sprite = sprites[92];
        }
        else if (button.name == "94")
        {
            imageHolder.sprite = sprites[93];
        }
        else if (button.name == "95")
        {
            imageHolder.sprite = sprites[94];
        }
        else if (button.name == "96")
        {
            imageHolder.sprite = sprites[95];
        }
        else if (button.name == "97")
        {
            imageHolder.sprite = sprites[96];
        }
        else if (button.name == "98")
        {
            imageHolder.sprite = sprites[97];
        }
        else if (button.name == "99")
        {
            imageHolder.sprite = sprites[98];
        }
        else if (button.name == "100")
        {
            imageHolder.sprite = sprites[99];
        }
        else if (button.name == "101")
        {
            imageHolder.sprite = sprites[100];
        }
        else if (button.name == "102")
        {
            imageHolder.sprite = sprites[101];
        }
        else if (button.name == "103")
        {
            imageHolder.sprite = sprites[102];
        }
        else if (button.name == "104")
        {
            imageHolder.sprite = sprites[103];
        }
        else if (button.name == "105")
        {
            imageHolder.sprite = sprites[104];
        }
        else if (button.name == "106")
        {
            imageHolder.sprite = sprites[105];
        }
        else if (button.name == "107")
        {
            imageHolder.sprite = sprites[106];
        }
        else if (button.name == "108")
        {
            imageHolder.sprite = sprites[107];
        }
        else if (button.name == "109")
        {
            imageHolder.sprite = sprites[108];
        }
        else if (button.name == "110")
        {
            imageHolder.sprite = sprites[109];
        }
        else if (button.name == "111")
        {
            imageHolder.sprite = sprites[110];
        }
        else if (button.name == "112")
        {
            imageHolder.sprite = sprites[111];
        }



        
        
        
        // Resizes the Image's rect to the new sprite's native size, so sprites of different
        // dimensions are not stretched to the previous one's size; localScale is untouched, so the
        // current zoom level carries over to the new picture.
        imageHolder.SetNativeSize();
        // Toggling the panel after a selection advances counter, and hideActpanel plays "butClick"
        // again, so one selection plays the click sound twice.
        hideActpanel();
    }

    /// <summary>
    /// Runs "movePanel" on even counts and "movePanelIn" on odd counts, and can be wired to a
    /// button directly as well as called from switchActivity; both paths share the same counter, so
    /// every call from either path flips which block runs next.
    /// </summary>
    public void hideActpanel()
    {
        FindObjectOfType<AudioManager>().Play("butClick");
       

        // Trace: counter 0 runs "movePanel", 1 runs "movePanelIn", 2 runs "movePanel" again, and
        // so on. Nothing here checks whether the panel block is already running or where the panel
        // currently is; the choice rests only on the count.
        if (counter % 2 == 1)
        {
            
            fl.ExecuteBlock("movePanelIn");
           
        }
        else {
            fl.ExecuteBlock("movePanel");

        }

        // Incremented after the block is started, whatever the outcome of ExecuteBlock, so the
        // next call always picks the other block.
        counter++;

    }



    /// <summary>
    /// Sets an absolute scale of 1x, 2x or 3x the base captured in Start, always with z = 1. For
    /// example, a base of (0.5, 0.5) and "zoom3" gives (1.5, 1.5, 1). Button names other than
    /// "zoom1", "zoom2" or "zoom3" only play the click sound.
    /// </summary>
    public void zoom(Button button)
    {
        FindObjectOfType<AudioManager>().Play("butClick");

        if (button.name == "zoom1")
        {
            imageHolder.rectTransform.localScale = new Vector3(currentScalex, currentScaley, 1f);
        }
        else if (button.name == "zoom2")
        {
            imageHolder.rectTransform.localScale = new Vector3(currentScalex * 2, currentScaley * 2, 1f);
        }
        else if (button.name == "zoom3")
        {
            imageHolder.rectTransform.localScale = new Vector3(currentScalex*3, currentScaley*3, 1f);
        }


    }

    /// <summary>
    /// Plays "Launch" instead of the click sound, then starts the back block for grade 4, 5 or 6.
    /// For any other grade value, only the sound plays and no flowchart block runs.
    /// </summary>
    public void back()
    {

       
        FindObjectOfType<AudioManager>().Play("Launch");
        // The checks are independent equality tests on PlayerStats.grade, so their order does not
        // change the result: exactly one block runs when the grade is 4, 5 or 6.
        if (PlayerStats.grade == 5)
        {
            fl.ExecuteBlock("back5");
        }
        else if (PlayerStats.grade == 6)
        {
            fl.ExecuteBlock("back6");
        }
        else if (PlayerStats.grade == 4)
        {
            fl.ExecuteBlock("back4");
        }
    }



}
