/*
 * Drives a RacingRaider through touch swipes, trigger and collision contacts and direct calls, and
 * checks the lane limits, the block meanings, the barricade lives, the bird's gas gauge and the
 * pause prompt. Scene fills every field the raider reads inside Host.Build, runs one frame and
 * only then calls gameStart, so each test begins with a started game. The flowchart's empty
 * Finish, restartGame and G5 blocks let executedBlocks record which outcome the raider chose.
 */
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Form = RacingRaider.rangerForm;
using Stats = ItemTriggerRR.Stats;

public class ActionRacingRaiderTests : EngineTest
{
    RacingRaider rr;
    Flowchart fl;

    void Scene(Form form)
    {
        Host.Build(() =>
        {
            Make.Audio("butClick", "impact", "Launch", "Correct", "machine");
            rr = ActionKit.Body<RacingRaider>("raider", "Player");
            rr.gameObject.AddComponent<Rigidbody2D>();
            rr.fl = fl = Make.Flowchart("Finish", "restartGame", "G5");
            rr.BlockPanel = Make.Obj("blockPanel");
            rr.promptBox = Make.Obj("promptBox", null, false);
            rr.meaningHolder = Make.Obj("meaning", null, false);
            rr.imageHolder = Make.Add<Image>();
            rr.textDef = Make.Text();
            rr.starPop = rr.crashPop = Make.Obj("pop");
            rr.origin = Make.Obj("origin").transform;
            // The raider starts with two lives and three life images; the barricade test expects
            // image 2 to go on the first hit and image 0 before the restart.
            rr.life = 2;
            rr.lifeImage = Enumerable.Range(0, 3).Select(i => Make.Obj("life" + i)).ToList();
            // Sprites block1 to block7 line up with items named 1 to 7, so hitting item 7 last
            // should leave block7 on the image holder.
            rr.imageList = Enumerable.Range(1, 7).Select(i => Make.Sprite("block" + i)).ToList();
            rr.hp = Make.Add<Slider>();
            rr.myForm = form;
            Host.Set(rr, "speed", 5);
        });
        Host.Step();
        rr.gameStart();
    }

    static ItemTriggerRR Item(string name, Stats status) => ActionKit.Body<ItemTriggerRR>(name).With(i => i.status = status);

    static void Swipe(float dx)
    {
        // The touch begins at the origin and ends at (dx, 0), each phase in its own frame;
        // clearing the touches afterwards leaves none for later frames.
        Input.SetTouches(new Touch { phase = TouchPhase.Began });
        Host.Step();
        Input.SetTouches(new Touch { phase = TouchPhase.Ended, position = new Vector2(dx, 0) });
        Host.Step();
        Input.SetTouches();
    }

    [Fact]
    public void SwipesStayInFourLanesBlocksShowTheirMeaningAndAllOfThemFinish()
    {
        ActionKit.AtLesson3();
        Scene(Form.Raider);
        Assert.False(rr.BlockPanel.activeSelf);
        for (int i = 0; i < 3; i++) Swipe(100);
        ActionKit.Near(2, rr.transform.position.x);
        // Four left swipes are one more than the three lane steps from 2 to -1, so ending at -1
        // relies on the move stopping at the edge lane.
        for (int i = 0; i < 4; i++) Swipe(-100);
        ActionKit.Near(-1, rr.transform.position.x);
        Assert.True(rr.transform.position.y > 0);
        ItemTriggerRR end = Item("end", Stats.Finish);
        // Reaching the end before any block is collected runs restartGame; after all seven hits
        // the same trigger runs Finish and lesson 3 is saved as passed, giving 4.
        ActionKit.Enter(end, rr);
        Assert.Equal("restartGame", fl.executedBlocks.Last());
        for (int i = 1; i <= 7; i++) ActionKit.Hit(Item(i.ToString(), Stats.Item), rr);
        Assert.True(rr.meaningHolder.activeSelf);
        Assert.Equal("block7", rr.imageHolder.sprite.name);
        Assert.StartsWith("The block will check its boolean condition", rr.textDef.text);
        // A hit block is only gone a frame later, hence the step before looking up item 3.
        Host.Step();
        Assert.Null(GameObject.Find("3"));
        ActionKit.Enter(end, rr);
        Assert.Equal("Finish", fl.executedBlocks.Last());
        Assert.Equal(4, PlayerPrefs.GetInt("LessonNumber"));
    }

    [Fact]
    public void BarricadesCostLivesAndRespawnAndTheLastRestarts()
    {
        Scene(Form.Raider);
        Swipe(100);
        ItemTriggerRR bar = Item("barricade", Stats.Baricade);
        AudioManager.instance.Play("machine");
        ActionKit.Hit(bar, rr);
        Assert.False(Make.Playing("machine"));
        Assert.False(rr.lifeImage[2].activeSelf);
        // After 2.1 s the raider is back at origin, and after 2 s more its y is above 0 again.
        Host.Run(2.1f);
        Assert.Equal(rr.origin.position, rr.transform.position);
        Host.Run(2);
        Assert.True(rr.transform.position.y > 0);
        ActionKit.Enter(bar, rr);
        Host.Run(4.1f);
        ActionKit.Enter(bar, rr);
        Host.Run(2.1f);
        // The third barricade, one more than the two starting lives, runs restartGame and nothing
        // else.
        Assert.Equal(new[] { "restartGame" }, fl.executedBlocks);
        Assert.False(rr.lifeImage[0].activeSelf);
    }

    [Fact]
    public void BirdGasDrainsRefillsAndRunningDryRestarts()
    {
        Scene(Form.Bird);
        Host.Step(50);
        // Fifty frames leave the gauge near 70; ten calls of 0.5 take off 5 more, to about 65.
        ActionKit.Near(70, rr.hp.value);
        for (int i = 0; i < 10; i++) rr.minusGas(0.5f);
        ActionKit.Near(65, rr.hp.value);
        ActionKit.Enter(Item("gas", Stats.Gas), rr);
        Assert.Equal(100, rr.hp.value);
        Host.Step(170);
        Host.Run(2.1f);
        Assert.Equal(new[] { "restartGame" }, fl.executedBlocks);
    }

    [Fact]
    public void PromptPausesThenResumesAndYesRunsTheGradeBlock()
    {
        PlayerStats.grade = 5;
        Scene(Form.Raider);
        // prompt toggles: the first call pauses time and shows both panels, the second resumes and
        // hides them; Yes resumes and runs the grade 5 block.
        rr.prompt();
        Assert.Equal(0, Time.timeScale);
        Assert.True(rr.promptBox.activeSelf && rr.BlockPanel.activeSelf);
        rr.prompt();
        Assert.Equal(1, Time.timeScale);
        Assert.False(rr.promptBox.activeSelf || rr.BlockPanel.activeSelf);
        rr.prompt();
        rr.promptYes();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { "G5" }, fl.executedBlocks);
    }
}
