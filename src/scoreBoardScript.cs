/*
 * Fills a scoreboard of drill results from PlayerPrefs and sends the back button to a Fungus
 * flowchart block. PlayerStats.grade drives both paths: Start picks one of three filler methods
 * for grades 4, 5 and 6, and back picks the matching block. Each filler reads the same keys,
 * DNscore and DNDT for drill N, writing the score as "score/max" into drillsScore[N-1] and the
 * stored text into drillsDate[N-1]. The fillers differ only in how many drills they read and in
 * the maximum shown for some drills.
 */
using UnityEngine;
using UnityEngine.UI;
using Fungus;

public class scoreBoardScript : MonoBehaviour
{
    /// <summary>
    /// Score labels indexed by drill number minus one. Grade 4 writes up to index 28 and grades 5
    /// and 6 up to index 29, so the array needs at least 29 or 30 elements; a stored score whose
    /// index falls past the end throws IndexOutOfRangeException.
    /// </summary>
    public Text[] drillsScore;
    /// <summary>
    /// Date labels paired index for index with drillsScore; a label gets the DNDT text only when
    /// the matching DNscore key exists.
    /// </summary>
    public Text[] drillsDate;
    /// <summary>
    /// Flowchart that must hold the blocks named G4, G5 and G6 that back runs.
    /// </summary>
    public Flowchart fl;

    /// <summary>
    /// Labels are filled only from here, once when the component starts, so the board shows what
    /// PlayerPrefs held at that moment.
    /// </summary>
    void Start()
    {
        // A grade other than 4, 5 or 6 matches no branch, leaving every label with the text it had
        // in the scene.
        if(PlayerStats.grade == 4)
        {
            g4scores();
        }else if(PlayerStats.grade == 5)
        {
            g5scores();
        }else if(PlayerStats.grade == 6)
        {
            g6scores();
        }
    }

    /// <summary>
    /// Handler for leaving the board: plays "Launch" through the first AudioManager found, then
    /// runs the block for the current grade. FindObjectOfType returns null when no AudioManager
    /// exists, and the call on it would then throw before any block runs.
    /// </summary>
    public void back()
    {
        FindObjectOfType<AudioManager>().Play("Launch");

        // Block names are "G" followed by the grade number; any other grade plays the sound but
        // runs no block.
        if(PlayerStats.grade == 4)
        {
            fl.ExecuteBlock("G4");
        }else if(PlayerStats.grade == 5)
        {
            fl.ExecuteBlock("G5");
        }
        else if(PlayerStats.grade == 6)
        {
            fl.ExecuteBlock("G6");
        }
    }
    
    /// <summary>
    /// Grade 4 reads drills 1 to 29. Maxima are 10 for most drills, 5 for drills 9 to 12 and 23,
    /// and 3 for drill 21. Every block first checks the score key, so a drill with no saved score
    /// leaves both of its labels unchanged.
    /// </summary>
    void g4scores()
    {
        // Only the score key is tested; the date is read in the same block without its own HasKey
        // check, so a score saved without a date still overwrites the date label with GetString's
        // default.
        if (PlayerPrefs.HasKey("D1score"))
        {
            // GetInt reads the stored integer and the fixed maximum is appended as text; a stored
            // 7 becomes "7/10". Nothing caps the value, so a stored 12 would show as "12/10".
            drillsScore[0].text = PlayerPrefs.GetInt("D1score").ToString() + "/10";
            // The saved date text is shown exactly as stored; the board does no parsing or
            // formatting of it.
            drillsDate[0].text = PlayerPrefs.GetString("D1DT");
        }
        if (PlayerPrefs.HasKey("D2score"))
        {
            drillsScore[1].text = PlayerPrefs.GetInt("D2score").ToString() + "/10";
            drillsDate[1].text = PlayerPrefs.GetString("D2DT");
            // Logs true or false for whether drill 2's date key exists; neither label depends on
            // it.
            Debug.Log(PlayerPrefs.HasKey("D2DT"));
        }
        if (PlayerPrefs.HasKey("D3score"))
        {
            drillsScore[2].text = PlayerPrefs.GetInt("D3score").ToString() + "/10";
            drillsDate[2].text = PlayerPrefs.GetString("D3DT");
        }
        if (PlayerPrefs.HasKey("D4score"))
        {
            drillsScore[3].text = PlayerPrefs.GetInt("D4score").ToString() + "/10";
            drillsDate[3].text = PlayerPrefs.GetString("D4DT");
        }
        if (PlayerPrefs.HasKey("D5score"))
        {
            drillsScore[4].text = PlayerPrefs.GetInt("D5score").ToString() + "/10";
            drillsDate[4].text = PlayerPrefs.GetString("D5DT");
        }
        if (PlayerPrefs.HasKey("D6score"))
        {
            drillsScore[5].text = PlayerPrefs.GetInt("D6score").ToString() + "/10";
            drillsDate[5].text = PlayerPrefs.GetString("D6DT");
        }
        if (PlayerPrefs.HasKey("D7score"))
        {
            drillsScore[6].text = PlayerPrefs.GetInt("D7score").ToString() + "/10";
            drillsDate[6].text = PlayerPrefs.GetString("D7DT");
        }
        if (PlayerPrefs.HasKey("D8score"))
        {
            drillsScore[7].text = PlayerPrefs.GetInt("D8score").ToString() + "/10";
            drillsDate[7].text = PlayerPrefs.GetString("D8DT");
        }
        // Drills 9 to 12 are out of 5 for grade 4 only; a stored 3 reads "3/5".
        if (PlayerPrefs.HasKey("D9score"))
        {
            drillsScore[8].text = PlayerPrefs.GetInt("D9score").ToString() + "/5";
            drillsDate[8].text = PlayerPrefs.GetString("D9DT");
        }
        if (PlayerPrefs.HasKey("D10score"))
        {
            drillsScore[9].text = PlayerPrefs.GetInt("D10score").ToString() + "/5";
            drillsDate[9].text = PlayerPrefs.GetString("D10DT");
        }
        if (PlayerPrefs.HasKey("D11score"))
        {
            drillsScore[10].text = PlayerPrefs.GetInt("D11score").ToString() + "/5";
            drillsDate[10].text = PlayerPrefs.GetString("D11DT");
        }
        if (PlayerPrefs.HasKey("D12score"))
        {
            drillsScore[11].text = PlayerPrefs.GetInt("D12score").ToString() + "/5";
            drillsDate[11].text = PlayerPrefs.GetString("D12DT");
        }
        // From drill 13 the maximum goes back to 10, apart from drills 21 and 23 further down.
        if (PlayerPrefs.HasKey("D13score"))
        {
            drillsScore[12].text = PlayerPrefs.GetInt("D13score").ToString() + "/10";
            drillsDate[12].text = PlayerPrefs.GetString("D13DT");
        }
        if (PlayerPrefs.HasKey("D14score"))
        {
            drillsScore[13].text = PlayerPrefs.GetInt("D14score").ToString() + "/10";
            drillsDate[13].text = PlayerPrefs.GetString("D14DT");
        }
        if (PlayerPrefs.HasKey("D15score"))
        {
            drillsScore[14].text = PlayerPrefs.GetInt("D15score").ToString() + "/10";
            drillsDate[14].text = PlayerPrefs.GetString("D15DT");
        }
        if (PlayerPrefs.HasKey("D16score"))
        {
            drillsScore[15].text = PlayerPrefs.GetInt("D16score").ToString() + "/10";
            drillsDate[15].text = PlayerPrefs.GetString("D16DT");
        }
        if (PlayerPrefs.HasKey("D17score"))
        {
            drillsScore[16].text = PlayerPrefs.GetInt("D17score").ToString() + "/10";
            drillsDate[16].text = PlayerPrefs.GetString("D17DT");
        }
        if (PlayerPrefs.HasKey("D18score"))
        {
            drillsScore[17].text = PlayerPrefs.GetInt("D18score").ToString() + "/10";
            drillsDate[17].text = PlayerPrefs.GetString("D18DT");
        }
        if (PlayerPrefs.HasKey("D19score"))
        {
            drillsScore[18].text = PlayerPrefs.GetInt("D19score").ToString() + "/10";
            drillsDate[18].text = PlayerPrefs.GetString("D19DT");
        }
        if (PlayerPrefs.HasKey("D20score"))
        {
            drillsScore[19].text = PlayerPrefs.GetInt("D20score").ToString() + "/10";
            drillsDate[19].text = PlayerPrefs.GetString("D20DT");
        }
        // Drill 21 is out of 3 in every grade, so a stored 2 reads "2/3".
        if (PlayerPrefs.HasKey("D21score"))
        {
            drillsScore[20].text = PlayerPrefs.GetInt("D21score").ToString() + "/3";
            drillsDate[20].text = PlayerPrefs.GetString("D21DT");
        }
        if (PlayerPrefs.HasKey("D22score"))
        {
            drillsScore[21].text = PlayerPrefs.GetInt("D22score").ToString() + "/10";
            drillsDate[21].text = PlayerPrefs.GetString("D22DT");
        }
        // Drill 23 is out of 5 in every grade; a stored 4 reads "4/5".
        if(PlayerPrefs.HasKey("D23score"))
        {
            drillsScore[22].text = PlayerPrefs.GetInt("D23score").ToString() + "/5";
            drillsDate[22].text = PlayerPrefs.GetString("D23DT");
        }
        if (PlayerPrefs.HasKey("D24score"))
        {
            drillsScore[23].text = PlayerPrefs.GetInt("D24score").ToString() + "/10";
            drillsDate[23].text = PlayerPrefs.GetString("D24DT");
        }
        if (PlayerPrefs.HasKey("D25score"))
        {
            drillsScore[24].text = PlayerPrefs.GetInt("D25score").ToString() + "/10";
            drillsDate[24].text = PlayerPrefs.GetString("D25DT");
        }
        if (PlayerPrefs.HasKey("D26score"))
        {
            drillsScore[25].text = PlayerPrefs.GetInt("D26score").ToString() + "/10";
            drillsDate[25].text = PlayerPrefs.GetString("D26DT");
        }
        if (PlayerPrefs.HasKey("D27score"))
        {
            drillsScore[26].text = PlayerPrefs.GetInt("D27score").ToString() + "/10";
            drillsDate[26].text = PlayerPrefs.GetString("D27DT");
        }
        if (PlayerPrefs.HasKey("D28score"))
        {
            drillsScore[27].text = PlayerPrefs.GetInt("D28score").ToString() + "/10";
            drillsDate[27].text = PlayerPrefs.GetString("D28DT");
        }
        // Last drill for grade 4. D30score is not read here, so drillsScore[29] and drillsDate[29]
        // keep their scene text even when that key exists.
        if (PlayerPrefs.HasKey("D29score"))
        {
            drillsScore[28].text = PlayerPrefs.GetInt("D29score").ToString() + "/10";
            drillsDate[28].text = PlayerPrefs.GetString("D29DT");
        }
    }
    /// <summary>
    /// Grade 5 reads drills 1 to 30 with the same keys and label indices as grade 4, so one saved
    /// result is shown on every grade's board, only with that grade's maximum. Maxima are 10 for
    /// most drills, 8 for drill 10, 7 for drills 11 and 12, 3 for drill 21 and 5 for drill 23.
    /// </summary>
    void g5scores()
    {
        if (PlayerPrefs.HasKey("D1score"))
        {
            drillsScore[0].text = PlayerPrefs.GetInt("D1score").ToString() + "/10";
            drillsDate[0].text = PlayerPrefs.GetString("D1DT");
        }
        if (PlayerPrefs.HasKey("D2score"))
        {
            drillsScore[1].text = PlayerPrefs.GetInt("D2score").ToString() + "/10";
            drillsDate[1].text = PlayerPrefs.GetString("D2DT");
            // Same diagnostic as in grade 4: logs whether drill 2's date key exists.
            Debug.Log(PlayerPrefs.HasKey("D2DT"));
        }
        if (PlayerPrefs.HasKey("D3score"))
        {
            drillsScore[2].text = PlayerPrefs.GetInt("D3score").ToString() + "/10";
            drillsDate[2].text = PlayerPrefs.GetString("D3DT");
        }
        if (PlayerPrefs.HasKey("D4score"))
        {
            drillsScore[3].text = PlayerPrefs.GetInt("D4score").ToString() + "/10";
            drillsDate[3].text = PlayerPrefs.GetString("D4DT");
        }
        if (PlayerPrefs.HasKey("D5score"))
        {
            drillsScore[4].text = PlayerPrefs.GetInt("D5score").ToString() + "/10";
            drillsDate[4].text = PlayerPrefs.GetString("D5DT");
        }
        if (PlayerPrefs.HasKey("D6score"))
        {
            drillsScore[5].text = PlayerPrefs.GetInt("D6score").ToString() + "/10";
            drillsDate[5].text = PlayerPrefs.GetString("D6DT");
        }
        if (PlayerPrefs.HasKey("D7score"))
        {
            drillsScore[6].text = PlayerPrefs.GetInt("D7score").ToString() + "/10";
            drillsDate[6].text = PlayerPrefs.GetString("D7DT");
        }
        if (PlayerPrefs.HasKey("D8score"))
        {
            drillsScore[7].text = PlayerPrefs.GetInt("D8score").ToString() + "/10";
            drillsDate[7].text = PlayerPrefs.GetString("D8DT");
        }
        // Drill 9 is out of 10 here, where grade 4 shows it out of 5; the same stored 4 reads
        // "4/10" on this board and "4/5" on grade 4's.
        if (PlayerPrefs.HasKey("D9score"))
        {
            drillsScore[8].text = PlayerPrefs.GetInt("D9score").ToString() + "/10";
            drillsDate[8].text = PlayerPrefs.GetString("D9DT");
        }
        // Drill 10 is out of 8 for grade 5 only; a stored 6 reads "6/8".
        if (PlayerPrefs.HasKey("D10score"))
        {
            drillsScore[9].text = PlayerPrefs.GetInt("D10score").ToString() + "/8";
            drillsDate[9].text = PlayerPrefs.GetString("D10DT");
        }
        // Drills 11 and 12 are out of 7 for grade 5; a stored 5 reads "5/7".
        if (PlayerPrefs.HasKey("D11score"))
        {
            drillsScore[10].text = PlayerPrefs.GetInt("D11score").ToString() + "/7";
            drillsDate[10].text = PlayerPrefs.GetString("D11DT");
        }
        if (PlayerPrefs.HasKey("D12score"))
        {
            drillsScore[11].text = PlayerPrefs.GetInt("D12score").ToString() + "/7";
            drillsDate[11].text = PlayerPrefs.GetString("D12DT");
        }
        if (PlayerPrefs.HasKey("D13score"))
        {
            drillsScore[12].text = PlayerPrefs.GetInt("D13score").ToString() + "/10";
            drillsDate[12].text = PlayerPrefs.GetString("D13DT");
        }
        if (PlayerPrefs.HasKey("D14score"))
        {
            drillsScore[13].text = PlayerPrefs.GetInt("D14score").ToString() + "/10";
            drillsDate[13].text = PlayerPrefs.GetString("D14DT");
        }
        if (PlayerPrefs.HasKey("D15score"))
        {
            drillsScore[14].text = PlayerPrefs.GetInt("D15score").ToString() + "/10";
            drillsDate[14].text = PlayerPrefs.GetString("D15DT");
        }
        if (PlayerPrefs.HasKey("D16score"))
        {
            drillsScore[15].text = PlayerPrefs.GetInt("D16score").ToString() + "/10";
            drillsDate[15].text = PlayerPrefs.GetString("D16DT");
        }
        if (PlayerPrefs.HasKey("D17score"))
        {
            drillsScore[16].text = PlayerPrefs.GetInt("D17score").ToString() + "/10";
            drillsDate[16].text = PlayerPrefs.GetString("D17DT");
        }
        if (PlayerPrefs.HasKey("D18score"))
        {
            drillsScore[17].text = PlayerPrefs.GetInt("D18score").ToString() + "/10";
            drillsDate[17].text = PlayerPrefs.GetString("D18DT");
        }
        if (PlayerPrefs.HasKey("D19score"))
        {
            drillsScore[18].text = PlayerPrefs.GetInt("D19score").ToString() + "/10";
            drillsDate[18].text = PlayerPrefs.GetString("D19DT");
        }
        if (PlayerPrefs.HasKey("D20score"))
        {
            drillsScore[19].text = PlayerPrefs.GetInt("D20score").ToString() + "/10";
            drillsDate[19].text = PlayerPrefs.GetString("D20DT");
        }
        // Drill 21 keeps the maximum of 3 used by the other grades.
        if (PlayerPrefs.HasKey("D21score"))
        {
            drillsScore[20].text = PlayerPrefs.GetInt("D21score").ToString() + "/3";
            drillsDate[20].text = PlayerPrefs.GetString("D21DT");
        }
        if (PlayerPrefs.HasKey("D22score"))
        {
            drillsScore[21].text = PlayerPrefs.GetInt("D22score").ToString() + "/10";
            drillsDate[21].text = PlayerPrefs.GetString("D22DT");
        }
        if(PlayerPrefs.HasKey("D23score"))
        {
            drillsScore[22].text = PlayerPrefs.GetInt("D23score").ToString() + "/5";
            drillsDate[22].text = PlayerPrefs.GetString("D23DT");
        }
        if (PlayerPrefs.HasKey("D24score"))
        {
            drillsScore[23].text = PlayerPrefs.GetInt("D24score").ToString() + "/10";
            drillsDate[23].text = PlayerPrefs.GetString("D24DT");
        }
        if (PlayerPrefs.HasKey("D25score"))
        {
            drillsScore[24].text = PlayerPrefs.GetInt("D25score").ToString() + "/10";
            drillsDate[24].text = PlayerPrefs.GetString("D25DT");
        }
        if (PlayerPrefs.HasKey("D26score"))
        {
            drillsScore[25].text = PlayerPrefs.GetInt("D26score").ToString() + "/10";
            drillsDate[25].text = PlayerPrefs.GetString("D26DT");
        }
        if (PlayerPrefs.HasKey("D27score"))
        {
            drillsScore[26].text = PlayerPrefs.GetInt("D27score").ToString() + "/10";
            drillsDate[26].text = PlayerPrefs.GetString("D27DT");
        }
        if (PlayerPrefs.HasKey("D28score"))
        {
            drillsScore[27].text = PlayerPrefs.GetInt("D28score").ToString() + "/10";
            drillsDate[27].text = PlayerPrefs.GetString("D28DT");
        }
        if (PlayerPrefs.HasKey("D29score"))
        {
            drillsScore[28].text = PlayerPrefs.GetInt("D29score").ToString() + "/10";
            drillsDate[28].text = PlayerPrefs.GetString("D29DT");
        }
        // Drill 30 is read only by grades 5 and 6, which is why their label arrays need index 29.
        if (PlayerPrefs.HasKey("D30score"))
        {
            drillsScore[29].text = PlayerPrefs.GetInt("D30score").ToString() + "/10";
            drillsDate[29].text = PlayerPrefs.GetString("D30DT");
        }

    }
    /// <summary>
    /// Grade 6 reads drills 1 to 30 like grade 5 and with the same keys. Its maxima differ only at
    /// drill 10, which is out of 10, and drills 11 and 12, which are out of 9; drills 21 and 23
    /// stay out of 3 and 5.
    /// </summary>
    void g6scores()
    {
        if (PlayerPrefs.HasKey("D1score"))
        {
            drillsScore[0].text = PlayerPrefs.GetInt("D1score").ToString() + "/10";
            drillsDate[0].text = PlayerPrefs.GetString("D1DT");
        }
        if (PlayerPrefs.HasKey("D2score"))
        {
            drillsScore[1].text = PlayerPrefs.GetInt("D2score").ToString() + "/10";
            drillsDate[1].text = PlayerPrefs.GetString("D2DT");
            // Same drill 2 diagnostic log as in the other grades.
            Debug.Log(PlayerPrefs.HasKey("D2DT"));
        }
        if (PlayerPrefs.HasKey("D3score"))
        {
            drillsScore[2].text = PlayerPrefs.GetInt("D3score").ToString() + "/10";
            drillsDate[2].text = PlayerPrefs.GetString("D3DT");
        }
        if (PlayerPrefs.HasKey("D4score"))
        {
            drillsScore[3].text = PlayerPrefs.GetInt("D4score").ToString() + "/10";
            drillsDate[3].text = PlayerPrefs.GetString("D4DT");
        }
        if (PlayerPrefs.HasKey("D5score"))
        {
            drillsScore[4].text = PlayerPrefs.GetInt("D5score").ToString() + "/10";
            drillsDate[4].text = PlayerPrefs.GetString("D5DT");
        }
        if (PlayerPrefs.HasKey("D6score"))
        {
            drillsScore[5].text = PlayerPrefs.GetInt("D6score").ToString() + "/10";
            drillsDate[5].text = PlayerPrefs.GetString("D6DT");
        }
        if (PlayerPrefs.HasKey("D7score"))
        {
            drillsScore[6].text = PlayerPrefs.GetInt("D7score").ToString() + "/10";
            drillsDate[6].text = PlayerPrefs.GetString("D7DT");
        }
        if (PlayerPrefs.HasKey("D8score"))
        {
            drillsScore[7].text = PlayerPrefs.GetInt("D8score").ToString() + "/10";
            drillsDate[7].text = PlayerPrefs.GetString("D8DT");
        }
        if (PlayerPrefs.HasKey("D9score"))
        {
            drillsScore[8].text = PlayerPrefs.GetInt("D9score").ToString() + "/10";
            drillsDate[8].text = PlayerPrefs.GetString("D9DT");
        }
        if (PlayerPrefs.HasKey("D10score"))
        {
            drillsScore[9].text = PlayerPrefs.GetInt("D10score").ToString() + "/10";
            drillsDate[9].text = PlayerPrefs.GetString("D10DT");
        }
        // Drills 11 and 12 are out of 9 for grade 6 only; a stored 8 reads "8/9".
        if (PlayerPrefs.HasKey("D11score"))
        {
            drillsScore[10].text = PlayerPrefs.GetInt("D11score").ToString() + "/9";
            drillsDate[10].text = PlayerPrefs.GetString("D11DT");
        }
        if (PlayerPrefs.HasKey("D12score"))
        {
            drillsScore[11].text = PlayerPrefs.GetInt("D12score").ToString() + "/9";
            drillsDate[11].text = PlayerPrefs.GetString("D12DT");
        }
        if (PlayerPrefs.HasKey("D13score"))
        {
            drillsScore[12].text = PlayerPrefs.GetInt("D13score").ToString() + "/10";
            drillsDate[12].text = PlayerPrefs.GetString("D13DT");
        }
        if (PlayerPrefs.HasKey("D14score"))
        {
            drillsScore[13].text = PlayerPrefs.GetInt("D14score").ToString() + "/10";
            drillsDate[13].text = PlayerPrefs.GetString("D14DT");
        }
        if (PlayerPrefs.HasKey("D15score"))
        {
            drillsScore[14].text = PlayerPrefs.GetInt("D15score").ToString() + "/10";
            drillsDate[14].text = PlayerPrefs.GetString("D15DT");
        }
        if (PlayerPrefs.HasKey("D16score"))
        {
            drillsScore[15].text = PlayerPrefs.GetInt("D16score").ToString() + "/10";
            drillsDate[15].text = PlayerPrefs.GetString("D16DT");
        }
        if (PlayerPrefs.HasKey("D17score"))
        {
            drillsScore[16].text = PlayerPrefs.GetInt("D17score").ToString() + "/10";
            drillsDate[16].text = PlayerPrefs.GetString("D17DT");
        }
        if (PlayerPrefs.HasKey("D18score"))
        {
            drillsScore[17].text = PlayerPrefs.GetInt("D18score").ToString() + "/10";
            drillsDate[17].text = PlayerPrefs.GetString("D18DT");
        }
        if (PlayerPrefs.HasKey("D19score"))
        {
            drillsScore[18].text = PlayerPrefs.GetInt("D19score").ToString() + "/10";
            drillsDate[18].text = PlayerPrefs.GetString("D19DT");
        }
        if (PlayerPrefs.HasKey("D20score"))
        {
            drillsScore[19].text = PlayerPrefs.GetInt("D20score").ToString() + "/10";
            drillsDate[19].text = PlayerPrefs.GetString("D20DT");
        }
        // Drill 21 stays out of 3 on this board as well.
        if (PlayerPrefs.HasKey("D21score"))
        {
            drillsScore[20].text = PlayerPrefs.GetInt("D21score").ToString() + "/3";
            drillsDate[20].text = PlayerPrefs.GetString("D21DT");
        }
        if (PlayerPrefs.HasKey("D22score"))
        {
            drillsScore[21].text = PlayerPrefs.GetInt("D22score").ToString() + "/10";
            drillsDate[21].text = PlayerPrefs.GetString("D22DT");
        }
        if(PlayerPrefs.HasKey("D23score"))
        {
            drillsScore[22].text = PlayerPrefs.GetInt("D23score").ToString() + "/5";
            drillsDate[22].text = PlayerPrefs.GetString("D23DT");
        }
        if (PlayerPrefs.HasKey("D24score"))
        {
            drillsScore[23].text = PlayerPrefs.GetInt("D24score").ToString() + "/10";
            drillsDate[23].text = PlayerPrefs.GetString("D24DT");
        }
        if (PlayerPrefs.HasKey("D25score"))
        {
            drillsScore[24].text = PlayerPrefs.GetInt("D25score").ToString() + "/10";
            drillsDate[24].text = PlayerPrefs.GetString("D25DT");
        }
        if (PlayerPrefs.HasKey("D26score"))
        {
            drillsScore[25].text = PlayerPrefs.GetInt("D26score").ToString() + "/10";
            drillsDate[25].text = PlayerPrefs.GetString("D26DT");
        }
        if (PlayerPrefs.HasKey("D27score"))
        {
            drillsScore[26].text = PlayerPrefs.GetInt("D27score").ToString() + "/10";
            drillsDate[26].text = PlayerPrefs.GetString("D27DT");
        }
        if (PlayerPrefs.HasKey("D28score"))
        {
            drillsScore[27].text = PlayerPrefs.GetInt("D28score").ToString() + "/10";
            drillsDate[27].text = PlayerPrefs.GetString("D28DT");
        }
        if (PlayerPrefs.HasKey("D29score"))
        {
            drillsScore[28].text = PlayerPrefs.GetInt("D29score").ToString() + "/10";
            drillsDate[28].text = PlayerPrefs.GetString("D29DT");
        }
        // Final drill this class reads for any grade; no key past D30score is ever looked up.
        if (PlayerPrefs.HasKey("D30score"))
        {
            drillsScore[29].text = PlayerPrefs.GetInt("D30score").ToString() + "/10";
            drillsDate[29].text = PlayerPrefs.GetString("D30DT");
        }

    }
}
