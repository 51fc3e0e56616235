/*
 * Checks the street player (PlayerTriggers) and the drag-walking player (PlayerMovement) by the
 * flowchart blocks they run, in order. Lesson sets the static lesson state and registers a Street
 * scene. Street loads that scene, steps one frame and returns the fresh player, so every reload
 * gives a new player object. Talk presses and releases Talk and then sends a trigger stay.
 * Progress is read back from LessonStatic and from the LessonNumber entry in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static PlatformKit;

public class PlatformPlayerTests : EngineTest
{
    /// <summary>Sets the lesson and adds its street scene: the player with its flowchart and the sounds.</summary>
    static void Lesson(int grade, int lesson, bool mission, int count, bool firstRunDone = true)
    {
        (PlayerStats.grade, PlayerStats.LessonNumber, LessonStatic.mission, LessonStatic.missionCount) = (grade, lesson, mission, count);
        // Marking the first run as done skips the how-to block. A test that passes false gets
        // StartingBlockHowTo on its first load.
        if (firstRunDone) PlayerPrefs.SetInt("isFirstRun", 1);
        Host.AddScene("Street", () =>
        {
            Make.Audio("itemPick", "done", "talk", "Launch");
            Make.Add<PlayerTriggers>("player").fungusFlow = Make.Flowchart();
        });
    }

    static PlayerTriggers Street()
    {
        // Each load builds a new player, so callers reassign the returned reference after every
        // reload.
        SceneManager.LoadScene("Street");
        Host.Step();
        return Object.FindObjectOfType<PlayerTriggers>();
    }

    /// <summary>Talk released while standing in a trigger, as the engine sends OnTriggerStay2D.</summary>
    static void Talk(PlayerTriggers p, string name, string tag)
    {
        CrossPlatformInputManager.SetButtonDown("Talk");
        Host.Step();
        CrossPlatformInputManager.SetButtonUp("Talk");
        // The stay message goes out after Talk is released, followed by one step for the reaction.
        p.SendMessage("OnTriggerStay2D", Box(name, 0, 0, 0, tag));
        Host.Step();
    }

    static string[] Blocks(PlayerTriggers p) => p.fungusFlow.executedBlocks.ToArray();

    [Fact]
    public void LessonOneRunsTheHowToThenBothMissionsAndTheClosingTalkSavesProgress()
    {
        Lesson(4, 1, false, 1, firstRunDone: false);
        PlayerPrefs.SetInt("LessonNumber", 1);
        PlayerTriggers p = Street();
        // The second load below runs StartingBlock instead, so the first load is expected to
        // record that the how-to has been seen.
        Assert.Equal(new[] { "StartingBlockHowTo" }, Blocks(p));
        p = Street();
        p.fungusFlow.SetIntegerVariable("items", 5);
        // With 5 items, the mission completes: done runs once, missionCount goes from 1 to 2 and
        // the done sound plays.
        Host.Step(2);
        Assert.Equal(new[] { "StartingBlock", "done" }, Blocks(p));
        Assert.Equal(2, LessonStatic.missionCount);
        Assert.True(Make.Playing("done"));
        p = Street();
        p.fungusFlow.SetIntegerVariable("items", 5);
        Host.Step();
        // The third load completes the second mission, which sets mission and takes the count to
        // 3.
        Assert.True(LessonStatic.mission);
        Assert.Equal(3, LessonStatic.missionCount);
        Talk(p, "Emsie", "Emsie");
        Assert.Equal(new[] { "StartingBlock2", "done", "Closing" }, Blocks(p));
        // The closing talk with Emsie saves lesson 2 over the saved 1.
        Assert.Equal(2, PlayerPrefs.GetInt("LessonNumber"));
    }

    [Theory]
    [InlineData(4, false, 1, "StartingBlock4")]
    [InlineData(5, true, 3, "StartingBlock2")]
    [InlineData(6, false, 2, null)]
    [InlineData(7, false, 1, null)]
    public void LaterRunsStartTheLessonsBlock(int lesson, bool mission, int count, string block)
    {
        Lesson(4, lesson, mission, count);
        // Lessons 4 and 5 start their own blocks, while lessons 6 and 7 start none.
        Assert.Equal(block == null ? new string[0] : new[] { block }, Blocks(Street()));
    }

    /// <summary>
    /// Each row gives grade, lesson, the exact item target and the expected missionCount after it.
    /// For example, grade 5, lesson 1 needs exactly 6 items and moves the count to 2.
    /// </summary>
    [Theory]
    [InlineData(5, 1, 6, 2)]
    [InlineData(6, 1, 7, 2)]
    [InlineData(5, 4, 5, 3)]
    [InlineData(6, 5, 9, 3)]
    [InlineData(4, 6, 10, 3)]
    public void ItemsCompleteTheMissionOnlyAtTheGradesTarget(int grade, int lesson, int target, int next)
    {
        Lesson(grade, lesson, false, 1);
        PlayerTriggers p = Street();
        // One more than the target must not complete the mission, so the count stays at 1.
        p.fungusFlow.SetIntegerVariable("items", target + 1);
        Host.Step();
        Assert.Equal(1, LessonStatic.missionCount);
        p.fungusFlow.SetIntegerVariable("items", target);
        Host.Step();
        Assert.Equal(next, LessonStatic.missionCount);
        Assert.Equal(next == 3, LessonStatic.mission);
        Host.Step(2);
        // Two further steps must not repeat the done block.
        Assert.Equal(1, Blocks(p).Count(b => b == "done"));
    }

    /// <summary>
    /// Sensor, Robot and platformItem triggers also play the pickup sound. An NPC runs its block
    /// silently, and a Tutorials trigger runs nothing.
    /// </summary>
    [Theory]
    [InlineData("NPC", "Karla", "NPCBlockEmsie", false)]
    [InlineData("Sensor", "infraSensor", "lightSensor", true)]
    [InlineData("Robot", "Scribbler2", "Scribbler2", true)]
    [InlineData("platformItem", "Item13", "Item13", true)]
    [InlineData("Tutorials", "Item1", null, false)]
    public void TaggedTriggersRunTheirNamedBlocks(string tag, string name, string block, bool pickup)
    {
        Lesson(4, 0, false, 1);
        PlayerTriggers p = Street();
        p.SendMessage("OnTriggerEnter2D", Box(name, 0, 0, 0, tag));
        Assert.Equal(block == null ? new string[0] : new[] { block }, Blocks(p));
        Assert.Equal(pickup, Make.Playing("itemPick"));
    }

    [Fact]
    public void TheFactoryDoorOpensOnlyAfterTalkingToEmsie()
    {
        Lesson(4, 1, false, 1);
        PlayerTriggers p = Street();
        // A door talk before meeting Emsie runs no block, which is why EnterFactory follows
        // Mission1 in the expected list.
        Talk(p, "OldFactory", "Door");
        Talk(p, "Emsie", "Emsie");
        Talk(p, "OldFactory", "Door");
        Assert.True(Make.Playing("Launch"));
        // The second mission repeats the same order: the door first does nothing, then Emsie runs
        // Mission2, then the door runs EnterFactory2 and allows entry.
        LessonStatic.missionCount = 2;
        Talk(p, "OldFactory", "Door");
        Talk(p, "Emsie", "Emsie");
        Talk(p, "OldFactory", "Door");
        Assert.True(PlayerStats.isAllowed);
        Assert.Equal(new[] { "StartingBlock", "Mission1", "EnterFactory", "Mission2", "EnterFactory2" }, Blocks(p));
    }

    /// <summary>
    /// A saved 4 becomes 5, and a saved 6 stays at 6. With nothing saved, the value stays 0 and
    /// Closing does not run.
    /// </summary>
    [Theory]
    [InlineData(4, 5, true)]
    [InlineData(6, 6, true)]
    [InlineData(0, 0, false)]
    public void ClosingTalkNeverLowersProgressAndNeedsASavedLesson(int saved, int after, bool closing)
    {
        Lesson(5, 4, true, 3);
        if (saved > 0) PlayerPrefs.SetInt("LessonNumber", saved);
        PlayerTriggers p = Street();
        Talk(p, "Emsie", "Emsie");
        Assert.Equal(after, PlayerPrefs.GetInt("LessonNumber"));
        Assert.Equal(closing, Blocks(p).Contains("Closing"));
    }

    [Fact]
    public void PlatformsCarryThePlayerLaddersMarkItAndTalkingFollowsTheFlowchart()
    {
        Lesson(4, 0, false, 1);
        PlayerTriggers p = Street();
        BoxCollider2D lift = Box("lift", 0, -1, 0, "movingPlatform"), ladder = Box("ladder", 1, 0, 0, "Ladder");
        // Collision messages sent by hand: a movingPlatform parents the player, and a Ladder sets
        // onLadder. The exits undo both.
        p.SendMessage("OnCollisionEnter2D", new Collision2D(lift));
        p.SendMessage("OnCollisionEnter2D", new Collision2D(ladder));
        Assert.Same(lift.transform, p.transform.parent);
        Assert.True(PlayerStats.onLadder);
        p.SendMessage("OnCollisionExit2D", new Collision2D(lift));
        p.SendMessage("OnCollisionExit2D", new Collision2D(ladder));
        Assert.Null(p.transform.parent);
        Assert.False(PlayerStats.onLadder);
        // The flowchart's isTalking variable is expected to be copied into PlayerStats on the next
        // step.
        p.fungusFlow.SetBooleanVariable("isTalking", true);
        Host.Step();
        Assert.True(PlayerStats.isTalking);
    }

    static PlayerMovement Walker()
    {
        PlayerMovement m = null;
        Host.Build(() => (m = Make.Add<PlayerMovement>("player")).fungusFlow = Make.Flowchart());
        Host.Step();
        return m;
    }

    [Fact]
    public void DraggingMovesThePlayerAndFlipsItUnlessTalking()
    {
        PlayerMovement m = Walker();
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", -2);
        Input.SetAxis("Mouse Y", 1);
        Host.Step();
        // Mouse axes of (-2, 1) move the player by (-0.2, 0.1), which is 0.1 per axis unit, and
        // turn it to face left.
        Assert.Equal(new Vector2(-0.2f, 0.1f), (Vector2)m.transform.position);
        Assert.False(m.facingRight);
        Assert.Equal(-1f, m.transform.localScale.x);
        Input.SetMouseButton(0, false);
        // A touch delta of 50 pixels moves x from -0.2 to -0.1 and turns the player back to the
        // right.
        Input.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(50, 0) });
        Host.Step();
        Assert.Equal(-0.1f, m.transform.position.x, 4);
        Assert.True(m.facingRight);
        m.fungusFlow.SetBooleanVariable("isTalking", true);
        Host.Step();
        // While talking, the same drag leaves x at -0.1.
        Assert.Equal(-0.1f, m.transform.position.x, 4);
    }

    [Theory]
    [InlineData("NPC", "Karla", "NPCBlockEmsie")]
    [InlineData("Sensor", "infraSensor", "lightSensor")]
    [InlineData("Sensor", "touchSensor", "touchSensor")]
    [InlineData("Sensor", "gyroSensor", null)]
    public void WalkingIntoSensorsRunsTheirBlocks(string tag, string name, string block)
    {
        PlayerMovement m = Walker();
        m.SendMessage("OnTriggerEnter2D", Box(name, 0, 0, 0, tag));
        // Only some sensor names have blocks: infraSensor runs lightSensor, while gyroSensor runs
        // nothing.
        Assert.Equal(block == null ? new string[0] : new[] { block }, m.fungusFlow.executedBlocks);
    }
}
