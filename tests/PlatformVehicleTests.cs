/*
 * Checks the cart, the raider and the two bird controllers. Cart sets the static grade, lesson and
 * checkpoint, registers a Cart scene, loads it and steps one frame. That scene has five
 * checkpoints at x = 10 to 50, word blocks that count up wordCount, and a reload block that loads
 * the scene again. Raider does the same for a Raid scene. Host.Run advances simulated seconds so
 * that jump intervals and the one-second delay before a reload can be measured. A reload destroys
 * the old controller, so tests compare the old reference with null.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static PlatformKit;

public class PlatformVehicleTests : EngineTest
{
    /// <summary>
    /// The cart scene: two wheels, checkpoints ten units apart, a drop area under the cart; its word
    /// blocks count wordCount and its "reload" block reloads it. The cart returned is the latest.
    /// </summary>
    static CartContoller Cart(int grade, int lesson, int checkpoint)
    {
        (PlayerStats.grade, PlayerStats.LessonNumber, CartContoller.checkpointPos) = (grade, lesson, checkpoint);
        CartContoller c = null;
        Host.AddScene("Cart", () =>
        {
            Make.Audio("Correct", "butClick");
            c = Make.Add<CartContoller>("cart");
            c.gameObject.AddComponent<Rigidbody2D>();
            c.backWheel = Make.Add<WheelJoint2D>("back", c.transform);
            c.frontWheel = Make.Add<WheelJoint2D>("front", c.transform);
            // Host.Set assigns chkpos1 to chkpos5 by field name, with checkpoint i at x = 10i.
            for (int i = 1; i <= 5; i++) Host.Set(c, "chkpos" + i, At("chk" + i, 10 * i, 0));
            c.point1 = At("p1", -1, -1, c.transform).gameObject;
            c.point2 = At("p2", 1, -2, c.transform).gameObject;
            c.pointLayer = 1 << Ground;
            Fungus.Flowchart fl = c.fl = Make.Flowchart();
            // Each word block adds 1 to wordCount, so the number of words reached can be read
            // back.
            for (int i = 1; i <= 10; i++) fl.SetBlock("word" + i, () => fl.SetIntegerVariable("wordCount", fl.GetIntegerVariable("wordCount") + 1));
            // Reloading replaces the cart, which is why a test finds the new one afterwards rather
            // than keeping its old reference.
            fl.SetBlock("reload", () => SceneManager.LoadScene("Cart"));
            c.form = "Raider";
            (c.StartPanel, c.startButton, c.border) = (Make.Obj("StartPanel"), Make.Obj("startButton"), Make.Obj("border"));
            // The crate starts kinematic. Only lesson 9 is expected to make it dynamic on start.
            c.boxCrate = Make.Add<Rigidbody2D>("crate").With(b => b.bodyType = RigidbodyType2D.Kinematic).gameObject;
        });
        SceneManager.LoadScene("Cart");
        Host.Step();
        return c;
    }

    /// <summary>
    /// The trigger box is placed at y = 9, well clear of the Ground-layer pit boxes under the
    /// vehicles.
    /// </summary>
    static void Hit(Component who, string name, string tag) => who.SendMessage("OnTriggerEnter2D", Box(name, 0, 9, 0, tag));

    [Fact]
    public void CartStartsAtItsCheckpointDrivesJumpsAndStopsAtTheLastWord()
    {
        CartContoller c = Cart(4, 7, 3);
        Rigidbody2D body = c.GetComponent<Rigidbody2D>();
        // Grade 4, lesson 7 with checkpoint 3 starts the cart at x = 30.
        Assert.Equal(30f, c.transform.position.x);
        Assert.Equal("callStart", c.fl.executedBlocks.Single());
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Input.SetButton("Jump", true);
        Host.Step(2);
        Assert.True(c.backWheel.useMotor && c.frontWheel.useMotor);
        // Input to the right gives a motor speed of -3000.
        Assert.Equal(-3000f, c.frontWheel.motor.motorSpeed);
        // Jump does nothing before StartGame.
        Assert.Equal(0f, body.velocity.y);
        c.StartGame();
        Host.Run(0.4f);
        // After start, the first jump gives 20 up. By 0.6 s a second jump has added another 20,
        // giving 40.
        Assert.Equal(20f, body.velocity.y, 3);
        Host.Run(0.2f);
        Assert.Equal(40f, body.velocity.y, 3);
        Hit(c, "word1", "words");
        // A border-tagged trigger runs the check block between the words.
        Hit(c, "edge", "border");
        Hit(c, "word5", "words");
        Assert.Equal(new[] { "word1", "check", "word5" }, c.fl.executedBlocks.Skip(1));
        Assert.True(Make.Playing("Correct") && PlayerStats.isTalking);
        // Reaching word5, the last word here, plays Correct, sets talking and makes the body
        // Static.
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);
        Box("pit", 30, -1.5f, Ground);
        // After 1.1 s the border is gone and no reload has run, although a Ground box lies under
        // the cart.
        Host.Run(1.1f);
        Assert.True(c.border == null);
        Assert.DoesNotContain("reload", c.fl.executedBlocks);
    }

    /// <summary>
    /// Each row gives grade, lesson, saved checkpoint and the expected starting checkpoint, with
    /// the start at x = 10 × start. For example, grade 5, lesson 7 with 0 saved starts at 50.
    /// </summary>
    [Theory]
    [InlineData(5, 7, 2, 1)]
    [InlineData(5, 7, 4, 2)]
    [InlineData(5, 7, 0, 5)]
    [InlineData(6, 7, 3, 1)]
    [InlineData(6, 7, 8, 4)]
    [InlineData(6, 7, 2, 5)]
    [InlineData(4, 7, 4, 4)]
    [InlineData(6, 9, 3, 5)]
    public void CheckpointPicksTheStartByGradeAndLesson(int grade, int lesson, int checkpoint, int start) =>
        Assert.Equal(10f * start, Cart(grade, lesson, checkpoint).transform.position.x);

    [Theory]
    [InlineData(7, true)]
    [InlineData(8, false)]
    [InlineData(9, false)]
    public void WheelsWaitForStartOutsideLessonSeven(int lesson, bool motorBeforeStart)
    {
        CartContoller c = Cart(5, lesson, 0);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.Step(2);
        Assert.Equal(motorBeforeStart, c.backWheel.useMotor);
        c.StartGame();
        Host.Step();
        Assert.True(c.backWheel.useMotor && c.frontWheel.useMotor && !c.StartPanel.activeSelf);
        // After start, lesson 8 sets motor speed 0, while the other lessons use -3000.
        Assert.Equal(lesson == 8 ? 0f : -3000f, c.backWheel.motor.motorSpeed);
        Assert.Equal(lesson == 9, c.boxCrate.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic);
    }

    /// <summary>
    /// word7 removes the border only outside lesson 7. word8 in grade 5 and word10 in grade 6
    /// freeze the cart in lesson 7.
    /// </summary>
    [Theory]
    [InlineData(5, 7, "word7", false, false)]
    [InlineData(5, 8, "word7", true, false)]
    [InlineData(5, 7, "word8", false, true)]
    [InlineData(6, 9, "word9", true, false)]
    [InlineData(6, 7, "word10", false, true)]
    public void WordsRunTheirBlocksAndTheLastFreezesTheCart(int grade, int lesson, string word, bool borderGone, bool frozen)
    {
        CartContoller c = Cart(grade, lesson, 0);
        Hit(c, word, "words");
        Host.Step();
        Assert.Equal(word, c.fl.executedBlocks.Last());
        Assert.Equal(borderGone, c.border == null);
        Assert.Equal(frozen, PlayerStats.isTalking);
        Assert.Equal(frozen, c.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Static);
    }

    [Theory]
    [InlineData(4, 3, 3)]
    [InlineData(5, 0, 5)]
    public void FallingInLessonSevenReloadsAfterASecondAtTheCheckpointOfTheWordsReached(int grade, int words, int start)
    {
        CartContoller c = Cart(grade, 7, 0);
        // The words reached pick the reload checkpoint: 3 words in grade 4 restart at 30, and none
        // in grade 5 restart at 50.
        for (int i = 1; i <= words; i++) Hit(c, "word" + i, "words");
        Box("pit", 50, -1.5f, Ground);
        // At 0.9 s nothing has reloaded, but by 1.1 s the cart has been replaced, so the delay is
        // about one second.
        Host.Run(0.9f);
        Assert.DoesNotContain("reload", c.fl.executedBlocks);
        CartContoller fallen = c;
        Host.Run(0.2f);
        Assert.True(fallen == null);
        Assert.Equal(10f * start, Object.FindObjectOfType<CartContoller>().transform.position.x);
    }

    [Fact]
    public void FallingInLessonNineRestartsTheLevelAfterASecond()
    {
        CartContoller c = Cart(5, 9, 0);
        c.fl.SetIntegerVariable("wordCount", 3);
        Box("pit", 50, -1.5f, Ground);
        Host.Run(0.9f);
        Assert.DoesNotContain("RestartLevel", c.fl.executedBlocks);
        Host.Run(0.2f);
        Assert.Contains("RestartLevel", c.fl.executedBlocks);
        // Lesson 9 runs RestartLevel instead of reloading, and wordCount goes back to 0.
        Assert.Equal(0, c.fl.GetIntegerVariable("wordCount"));
    }

    static RaiderController Raider(RaiderController.rangerType form)
    {
        Host.AddScene("Raid", () =>
        {
            RaiderController r = Make.Add<RaiderController>("raider");
            r.gameObject.AddComponent<Rigidbody2D>();
            (r.rangerForm, r.speed, r.pointLayer) = (form, 1000, 1 << Ground);
            r.backWheel = Make.Add<WheelJoint2D>("back", r.transform);
            r.frontWheel = Make.Add<WheelJoint2D>("front", r.transform);
            r.point1 = At("p1", -1, -1, r.transform).gameObject;
            r.point2 = At("p2", 1, -2, r.transform).gameObject;
        });
        SceneManager.LoadScene("Raid");
        Host.Step();
        return Object.FindObjectOfType<RaiderController>();
    }

    [Fact]
    public void RaiderDrivesTheWheelOfItsDirectionAndReloadsAfterAFall()
    {
        RaiderController r = Raider(RaiderController.rangerType.raider);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.Step(2);
        Assert.True(r.frontWheel.useMotor && !r.backWheel.useMotor);
        // The raider powers only the wheel on the side it moves toward: right gives front at
        // -1000, and left gives back at +1000.
        Assert.Equal(-1000f, r.frontWheel.motor.motorSpeed);
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Host.Step(2);
        Assert.True(r.backWheel.useMotor && !r.frontWheel.useMotor);
        Assert.Equal(1000f, r.backWheel.motor.motorSpeed);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        Host.Step(2);
        // With no input, both motors are off.
        Assert.False(r.backWheel.useMotor || r.frontWheel.useMotor);
        Box("pit", 0, -1.5f, Ground);
        Host.Step(2);
        // With a Ground box under its points, the raider is replaced within two steps, with no
        // one-second wait.
        Assert.True(r == null);
        Assert.NotNull(Object.FindObjectOfType<RaiderController>());
    }

    [Theory]
    [InlineData(RaiderController.rangerType.bird, 100000f)]
    [InlineData(RaiderController.rangerType.raptor, 1000000f)]
    public void BirdAndRaptorDriveTheFrontWheelAndJumpEveryHalfSecond(RaiderController.rangerType form, float torque)
    {
        RaiderController r = Raider(form);
        Rigidbody2D body = r.GetComponent<Rigidbody2D>();
        Box("pit", 0, -1.5f, Ground);
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Run(0.4f);
        // The bird and raptor jump 20 at a time, every half second: 20 at 0.4 s and 40 at 0.6 s.
        // They stay in the scene despite the Ground box.
        Assert.Equal(20f, body.velocity.y, 3);
        Host.Run(0.2f);
        Assert.Equal(40f, body.velocity.y, 3);
        Assert.True(r.frontWheel.useMotor && !r.backWheel.useMotor && r != null);
        Assert.Equal(1000f, r.frontWheel.motor.motorSpeed);
        // Only the front wheel turns, at +1000 for left input, and the torque depends on the form.
        Assert.Equal(torque, r.frontWheel.motor.maxMotorTorque);
    }

    [Fact]
    public void BalancingBirdTurnsItsWheelFlipsAndJumpsWithACoolDown()
    {
        BalancingBirdControl b = null;
        Host.Build(() =>
        {
            b = Make.Add<BalancingBirdControl>("bird");
            b.gameObject.AddComponent<Rigidbody2D>();
            b.wheel = Make.Add<WheelJoint2D>("wheel", b.transform);
            b.jumpForce = 100;
        });
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Host.Step(2);
        Assert.True(b.wheel.useMotor);
        // Left input spins the wheel at +3000 and flips the bird. Releasing the input stops the
        // motor but keeps the flip.
        Assert.Equal(3000f, b.wheel.motor.motorSpeed);
        Assert.Equal(-1f, b.transform.localScale.x);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        Host.Step(2);
        Assert.False(b.wheel.useMotor);
        Assert.Equal(-1f, b.transform.localScale.x);
        Rigidbody2D body = b.GetComponent<Rigidbody2D>();
        Tap("Jump");
        Host.Run(0.5f);
        Tap("Jump");
        // Each accepted jump adds 8. The taps are spaced so that the cool-down decides which of
        // them count, giving 8 and then 16.
        Assert.Equal(8f, body.velocity.y, 3);
        Host.Run(0.2f);
        Tap("Jump");
        Assert.Equal(16f, body.velocity.y, 3);
    }

    [Fact]
    public void BirdTurnsUpAndRisesOnAClick()
    {
        birdController b = null;
        Host.Build(() => b = Make.Add<birdController>("bird"));
        Host.Step();
        Rigidbody2D body = b.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(0, -5);
        Input.SetMouseButton(0, true);
        Host.Step();
        // A click replaces the falling speed of -5 with an upward speed of 10 × fixedDeltaTime and
        // tilts the bird to 35°.
        Assert.Equal(new Vector2(0, 10 * Time.fixedDeltaTime), body.velocity);
        Assert.Equal(35f, b.transform.rotation.eulerAngles.z, 3);
    }
}
