/*
 * Checks the player, box-handling, switch and letter-touch components by building a scene with
 * Host.Build, feeding input through Input or CrossPlatformInputManager, advancing frames with
 * Host.Step or simulated seconds with Host.Run, and then asserting velocities, parenting, sprites
 * and flags in the static PlayerStats. Mobile and Yard build the setups that several tests share.
 * Each helper steps one frame before it returns, so the tests begin from a scene that has already
 * run. PlayerStats flags set partway through a test stay set for the steps that follow, and some
 * tests depend on that.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using static PlatformKit;

public class PlatformControlTests : EngineTest
{
    [Fact]
    public void V2RunsJumpsOnlyFromTheGroundAndRidesMovingPlatforms()
    {
        // Declared outside the Build lambda so the test can read the components after the scene is
        // built.
        PlayerControllerV2 p = null;
        BoxCollider2D ground = null;
        Host.Build(() =>
        {
            p = Make.Add<PlayerControllerV2>("player");
            p.gameObject.AddComponent<Rigidbody2D>();
            // The feet point sits 1.2 below the player, inside the one-unit ground box at y = -1,
            // which spans -1.5 to -0.5. The player therefore counts as grounded only while that
            // box is active.
            p.tagGround = At("feet", 0, -1.2f, p.transform).gameObject;
            // A single-bit mask, so only objects on the Ground layer (8) are meant to register.
            p.playerMask = 1 << Ground;
            ground = Box("ground", 0, -1, Ground);
        });
        Rigidbody2D body = p.GetComponent<Rigidbody2D>();
        Input.SetAxis("Horizontal", -1);
        Input.SetButton("Jump", true);
        Host.Step(2);
        // After two steps of holding left and Jump, the expected velocity is -10 across and 10 up.
        Assert.Equal(new Vector2(-10, 10), body.velocity);
        // With the ground switched off, the feet point finds nothing. The y speed must therefore
        // stay at 10 rather than gain a second jump.
        ground.gameObject.SetActive(false);
        Input.SetButton("Jump", false);
        // Releasing and pressing again before the step makes this a fresh press rather than a held
        // button.
        Input.SetButton("Jump", true);
        Host.Step();
        Assert.Equal(10f, body.velocity.y);
        // A press in a frame with no physics step still jumps.
        ground.gameObject.SetActive(true);
        // At half time scale, the single Host.Step runs no physics step. Vertical speed going from
        // 10 to 20 shows that the press was kept and applied once.
        Time.timeScale = 0.5f;
        Input.SetButton("Jump", false);
        Input.SetButton("Jump", true);
        Host.Step();
        Assert.Equal(20f, body.velocity.y);
        BoxCollider2D lift = Box("lift", 0, -1, 0, "movingPlatform");
        // Collision messages are sent by hand. A stay on the movingPlatform-tagged box parents the
        // player to it, and an exit clears the parent.
        p.SendMessage("OnCollisionStay2D", new Collision2D(lift));
        Assert.Same(lift.transform, p.transform.parent);
        p.SendMessage("OnCollisionExit2D", new Collision2D(lift));
        Assert.Null(p.transform.parent);
    }

    /// <summary>
    /// Builds a mobile player that is either grounded or in the air. The ground box at y = -1.5
    /// spans -2 to -1, so the lower check point (y -1.1) lies inside it and the upper point (y
    /// -0.9) does not.
    /// </summary>
    static playerControllerv2Mobile Mobile(bool grounded)
    {
        playerControllerv2Mobile p = null;
        Host.Build(() =>
        {
            p = Make.Add<playerControllerv2Mobile>("player");
            p.gameObject.AddComponent<Rigidbody2D>();
            p.gameObject.AddComponent<Animator>();
            p.point1 = At("p1", -0.5f, -0.9f, p.transform);
            p.point2 = At("p2", 0.5f, -1.1f, p.transform);
            (p.playerMask, p.maxTime) = (1 << Ground, 0.09f);
            if (grounded) Box("ground", 0, -1.5f, Ground);
        });
        // One frame runs here so that every test starts from a scene that has already been
        // stepped.
        Host.Step();
        return p;
    }

    [Fact]
    public void MobilePlayerRunsJumpsOncePushesWhileCarryingAndStopsWhileTalking()
    {
        playerControllerv2Mobile p = Mobile(true);
        Rigidbody2D body = p.GetComponent<Rigidbody2D>();
        Animator anim = p.GetComponent<Animator>();
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Run(0.4f);
        // One grounded jump while holding right leaves the velocity at (0.2, 0.8).
        Assert.Equal(0.2f, body.velocity.x, 4);
        Assert.Equal(0.8f, body.velocity.y, 4);
        Assert.True(anim.GetBool("Moving") && anim.GetBool("Jump"));
        CrossPlatformInputManager.SetButtonUp("Jump");
        // Jump is released and 0.6 s passes before the next press, so the next press starts clear
        // of the first one.
        Host.Run(0.6f);
        PlayerStats.carrying = true;
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Run(0.4f);
        // While carrying, holding Jump for 0.4 s is expected to add 5 × 1.4 = 7 on top of the 0.8
        // left from before, giving 7.8.
        Assert.Equal(0.8f + 5 * 1.4f, body.velocity.y, 3);
        CrossPlatformInputManager.SetButtonUp("Jump");
        // One frame with Jump released comes before carrying is cleared, so the next press is a
        // new one.
        Host.Step();
        PlayerStats.carrying = false;
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Run(0.4f);
        // Without carrying, a press adds a single 0.8, giving 1.6 + 7 = 8.6.
        Assert.Equal(1.6f + 5 * 1.4f, body.velocity.y, 3);
        CrossPlatformInputManager.SetButtonUp("Jump");
        Host.Run(0.6f);
        PlayerStats.carrying = true;
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Run(0.4f);
        // Carrying again adds another 7, giving 1.6 + 14 = 15.6.
        Assert.Equal(1.6f + 10 * 1.4f, body.velocity.y, 3);
        PlayerStats.isTalking = true;
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Host.Step();
        // While talking, the leftward input is ignored, x stays at 0.2 and Moving turns off.
        Assert.Equal(0.2f, body.velocity.x, 4);
        Assert.False(anim.GetBool("Moving"));
    }

    /// <summary>
    /// Expected speeds are 0.2 on the ground, 0.1 on a ladder in the air, and 0.18 in the other two
    /// cases, including grounded on a ladder.
    /// </summary>
    [Theory]
    [InlineData(true, false, 0.2f)]
    [InlineData(false, true, 0.1f)]
    [InlineData(false, false, 0.18f)]
    [InlineData(true, true, 0.18f)]
    public void MobileSpeedIsFullOnGroundHalfOnALadderAndLessInTheAir(bool ground, bool ladder, float speed)
    {
        // Set before the build, so the ladder flag is already in force for the first frame.
        PlayerStats.onLadder = ladder;
        playerControllerv2Mobile p = Mobile(ground);
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        CrossPlatformInputManager.SetButtonDown("Jump");
        Host.Step();
        Vector2 v = p.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(-speed, v.x, 4);
        // Vertical speed is 0.8 only when a jump could start from the ground. The x scale of -1
        // shows the player turned to face left.
        Assert.Equal(ground ? 0.8f : 0f, v.y, 4);
        Assert.Equal(-1f, p.transform.localScale.x);
    }

    /// <summary>The player at the origin facing right, a Grabbable box on the floor one unit ahead.</summary>
    static (PushPullControl, BoxBehavior) Yard()
    {
        PushPullControl p = null;
        BoxBehavior box = null;
        Host.Build(() =>
        {
            p = Make.Add<PushPullControl>("player");
            p.gameObject.AddComponent<Rigidbody2D>();
            // The hold point sits 1.5 above the player. A carried box is expected to be moved
            // exactly there, to (0, 1.5, 0).
            p.holdpoint = At("hold", 0, 1.5f, p.transform);
            (p.distance, p.layMask, p.notBox, p.throwForce) = (2, 1 << Boxes, 1 << Walls, 5);
            // The box sits on the Boxes layer, one unit ahead of the player, within the reach
            // distance of 2.
            box = Box("box", 1, 0, Boxes, "Grabbable").gameObject.AddComponent<BoxBehavior>();
            box.gameObject.AddComponent<Rigidbody2D>();
            // The joint starts disabled. A grab is expected to enable it and connect it to the
            // player's body.
            box.gameObject.AddComponent<FixedJoint2D>().enabled = false;
            box.point1 = At("b1", -0.5f, -0.5f, box.transform);
            box.point2 = At("b2", 0.5f, -0.7f, box.transform);
            box.boxMask = 1 << Ground;
            // A 20-unit-wide floor on the Ground layer, placed under both the player and the box.
            Box("floor", 0, -1, Ground).size = new Vector2(20, 1);
        });
        Host.Step();
        return (p, box);
    }

    /// <summary>
    /// Presses Grab with X and any other button with Z, or with the on-screen button through Tap. A
    /// key is held for one step and released without a further step, whereas Tap adds a release
    /// frame.
    /// </summary>
    static void Press(bool key, string button)
    {
        if (!key) Tap(button);
        else
        {
            Input.SetKey(button == "Grab" ? KeyCode.X : KeyCode.Z, true);
            Host.Step();
            Input.SetKey(button == "Grab" ? KeyCode.X : KeyCode.Z, false);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void PlayerGrabsAndPushesThenCarriesAndThrowsTheBox(bool keys)
    {
        (PushPullControl p, BoxBehavior box) = Yard();
        FixedJoint2D joint = box.GetComponent<FixedJoint2D>();
        Press(keys, "Grab");
        Assert.True(joint.enabled && box.beingPushed && PlayerStats.grabbed);
        Assert.Same(p.GetComponent<Rigidbody2D>(), joint.connectedBody);
        // While the box is grabbed, moving it to x = 2 is expected to stick.
        box.transform.position = new Vector3(2, 0, 0);
        Host.Step();
        Press(keys, "Grab");
        Assert.False(joint.enabled || box.beingPushed || PlayerStats.grabbed);
        box.transform.position = new Vector3(3, 0, 0);
        Host.Step();
        // After release, moving the box to 3 is expected to be undone on the next step, leaving it
        // at 2.
        Assert.Equal(2f, box.transform.position.x);
        Press(keys, "throw");
        // The first throw press lifts the box to the hold point and keeps the joint enabled while
        // carrying.
        Assert.Equal(new Vector3(0, 1.5f, 0), box.transform.position);
        Assert.True(PlayerStats.carrying && joint.enabled);
        Press(keys, "throw");
        Assert.False(PlayerStats.carrying || joint.enabled || box.beingPushed);
        // The second press throws the box. With a throwForce of 5, the expected velocity is (5,
        // 15).
        Assert.Equal(new Vector2(5, 15), box.GetComponent<Rigidbody2D>().velocity);
    }

    [Fact]
    public void CarryingNeedsAFreeHoldPointNoGrabAndABoxInFront()
    {
        (PushPullControl p, BoxBehavior box) = Yard();
        // A Walls-layer box at the hold point blocks picking up, so the first throw press leaves
        // carrying off.
        BoxCollider2D wall = Box("wall", 0, 1.5f, Walls);
        Tap("throw");
        Assert.False(PlayerStats.carrying);
        wall.gameObject.SetActive(false);
        // While the box is grabbed, a throw press must not start carrying either.
        Tap("Grab");
        Tap("throw");
        Assert.False(PlayerStats.carrying);
        Tap("Grab");
        // Grab is released first. Then, facing left, the box is behind the player, so neither
        // throw nor Grab reaches it and it stays at x = 1.
        p.transform.localScale = new Vector3(-1, 1, 1);
        Tap("throw");
        Tap("Grab");
        Assert.False(PlayerStats.carrying || PlayerStats.grabbed);
        Assert.Equal(1f, box.transform.position.x);
    }

    [Fact]
    public void GrabControllerHoldsTheBoxAndThrowsItOnTheSecondPress()
    {
        GrabController g = null;
        Host.Build(() =>
        {
            g = Make.Add<GrabController>("player");
            // The hold point is offset (0.5, 1) from the player, so a held box is expected to
            // follow the player's position plus that offset.
            g.holdpoint = At("hold", 0.5f, 1, g.transform);
            (g.distance, g.laymask, g.notBox, g.throwForce) = (2, 1 << Boxes, 1 << Walls, 5);
        });
        // The box is added after the build, one unit in front of the player.
        Transform box = Box("box", 1, 0, Boxes, "Grabbable").transform;
        box.gameObject.AddComponent<Rigidbody2D>();
        Tap("throw");
        Assert.True(g.grabbed);
        g.transform.position = new Vector3(3, 0, 0);
        Host.Step();
        // Moving the player to x = 3 brings the held box to 3.5, 1.
        Assert.Equal(new Vector3(3.5f, 1, 0), box.position);
        // A wall at the hold point makes the next throw press keep the box grabbed.
        BoxCollider2D wall = Box("wall", 3.5f, 1, Walls);
        Tap("throw");
        Assert.True(g.grabbed);
        wall.gameObject.SetActive(false);
        Tap("throw");
        Assert.False(g.grabbed);
        // With the wall gone, the press throws the box at (5, 5) for a throwForce of 5.
        Assert.Equal(new Vector2(5, 5), box.GetComponent<Rigidbody2D>().velocity);
    }

    [Theory]
    [InlineData(SwitchActi.LessonState.Lesson1)]
    [InlineData(SwitchActi.LessonState.Lesson12)]
    public void TalkAtTheSwitchTurnsItOnOnce(SwitchActi.LessonState lesson)
    {
        SwitchActi s = null;
        Host.Build(() =>
        {
            Make.Audio("switch");
            s = Make.Add<SwitchActi>("switch");
            s.gameObject.AddComponent<SpriteRenderer>();
            (s.spriteImage, s.lightHolder, s.myLesson) = (new[] { Make.Sprite("on") }, Make.Obj("lights", null, false), lesson);
        });
        SpriteRenderer sprite = s.GetComponent<SpriteRenderer>();
        BoxCollider2D player = Box("player", 0, 0, 0, "Player");
        // A Player-tagged stay is sent before Talk is pressed. The later stays decide whether the
        // switch turns on.
        s.SendMessage("OnTriggerStay2D", player);
        CrossPlatformInputManager.SetButtonDown("Talk");
        Host.Step();
        CrossPlatformInputManager.SetButtonUp("Talk");
        // A stay from an NPC-tagged collider must not turn the switch on.
        s.SendMessage("OnTriggerStay2D", Box("npc", 0, 0, 0, "NPC"));
        Assert.Null(sprite.sprite);
        s.SendMessage("OnTriggerStay2D", player);
        Assert.Equal("on", sprite.sprite.name);
        bool twelve = lesson == SwitchActi.LessonState.Lesson12;
        // Lights and the switch sound are expected only for Lesson12, while the sprite change
        // happens for both lessons.
        Assert.Equal(twelve, s.lightHolder.activeSelf);
        Assert.Equal(twelve, Make.Playing("switch"));
        // The sprite is cleared and then stayed on again. Because it remains null, the switch acts
        // only once.
        sprite.sprite = null;
        s.SendMessage("OnTriggerStay2D", player);
        Assert.Null(sprite.sprite);
    }

    [Fact]
    public void DraggingOneFingerOverLettersCollectsTheirText()
    {
        rayControl r = null;
        Host.Build(() =>
        {
            // The main camera is tagged so that touch positions can be turned into rays.
            Make.Add<Camera>("camera").tag = "MainCamera";
            (r = Make.Add<rayControl>()).charList = new List<string>();
            // Only R and T are trigger colliders with the letter tag. O is not a trigger, and B
            // lacks the tag.
            foreach (var (text, x, trigger, tag) in new[] { ("R", 0, true, "letter"), ("O", 2, false, "letter"), ("B", 4, true, "Untagged"), ("T", 6, true, "letter") })
            {
                BoxCollider2D letter = Box(text, x, 0, 0, tag);
                letter.isTrigger = trigger;
                letter.gameObject.AddComponent<TextMesh>().text = text;
            }
        });
        // Replaces all current touches with the given number of identical touches at (x, 0).
        void Finger(float x, TouchPhase phase, int fingers = 1) =>
            Input.SetTouches(Enumerable.Repeat(new Touch { position = new Vector2(x, 0), phase = phase }, fingers).ToArray());
        Finger(0, TouchPhase.Began);
        Host.Step();
        // A two-finger drag over R comes before the one-finger drag, and R still ends up in the
        // list only once.
        Finger(0, TouchPhase.Moved, 2);
        Host.Step();
        // Two physics steps a frame still take each letter once.
        Time.timeScale = 2;
        foreach (float x in new[] { 0, 2, 4, 6, 8 })
        {
            Finger(x, TouchPhase.Moved);
            Host.Step();
        }
        // The x = 8 position has no letter, so the expected list is R then T.
        Assert.Equal(new[] { "R", "T" }, r.charList);
    }
}
