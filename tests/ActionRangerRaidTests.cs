/*
 * Checks the ranger raid controller's missions and the ranger's contacts, with RangerTriggers
 * passing each part, pit, barricade or finish to the controller that owns the flowchart. Scene
 * puts both on stage and runs one frame; tests then feed contacts through ActionKit or press
 * showMenu, and read the outcome from executedBlocks, the saved lesson number and the time scale.
 */
using System.Linq;
using Fungus;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Form = RangerRaidController.rangerForm;

public class ActionRangerRaidTests : EngineTest
{
    RangerRaidController raid;
    RangerTriggers ranger;
    Flowchart fl;

    void Scene(Form form)
    {
        Host.Build(() =>
        {
            raid = Make.Add<RangerRaidController>("ScriptHolder");
            // Empty blocks named after the outcomes asserted below.
            raid.fl = fl = Make.Flowchart("finish", "Finish", "reload", "G4");
            raid.promptPanel = Make.Obj("promptPanel", null, false);
            raid.prompt = Make.Obj("prompt", null, false);
            raid.mission = Make.Obj("mission", null, false);
            raid.promptMes = Make.Text();
            raid.missionInfo = Make.Text();
            raid.missionCount = Make.Text();
            raid.myForm = form;
            ranger = Make.Add<RangerTriggers>("ranger");
            ranger.pop = Make.Obj("pop");
        });
        Host.Step();
    }

    [Fact]
    public void TenPartsFinishAndTheMissionPanelCountsThemWhilePaused()
    {
        Scene(Form.raider);
        // Ten bodies tagged rparts; the count shown is parts entered over 10.
        Collider2D[] parts = Enumerable.Range(0, 10).Select(i => ActionKit.Body("part" + i, "rparts")).ToArray();
        foreach (Collider2D part in parts.Take(3)) ActionKit.Enter(ranger, part);
        // openMission toggles: with three of ten taken it shows 3/10 and pauses, and the second
        // call hides it and resumes.
        raid.openMission();
        Assert.Equal("Collect the parts of Ranger", raid.missionInfo.text);
        Assert.Equal("3/10", raid.missionCount.text);
        Assert.True(raid.mission.activeSelf);
        Assert.Equal(0, Time.timeScale);
        raid.openMission();
        Assert.False(raid.mission.activeSelf);
        Assert.Equal(1, Time.timeScale);
        foreach (Collider2D part in parts.Skip(3)) ActionKit.Enter(ranger, part);
        // The tenth part runs finish once; one frame later every part is destroyed, which Unity's
        // overloaded == reports as null.
        Assert.Equal(new[] { "finish" }, fl.executedBlocks);
        Host.Step();
        Assert.All(parts, p => Assert.True(p == null));
    }

    /// <summary>
    /// Rows give the contact: pit by name, Barricade by name through a solid hit, anything tagged
    /// finish, and FinishLine by name. Only FinishLine advances lesson 3 to 4 and adds G4 for grade
    /// 4.
    /// </summary>
    [Theory]
    [InlineData("pit", "Untagged", false, "reload", 3)]
    [InlineData("Barricade", "Untagged", true, "reload", 3)]
    [InlineData("gate", "finish", false, "Finish", 3)]
    [InlineData("FinishLine", "Untagged", false, "finish,G4", 4)]
    public void ContactsReloadOrFinish(string name, string tag, bool solid, string blocks, int lesson)
    {
        PlayerStats.grade = 4;
        ActionKit.AtLesson3();
        Scene(Form.raider);
        BoxCollider2D thing = ActionKit.Body(name, tag);
        if (solid) ActionKit.Hit(ranger, thing);
        else ActionKit.Enter(ranger, thing);
        // Joining with commas lets one string compare the whole run of blocks.
        Assert.Equal(blocks, string.Join(",", fl.executedBlocks));
        Assert.Equal(lesson, PlayerPrefs.GetInt("LessonNumber"));
    }

    [Fact]
    public void RaptorMissionHasNoCountAndTheMenuButtonAsksToExit()
    {
        Scene(Form.raptor);
        raid.openMission();
        Assert.Equal("Go to the end of the city", raid.missionInfo.text);
        // The raptor mission has no parts to count, so the count text stays empty.
        Assert.Equal("", raid.missionCount.text);
        raid.openMission();
        // Holding showMenu for some frames and releasing it opens the exit prompt and pauses;
        // doing it again closes the prompt and resumes.
        CrossPlatformInputManager.SetButtonDown("showMenu");
        Host.Step(4);
        CrossPlatformInputManager.SetButtonUp("showMenu");
        Host.Step();
        Assert.True(raid.prompt.activeSelf);
        Assert.StartsWith("Are you sure you want to exit mission?", raid.promptMes.text);
        Assert.Equal(0, Time.timeScale);
        CrossPlatformInputManager.SetButtonDown("showMenu");
        Host.Step(5);
        CrossPlatformInputManager.SetButtonUp("showMenu");
        Host.Step();
        Assert.False(raid.prompt.activeSelf);
        Assert.Equal(1, Time.timeScale);
        raid.openPrompt();
        raid.proceed();
        Assert.Equal(1, Time.timeScale);
    }
}
