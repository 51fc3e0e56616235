/*
 * Runs a drill menu where each drill button either starts its drill or, while still locked, opens
 * a text-entry panel instead. A click goes to showPassword, which stores the clicked button's name
 * in drillName. For grades 4 to 6 it then looks that name up in PlayerPrefs. A stored "unlocked"
 * value starts a Fungus block chosen by grade and drill, and a missing key shows or hides the
 * password panel. unlockDrills checks the input field's text against the drill named in drillName,
 * so it only works after showPassword has set that field. A correct entry stores "unlocked" under
 * that name, so the next click on the same button launches the drill, while grade 0 bypasses the
 * lock check entirely.
 */
using UnityEngine;
using UnityEngine.UI;
using Fungus;

/// <summary>
/// None of the public fields is assigned in this class, so each must be set on the component before
/// use. Between clicks, state is kept in drillName and isHidden. Unlock progress is kept in
/// PlayerPrefs, which outlives the scene.
/// </summary>
public class DrillControl : MonoBehaviour
{
    /// <summary>
    /// Holds the name of the button most recently passed to showPassword. unlockDrills reads it to
    /// know which drill the typed text belongs to. It stays null until the first click.
    /// </summary>
    private string drillName;
    /// <summary>
    /// Fungus flowchart whose blocks are started by name. Every block name used here
    /// (QuizgameInstruction, MemoryGame, JigsawInstruction, MysteryGame, GID3, ShowPassword,
    /// HidePasswordPanel) must exist in it for the matching action to do anything.
    /// </summary>
    public Flowchart fl;
    /// <summary>
    /// All drill buttons, which are locked and unlocked as a group. Start indexes entries 0 and 12,
    /// so at grade 0 the array needs at least 13 elements.
    /// </summary>
    public Button[] buttons;
    /// <summary>
    /// Input field whose text unlockDrills compares exactly, including case and whitespace, against
    /// the expected entry for drillName.
    /// </summary>
    public InputField tf;
    /// <summary>
    /// Label that unlockDrills writes its two failure messages into.
    /// </summary>
    public Text warning;
    /// <summary>
    /// Tracks whether the password panel is hidden. It starts true, so the first click on a locked
    /// drill shows the panel. Each branch that runs ShowPassword or HidePasswordPanel sets it to
    /// match.
    /// </summary>
    private bool isHidden = true;
    // Start is called before the first frame update
    void Start()
    {
        // Grade 0 gets a restricted menu: every button is disabled, then two are re-enabled. At
        // other grades the buttons keep whatever state the scene gave them.
        if (PlayerStats.grade == 0)
        {
            foreach (var b in buttons)
            {
                b.interactable = false;
            }
            // These two lines must come after the loop, or the loop would disable them again. With
            // fewer than 13 buttons, index 12 throws and Start stops here.
            buttons[0].interactable = true;
            buttons[12].interactable = true;
        }
    }

    /// <summary>
    /// Click handler that receives the clicked button itself. The button's GameObject name, such as
    /// "D7", is the drill key used for PlayerPrefs, the launch tables and unlockDrills. Grades 4, 5
    /// and 6 share the same lock logic but have separate launch tables. Grade 0 has its own branch,
    /// and any other grade does nothing beyond recording the name.
    /// </summary>
    public void showPassword(Button button)
    {
        // This runs before any grade check, so even a click that does nothing else still changes
        // which drill unlockDrills will test.
        drillName = button.name;
        // The three grade branches below are identical except for which block certain drill names
        // start.
        if (PlayerStats.grade == 4)
        {
            // PlayerPrefs keys carry no grade prefix. Unlocking a drill such as D3 at one grade
            // therefore also lets D3 launch at the other two.
            if (PlayerPrefs.HasKey(drillName))
            {
                // If the key holds any other value, the click falls through silently: no launch,
                // no sound and no panel. The panel branch only handles a missing key.
                if(PlayerPrefs.GetString(drillName)=="unlocked")
                {
                    // Stores the chosen drill in a static field before the block starts, so
                    // whatever the block runs can read which drill was picked.
                    DrillStatic.drillName = drillName;
                    // The sound plays before the name is matched. A button name outside D1 to D30
                    // still gets the launch sound and the "Success" log, but starts no block.
                    FindObjectOfType<AudioManager>().Play("Launch");
                    // Grade 4 table: D5 is the memory game, D6 and D7 are jigsaws, D8 is the
                    // mystery game and D20 runs GID3. Every other name from D1 to D30 opens the
                    // quiz instructions.
                    if (drillName == "D1")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D2")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D3")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D4")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D5")
                    {
                        // At this grade the memory game sits at D5, one slot earlier than at
                        // grades 5 and 6.
                        fl.ExecuteBlock("MemoryGame");
                    }
                    else if (drillName == "D6")
                    {
                        // The static level is set before the block runs, so the jigsaw code sees
                        // it on start. D6 uses level 1 and D7 uses level 2, and both share one
                        // block.
                        NewJigsawController.jigsawLevel = 1;
                        fl.ExecuteBlock("JigsawInstruction");
                    }
                    else if (drillName == "D7")
                    {
                        NewJigsawController.jigsawLevel = 2;
                        fl.ExecuteBlock("JigsawInstruction");
                    }
                    else if (drillName == "D8")
                    {
                        // At this grade the mystery game is D8; at grades 5 and 6 it is D9.
                        fl.ExecuteBlock("MysteryGame");
                    }
                    else if (drillName == "D9")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D10")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D11")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D12")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D13")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D14")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D15")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D16")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D17")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D18")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D19")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D20")
                    {
                        // D20 is the only name that starts GID3, and it does so in all three
                        // graded tables.
                        fl.ExecuteBlock("GID3");
                    }
                    else if (drillName == "D21")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D22")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D23")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D24")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D25")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D26")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D27")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D28")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D29")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D30")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    // Logged for any unlocked name, whether or not it matched a table entry.
                    Debug.Log("Success");
                }
            }
            else
            {
                // A missing key means the drill is locked, so the click toggles the password panel
                // instead of launching.
                Debug.Log("Test");
                FindObjectOfType<AudioManager>().Play("butClick");
                // Trace: the first click on a locked D3 finds isHidden true, so it disables every
                // button in the array and shows the panel. isHidden becomes false, so the next
                // call through here restores the buttons and hides the panel.
                if (isHidden == true)
                {
                    // While the panel is up, disabled buttons cannot reach showPassword. This
                    // keeps drillName fixed on the drill the entry is for.
                    foreach (var b in buttons)
                    {
                        b.interactable = false;
                    }
                    fl.ExecuteBlock("ShowPassword");
                    isHidden = false;
                }
                else
                {
                    // Reached on a call while isHidden is false. It undoes the disabling loop
                    // above and closes the panel.
                    foreach (var b in buttons)
                    {
                        b.interactable = true;
                    }
                    fl.ExecuteBlock("HidePasswordPanel");
                    isHidden = true;
                }
            } 
        }
        else if(PlayerStats.grade == 5)
        {
            // Grade 5 repeats grade 4's lock check, launch and panel toggle; only the launch table
            // differs.
            if (PlayerPrefs.HasKey(drillName))
            {
                if (PlayerPrefs.GetString(drillName) == "unlocked")
                {
                    DrillStatic.drillName = drillName;
                    FindObjectOfType<AudioManager>().Play("Launch");
                    // Grade 5 table: D6 is the memory game, D9 is the mystery game and D20 runs
                    // GID3. All other names from D1 to D30 open the quiz instructions. No jigsaw
                    // level is set at this grade.
                    if (drillName == "D1")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D2")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D3")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D4")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D5")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D6")
                    {
                        fl.ExecuteBlock("MemoryGame");
                    }
                    else if (drillName == "D7")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D8")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D9")
                    {
                        // At this grade D9, not D8, starts the mystery game.
                        fl.ExecuteBlock("MysteryGame");
                    }
                    else if (drillName == "D10")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D11")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D12")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D13")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D14")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D15")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D16")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D17")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D18")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D19")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D20")
                    {
                        fl.ExecuteBlock("GID3");
                    }
                    else if (drillName == "D21")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D22")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D23")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D24")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D25")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D26")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D27")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D28")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D29")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D30")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    // As at grade 4, this is logged for any unlocked name.
                    Debug.Log("Success");
                }
            }
            else
            {
                // Same panel toggle as the grade 4 branch, using the same isHidden field.
                Debug.Log("Test");
                FindObjectOfType<AudioManager>().Play("butClick");
                if (isHidden == true)
                {
                    foreach (var b in buttons)
                    {
                        b.interactable = false;
                    }
                    fl.ExecuteBlock("ShowPassword");
                    isHidden = false;
                }
                else
                {
                    foreach (var b in buttons)
                    {
                        b.interactable = true;
                    }
                    fl.ExecuteBlock("HidePasswordPanel");
                    isHidden = true;
                }
            }
        }
        else if (PlayerStats.grade == 6)
        {
            // Grade 6 follows the grade 5 branch exactly, including the same launch table.
            if (PlayerPrefs.HasKey(drillName))
            {
                if (PlayerPrefs.GetString(drillName) == "unlocked")
                {
                    DrillStatic.drillName = drillName;
                    FindObjectOfType<AudioManager>().Play("Launch");
                    // Same mapping as grade 5: D6 is the memory game, D9 the mystery game, D20
                    // runs GID3, and the rest of D1 to D30 open the quiz instructions.
                    if (drillName == "D1")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D2")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D3")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D4")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D5")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D6")
                    {
                        fl.ExecuteBlock("MemoryGame");
                    }
                    else if (drillName == "D7")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D8")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D9")
                    {
                        fl.ExecuteBlock("MysteryGame");
                    }
                    else if (drillName == "D10")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D11")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D12")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D13")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D14")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D15")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D16")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D17")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D18")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D19")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D20")
                    {
                        fl.ExecuteBlock("GID3");
                    }
                    else if (drillName == "D21")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D22")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D23")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D24")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D25")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D26")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D27")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D28")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D29")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    else if (drillName == "D30")
                    {
                        fl.ExecuteBlock("QuizgameInstruction");
                    }
                    Debug.Log("Success");
                }
            }
            else
            {
                Debug.Log("Test");
                FindObjectOfType<AudioManager>().Play("butClick");
                // isHidden is a single field for the whole component, so the toggle state carries
                // across drills. A second locked drill reaching this point while the panel is open
                // hides it rather than showing it.
                if (isHidden == true)
                {
                    foreach (var b in buttons)
                    {
                        b.interactable = false;
                    }
                    fl.ExecuteBlock("ShowPassword");
                    isHidden = false;
                }
                else
                {
                    foreach (var b in buttons)
                    {
                        b.interactable = true;
                    }
                    fl.ExecuteBlock("HidePasswordPanel");
                    isHidden = true;
                }
            }
        }
        else if(PlayerStats.grade == 0)
        {
            // Grade 0 ignores PlayerPrefs entirely: no lock check, no sound and no panel. Only D1
            // starts a block; any other name just updates the static drill name.
            DrillStatic.drillName = drillName;
            if (drillName == "D1")
            {
                fl.ExecuteBlock("QuizgameInstruction");
            }
        }
    }

    /// <summary>
    /// Checks the typed text against the drill clicked last. On a match it re-enables every button,
    /// stores "unlocked" under the drill name, hides the panel and plays "Correct". It does not
    /// launch the drill, so another showPassword call is needed for that. The expected text for
    /// each drill is fixed and does not depend on grade.
    /// </summary>
    public void unlockDrills()
    {
        // Distinguishes two failure cases: with no drill recorded the label reads "Invalid
        // Password", while a wrong entry for a known drill reads "Incorrect Password".
        if (drillName != null && drillName != string.Empty)
        {
            // Each branch needs both this drill name and its exact text. Text that is correct for
            // a different drill falls through to the final else.
            if (drillName == "D1" && tf.text == "ch1d15")
            {
                // Undoes the disabling loop in showPassword's panel branch.
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                // showPassword only treats this exact string as unlocked when it reads the key
                // later.
                PlayerPrefs.SetString(drillName, "unlocked");
                // Writes PlayerPrefs to disk immediately instead of leaving it to a normal quit,
                // so the unlock survives an abrupt exit.
                PlayerPrefs.Save();
                // Closing the panel and setting isHidden to true keeps showPassword's toggle in
                // step. Without the flag, the next locked click would run HidePasswordPanel
                // instead of showing the panel.
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                // Trace: at grade 5, a click on locked D3 opens the panel. A matching entry here
                // stores D3 as "unlocked", and the next click on D3 finds the key and starts the
                // quiz instructions.
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D2" && tf.text == "ch1d24")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D3" && tf.text == "ch1d33")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D4" && tf.text == "ch1d42")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D5" && tf.text == "ch1d51")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D6" && tf.text == "ch2d25")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                // Also sets jigsaw level 1, the same value showPassword sets when launching D6 at
                // grade 4.
                NewJigsawController.jigsawLevel = 1;
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D7" && tf.text == "ch2d24")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                // Level 2, matching what showPassword sets for D7 at grade 4.
                NewJigsawController.jigsawLevel = 2;
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D8" && tf.text == "ch2d23")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D9" && tf.text == "ch311")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D10" && tf.text == "ch322")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D11" && tf.text == "ch333")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D12" && tf.text == "ch344")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D13" && tf.text == "ch411")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D14" && tf.text == "ch422")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D15" && tf.text == "ch433")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D16" && tf.text == "ch444")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D17" && tf.text == "ch455")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D18" && tf.text == "ch466")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D19" && tf.text == "ch511")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D20" && tf.text == "ch522")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D21" && tf.text == "ch533")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D22" && tf.text == "ch544")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D23" && tf.text == "ch555")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D24" && tf.text == "ch566")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D25" && tf.text == "ch4=577")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D26" && tf.text == "ch588")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D27" && tf.text == "ch599")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D28" && tf.text == "ch51010")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D29" && tf.text == "ch51111")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else if (drillName == "D30" && tf.text == "ch51212")
            {
                foreach (var a in buttons)
                {
                    a.interactable = true;
                }
                PlayerPrefs.SetString(drillName, "unlocked");
                PlayerPrefs.Save();
                fl.ExecuteBlock("HidePasswordPanel");
                isHidden = true;
                FindObjectOfType<AudioManager>().Play("Correct");
            }
            else
            {
                // Reached on wrong text for a drill name, or on a name outside D1 to D30. Nothing
                // is stored, and the panel and buttons stay as they were.
                FindObjectOfType<AudioManager>().Play("invalid");
                // The warning label is only written on failure.
                warning.text = "Incorrect Password";
            }
        }
        else
        {
            // Reached when drillName is null or empty, which is the case before any button has
            // gone through showPassword.
            FindObjectOfType<AudioManager>().Play("invalid");
            warning.text = "Invalid Password";
        }
    }
}
