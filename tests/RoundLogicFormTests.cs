/*
 * Plays the picture-ordering game with the RoundScenes helpers. Logic builds and loads the scene,
 * Answer either sorts the holder's children to "ABC" or submits them unsorted, and NextLoad waits
 * for the reload after each question. The tests cover drill scoring and saving, the lesson path
 * with its pausing exit prompt, restarting a round, and the Timer running out once.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static RoundScenes;
using Object = UnityEngine.Object;

/// <summary>Job C8: pictures A, B and C to put in order, one question a load.</summary>
public class RoundLogicFormTests : EngineTest
{
    static LogicFormGame Game => Object.FindObjectOfType<LogicFormGame>();

    [Fact]
    public void LogicDrillShufflesChecksTheOrderScoresAndSavesD19()
    {
        PlayerStats.grade = 4;
        DrillStatic.drillName = "D19";
        Logic(2, 2);
        for (int i = 0; i < 2; i++)
        {
            // Each load starts with the pictures shuffled away from the solved order.
            Assert.NotEqual("ABC", Order(Game));
            Answer(false);
            Assert.True(Make.Playing("invalid"));
            Answer(true);
            Assert.True(Make.Playing("Correct"));
            // A second right submission in the same load adds nothing: the round still ends at
            // 2/2.
            Answer(true);
            NextLoad();
        }
        Assert.Equal("2/2", fin.score.text);
        Assert.False(Game.holder.gameObject.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("D19score"));
        // With grade 4, yes() ends in the "G4" block.
        Game.yes();
        Assert.Equal("G4", fl.executedBlocks.Last());
    }

    [Fact]
    public void LogicLessonSavesTheNextLessonAndExitsAndTheExitPromptToggles()
    {
        PlayerStats.LessonNumber = 8;
        PlayerPrefs.SetInt("LessonNumber", 8);
        Logic(1, 1, true);
        // hideMenu toggles the prompt: the first call opens it, sets isTalking and pauses time;
        // the second undoes all three.
        Game.hideMenu();
        Assert.True(Game.prompt.activeSelf && PlayerStats.isTalking);
        Assert.Equal(0, Time.timeScale);
        Game.hideMenu();
        Assert.False(Game.prompt.activeSelf || PlayerStats.isTalking);
        Assert.Equal(1, Time.timeScale);
        Game.hideMenu();
        Game.yes();
        Assert.Equal(1, Time.timeScale);
        // In lesson mode, finishing stores LessonNumber plus one (8 becomes 9), runs "Exit" and
        // leaves the finished panel hidden.
        Answer(true);
        NextLoad();
        Assert.Equal(9, PlayerPrefs.GetInt("LessonNumber"));
        Assert.Equal("Exit", fl.executedBlocks.Last());
        Assert.False(fin.panel.activeSelf);
    }

    [Fact]
    public void LogicRestartClearsTheRoundAndItsScoreAndPlaysTheDialogueAgain()
    {
        PlayerStats.grade = 5;
        DrillStatic.drillName = "D20";
        Logic(2, 2);
        Answer(true);
        NextLoad();
        Assert.False(Game.blocker.activeSelf);
        // restartGame reloads with the blocker shown and "Dialogue" as the first block. The new
        // round's score starts from zero, so two right answers give 2/2.
        Game.restartGame();
        NextLoad();
        Assert.Equal("Dialogue", fl.executedBlocks.First());
        Assert.True(Game.blocker.activeSelf);
        Play(2, 2);
        Assert.Equal("2/2", fin.score.text);
        Assert.Equal(2, PlayerPrefs.GetInt("D20score"));
    }

    /// <summary>Job B10's other half: the timer beside a logic drill restarts its round once.</summary>
    [Fact]
    public void LogicDrillTimerRunningOutRestartsTheRoundOnce()
    {
        Logic(2, 2);
        // Replaces the reloading action that RoundScenes.Load set, so "Reload" runs can be counted
        // while the scene stays loaded.
        fl.SetBlock("Reload", null);
        Timer.initialTime = 0.5f;
        // After 0.5 s runs out, initialTime is back near setTime (300) and firstRun is false.
        // Running out again then runs "Reload" no second time.
        Host.Run(0.6f);
        Assert.InRange(Timer.initialTime, 299f, 300f);
        Assert.False(LogicFormGame.firstRun);
        Timer.initialTime = 0;
        Host.Step();
        Assert.Equal(1, fl.executedBlocks.Count(b => b == "Reload"));
    }
}
