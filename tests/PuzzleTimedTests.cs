/*
 * Plays three timed games by setting flowchart variables or clicking buttons and advancing the
 * host clock: a multi-level jigsaw, a two-activity shape sum and a hidden-item hunt. The jigsaw
 * and shape-sum tests check the finish: panel, score text, the three stars from Make.Finish, saved
 * drill score and the closing block. The hunt tests check counts, the timer and saved lesson
 * progress. Static fields such as jigsawLevel, gameTimer, activityCount and scoreForG5 outlive
 * scenes, so each test sets them before building.
 */
using System.Collections.Generic;
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PuzzleJigsawTests : EngineTest
{
    NewJigsawController J;
    Flowchart fl;

    void Scene(int level, float timeSoFar)
    {
        NewJigsawController.jigsawLevel = level;
        Host.Build(() =>
        {
            Make.Audio("finalSound", "Launch", "invalid");
            J = Make.Add<NewJigsawController>();
            (J.star1, J.star2, J.star3, J.starEffects, J.finishedPanel, J.gameScore) = Make.Finish();
            J.timerText = Make.Text("timer");
            J.jigsawFL = fl = Make.Flowchart("PerfectScore", "2star", "1star", "Done");
            J.inputField = Make.Obj("inputField", null, false);
            J.inputAnswer = Make.Text("answer");
        });
        NewJigsawController.gameTimer = timeSoFar;
        Host.Step();
    }

    /// <summary>
    /// The controller reads the piece count from the pieceCount variable, and one step lets it
    /// react.
    /// </summary>
    void Place(int pieces)
    {
        fl.SetIntegerVariable("pieceCount", pieces);
        Host.Step();
    }

    [Theory]
    [InlineData("D6", 0, "00:00", new[] { true, true, true }, 10, "PerfectScore")]
    [InlineData("D7", 70, "01:10", new[] { false, true, true }, 7, "2star")]
    [InlineData("D6", 150, "02:30", new[] { false, true, false }, 5, "1star")]
    [InlineData("D7", 200, "03:20", new[] { false, false, false }, 3, null)]
    public void LevelOneFinishesAtTwentyFourPiecesScoredByTime(string drill, float time, string shown, bool[] stars, int score, string block)
    {
        // Level one finishes at 24 pieces, and its time starts fresh: the 500 seconds passed in
        // are not counted, so 70 seconds shows 01:10. Score falls with time: 0 seconds gives 10,
        // 70 gives 7, 150 gives 5 and 200 gives 3, with the stars and block listed in each row. D6
        // and D7 save the score and a date stamp.
        DrillStatic.drillName = drill;
        Scene(1, 500);
        Host.Run(time);
        Place(23);
        Assert.False(J.finishedPanel.activeSelf);
        Place(24);
        Assert.True(J.finishedPanel.activeSelf);
        Assert.Equal(shown, J.gameScore.text);
        Assert.Equal(stars, Make.Lit(J.star1, J.star2, J.star3));
        Assert.Equal(score, PlayerPrefs.GetInt(drill + "score"));
        Assert.StartsWith(System.DateTime.Now.ToString("yyyy/MM/dd"), PlayerPrefs.GetString(drill + "DT"));
        Assert.Equal(block, fl.executedBlocks.LastOrDefault());
        Assert.True(Make.Playing("finalSound"));
        // A second later the timer text still equals the final time, so the clock stops at the
        // finish.
        Host.Run(1);
        Assert.Equal(shown, J.timerText.text);
    }

    [Fact]
    public void OtherDrillsSaveNoScore()
    {
        DrillStatic.drillName = "D5";
        Scene(1, 0);
        Place(24);
        Assert.True(J.finishedPanel.activeSelf);
        Assert.False(PlayerPrefs.HasKey("D5score"));
    }

    [Theory]
    [InlineData(2, "BATTERY", 3)]
    [InlineData(5, "Main Board", 6)]
    [InlineData(3, "blue tooth", 3)]
    public void TwelvePiecesOpenTheAnswerAndTheWordRaisesTheLevel(int level, string word, int next)
    {
        // At levels 2 to 5, twelve pieces open the answer field. BATTERY at level 2 and Main Board
        // at level 5 are right: they go up a level, run Done and play Launch. blue tooth at level
        // 3 stays at 3 and plays invalid, and none of these finishes the game.
        Scene(level, 0);
        Place(11);
        Assert.False(J.inputField.activeSelf);
        Place(12);
        Assert.True(J.inputField.activeSelf);
        J.inputAnswer.text = word;
        J.enterAnswer();
        Assert.Equal(next, NewJigsawController.jigsawLevel);
        Assert.Equal(next > level, fl.executedBlocks.Contains("Done"));
        Assert.True(Make.Playing(next > level ? "Launch" : "invalid"));
        Assert.False(J.finishedPanel.activeSelf);
    }

    [Fact]
    public void LevelSixFinishesOnItsWordWithTheTimeOfAllLevels()
    {
        DrillStatic.drillName = "D7";
        // Level six keeps the 100 seconds already counted. Its word Motor closes the field and
        // finishes at 01:40, scoring 7 with two stars, the same as 70 seconds on level one.
        Scene(6, 100);
        Place(12);
        J.inputAnswer.text = "Motor";
        J.enterAnswer();
        Assert.False(J.inputField.activeSelf);
        Assert.True(J.finishedPanel.activeSelf);
        Assert.Equal("01:40", J.gameScore.text);
        Assert.Equal(7, PlayerPrefs.GetInt("D7score"));
        Assert.Equal("2star", fl.executedBlocks.Last());
    }
}

public class PuzzleSumshapeTests : EngineTest
{
    SumshapeController S;
    Flowchart fl;

    /// <summary>
    /// Registering the scene lets moveTo reload it for the second activity. nodeDone sends
    /// checkNode to the controller.
    /// </summary>
    void Scene(int target = 30)
    {
        Host.AddScene("Sumshape", () =>
        {
            S = Make.Add<SumshapeController>();
            (S.star1, S.star2, S.star3, S.starEffects, S.finishedPanel, S.gameScore) = Make.Finish();
            S.timerText = Make.Text("timer");
            S.targetScore = target;
            S.fl = fl = Make.Flowchart("PerfectScore", "2star", "1star");
            // Kept in a local so the block's action reaches this scene's controller, even after
            // the reload assigns a new one to the field.
            SumshapeController game = S;
            fl.SetBlock("nodeDone", () => game.SendMessage("checkNode"));
            fl.SetBlock("moveTo", () => SceneManager.LoadScene("Sumshape"));
        });
        SceneManager.LoadScene("Sumshape");
        Host.Step();
    }

    /// <summary>The flowchart marks the nodes it has, counts the right answers and calls checkNode.</summary>
    void Nodes(int correct, bool node3 = true)
    {
        fl.SetBooleanVariable("node1", true);
        fl.SetBooleanVariable("node2", true);
        fl.SetBooleanVariable("node3", node3);
        fl.SetIntegerVariable("correctCount", correct);
        fl.ExecuteBlock("nodeDone");
    }

    [Fact]
    public void GradeFiveAddsTheSecondActivityToTheFirst()
    {
        // Both statics reset, so the run starts at the first activity with no carried score.
        SumshapeController.activityCount = SumshapeController.scoreForG5 = 0;
        Scene();
        Host.Step(30);
        // The clock starts at two minutes: it shows 01:59 here, and in the last test it runs out
        // between 119 and 120.1 seconds.
        Assert.Equal("01:59", S.timerText.text);
        // The first activity scores 12 with all nodes set, so moveTo runs and the panel stays
        // closed. After the reload the second scores 10. The 22 of 30 gives two stars and 2star,
        // saves 22 as D9score, and resets activityCount to 0.
        Nodes(12);
        Assert.Equal("moveTo", fl.executedBlocks.Last());
        Assert.False(S.finishedPanel.activeSelf);
        Host.Step();
        Nodes(10);
        Assert.True(S.finishedPanel.activeSelf);
        Assert.Equal("22/30", S.gameScore.text);
        Assert.Equal(new[] { false, true, true }, Make.Lit(S.star1, S.star2, S.star3));
        Assert.Equal("2star", fl.executedBlocks.Last());
        Assert.Equal(22, PlayerPrefs.GetInt("D9score"));
        Assert.Equal(0, SumshapeController.activityCount);
    }

    [Theory]
    [InlineData(20, 10, new[] { true, true, true }, "PerfectScore")]
    [InlineData(5, 10, new[] { false, false, true }, "1star")]
    [InlineData(4, 10, new[] { false, false, false }, null)]
    public void StarsFollowTheTotal(int first, int second, bool[] stars, string block)
    {
        // activityCount 1 starts at the second activity, with scoreForG5 as the first score.
        // Totals of 30 give three stars, 15 one star and 14 none.
        SumshapeController.activityCount = 1;
        SumshapeController.scoreForG5 = first;
        Scene();
        Nodes(second);
        Assert.Equal(stars, Make.Lit(S.star1, S.star2, S.star3));
        Assert.Equal(block, fl.executedBlocks.LastOrDefault(b => b != "nodeDone"));
    }

    [Fact]
    public void FirstSavedScoreIsKept()
    {
        // A saved D9score stays at 4 even though this run totals 30 of 30.
        PlayerPrefs.SetInt("D9score", 4);
        SumshapeController.activityCount = 1;
        SumshapeController.scoreForG5 = 15;
        Scene();
        Nodes(15);
        Assert.Equal("30/30", S.gameScore.text);
        Assert.Equal(4, PlayerPrefs.GetInt("D9score"));
    }

    [Fact]
    public void UnfinishedNodesWaitUntilTheClockRunsOut()
    {
        SumshapeController.activityCount = SumshapeController.scoreForG5 = 0;
        Scene();
        // With node3 unset, nothing moves on. Only the clock running out shows the panel, with 9
        // of 30 saved.
        Nodes(9, node3: false);
        Assert.DoesNotContain("moveTo", fl.executedBlocks);
        Host.Run(119);
        Assert.False(S.finishedPanel.activeSelf);
        Host.Run(1.1f);
        Assert.True(S.finishedPanel.activeSelf);
        Assert.Equal("00:00", S.timerText.text);
        Assert.Equal("9/30", S.gameScore.text);
        Assert.Equal(9, PlayerPrefs.GetInt("D9score"));
    }
}

public class PuzzleMysteryTests : EngineTest
{
    MysteryGameV2 M;
    List<Button> items;

    /// <summary>A hunt with one button per hidden item; kind i has count[i] buttons named "item" + (i + 1).</summary>
    void Scene(MysteryGameV2.lessonNum lesson, params int[] counts)
    {
        Host.AddScene("Mystery", () =>
        {
            Make.Audio("Correct", "butClick");
            M = Make.Add<MysteryGameV2>();
            // The Timer sits on the game's own object, where Clock looks for it.
            M.gameObject.AddComponent<Timer>().timerText = Make.Text("timer");
            (M.myLesson, M.count) = (lesson, counts.ToArray());
            M.countDisplay = counts.Select((c, i) => Make.Text("count" + i)).ToArray();
            M.popPos = counts.Select((c, i) => Make.Obj("pos" + i).transform).ToArray();
            (M.itemPop, M.blocker, M.prompt, M.startPanel) = (Make.Obj("pop"), Make.Obj("blocker", null, false), Make.Obj("prompt", null, false), Make.Obj("start"));
            M.fl = Make.Flowchart("end", "tryAgain");
            MysteryGameV2 game = M;
            items = new List<Button>();
            for (int i = 0; i < counts.Length; i++)
                for (int n = 0; n < counts[i]; n++)
                {
                    Button b = Make.Button("item" + (i + 1));
                    b.gameObject.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new AnimationClip[2] };
                    // The handler captures b so that found receives the clicked button.
                    b.onClick.AddListener(() => game.found(b));
                    items.Add(b);
                }
        });
        SceneManager.LoadScene("Mystery");
        Host.Step();
    }

    /// <summary>
    /// Looked up on each use, since a reload replaces the game object.
    /// </summary>
    Timer Clock => M.GetComponent<Timer>();

    [Theory]
    [InlineData(5, 6)]
    [InlineData(7, 8)]
    [InlineData(4, 5)]
    public void FindingEveryItemFinishesTheHunt(int lesson, int saved)
    {
        PlayerPrefs.SetInt("LessonNumber", 5);
        PlayerStats.LessonNumber = lesson;
        // Two items of kind 1 and one of kind 2, shown as "X 2" and "X 1". With 5 saved, lessons 5
        // and 7 save one more, and lesson 4 leaves 5.
        Scene(MysteryGameV2.lessonNum.lesson17, 2, 1);
        Assert.Equal(new[] { "X 2", "X 1" }, M.countDisplay.Select(t => t.text));
        M.startGame();
        Assert.False(M.startPanel.activeSelf);
        Host.Step(30);
        Assert.Equal("01:59", Clock.timerText.text);
        // A found item is disabled at once and lowers its count. Its object is destroyed between
        // 1.9 and 2.1 seconds later; the checks use Unity's bool test for destroyed objects.
        items[0].onClick.Invoke();
        Assert.Equal("X 1", M.countDisplay[0].text);
        Assert.False(items[0].enabled);
        Host.Run(1.9f);
        Assert.True(items[0]);
        Host.Run(0.2f);
        Assert.False(items[0]);
        items[1].onClick.Invoke();
        Assert.DoesNotContain("end", M.fl.executedBlocks);
        // The last item runs end, saves progress and finishes the timer, whose text then stops
        // changing.
        items[2].onClick.Invoke();
        Assert.Equal("X 0", M.countDisplay[1].text);
        Assert.Equal("end", M.fl.executedBlocks.Last());
        Assert.Equal(saved, PlayerPrefs.GetInt("LessonNumber"));
        Assert.True(Clock.finished);
        string left = Clock.timerText.text;
        Host.Run(2);
        Assert.Equal(left, Clock.timerText.text);
    }

    [Theory]
    [InlineData(MysteryGameV2.lessonNum.lesson17, 3, 2, true)]
    [InlineData(MysteryGameV2.lessonNum.lesson20, 3, 2, false)]
    [InlineData(MysteryGameV2.lessonNum.lesson20, 3, 3, true)]
    [InlineData(MysteryGameV2.lessonNum.lesson20, 2, 2, false)]
    public void LessonDecidesWhichCountsMustEmpty(MysteryGameV2.lessonNum lesson, int kinds, int found, bool ends)
    {
        // Lesson 17 ends once two of three kinds are found. Lesson 20 ends with all three found,
        // but not with two kinds both found.
        Scene(lesson, Enumerable.Repeat(1, kinds).ToArray());
        M.startGame();
        foreach (Button b in items.Take(found)) b.onClick.Invoke();
        Assert.Equal(ends, M.fl.executedBlocks.Contains("end"));
        Assert.Equal(ends, Clock.finished);
    }

    [Fact]
    public void ExitPromptPausesAndRestartReloads()
    {
        Scene(MysteryGameV2.lessonNum.lesson17, 1, 1);
        // hideMenu toggles prompt and blocker with time scale 0 and 1, and yes restores 1.
        // restartGame runs tryAgain, and after one step the reloaded scene shows the found kind's
        // count back at 1.
        M.hideMenu();
        Assert.True(M.prompt.activeSelf && M.blocker.activeSelf);
        Assert.Equal(0, Time.timeScale);
        M.hideMenu();
        Assert.False(M.prompt.activeSelf || M.blocker.activeSelf);
        Assert.Equal(1, Time.timeScale);
        M.hideMenu();
        M.yes();
        Assert.Equal(1, Time.timeScale);
        items[0].onClick.Invoke();
        M.restartGame();
        Assert.Contains("tryAgain", M.fl.executedBlocks);
        Host.Step();
        Assert.Equal("X 1", M.countDisplay[0].text);
        Assert.Equal(1, M.count[0]);
    }
}
