/*
 * Tests the jetpack lesson. Scene builds the controller with a Timer and a flowchart, and the
 * player carlo with a Rigidbody2D, an Animator, a child sprite, one checkpoint, feet points and a
 * booster effect, followed by a camera. It then starts the game with the given time limit. Input
 * comes from Input.SetButton and CrossPlatformInputManager. The tests cover flight and flipping,
 * landing, key and exit triggers, the quest panel, hazards and the timer.
 */
using Fungus;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Kind = JetPackTrigger.State;

public class ActionJetpackTests : EngineTest
{
    JetpackCarlo carlo;
    JetpackGameController game;
    Flowchart fl;
    Rigidbody2D body;

    void Scene(float time)
    {
        Host.Build(() =>
        {
            Make.Audio("booster", "Correct");
            game = Make.Add<JetpackGameController>("GameController");
            game.gameObject.AddComponent<Timer>().timerText = Make.Text("timer");
            game.fl = fl = Make.Flowchart("OpeningRemarks", "Closing", "timeOut");
            game.MissionPanel = Make.Obj("mission");
            game.promptPanel = Make.Obj("prompt", null, false);
            game.missionText = Make.Text();
            game.setTime = time;
            game.startPanel = Make.Obj("startPanel");
            carlo = ActionKit.Body<JetpackCarlo>("jetpackCarlo", "Player");
            body = carlo.gameObject.AddComponent<Rigidbody2D>();
            carlo.gameObject.AddComponent<Animator>();
            Make.Obj("sprite", carlo.transform);
            Make.Add<CameraFollow>("camera").player = carlo.gameObject;
            carlo.checkpoints = new[] { Make.Obj("checkpoint") };
            carlo.checkpoints[0].transform.position = new Vector3(-5, 1, 0);
            Host.Set(carlo, "boosterPower", 500);
            Host.Set(carlo, "speed", 300);
            carlo.numOfItems = 2;
            // The ground mask is layer 8; the landing check relies on the ground body placed on
            // that layer.
            carlo.playerMask = 1 << 8;
            // Both feet points share one transform.
            carlo.point1 = carlo.point2 = Make.Obj("feet").transform;
            carlo.boosterEffect = Make.Add<ParticleSystem>("boosterEffect").gameObject;
            carlo.popDead = carlo.starPop = Make.Obj("pop");
            carlo.myCondition = JetpackCarlo.condition.Alive;
        });
        Host.Step();
        game.startGame();
    }

    static JetPackTrigger Trigger(Kind kind) => ActionKit.Body<JetPackTrigger>(kind.ToString()).With(t => t.myState = kind);

    static void Press(string button)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        // Down and up are both set before the single frame runs.
        CrossPlatformInputManager.SetButtonUp(button);
        Host.Step();
    }

    [Fact]
    public void BoosterLiftsInputMovesAndFlipsLandingSilencesTheBooster()
    {
        Scene(100);
        Input.SetButton("Jump", true);
        Host.Step();
        ActionKit.Near(10, body.velocity.y);
        Assert.True(Make.Playing("booster"));
        Input.SetButton("Jump", false);
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        Host.Step();
        // Holding left gives an x velocity of about -6 and mirrors both the body and its first
        // child by x scale -1.
        ActionKit.Near(-6, body.velocity.x);
        Assert.Equal(-1, carlo.transform.localScale.x);
        Assert.Equal(-1, carlo.transform.GetChild(0).localScale.x);
        Assert.True(carlo.GetComponent<Animator>().GetBool("isFlying"));
        // A body on layer 8, matching playerMask, counts as ground and ends flight.
        ActionKit.Body("ground").gameObject.layer = 8;
        Host.Step();
        Assert.False(Make.Playing("booster"));
        Assert.False(carlo.boosterEffect.GetComponent<ParticleSystem>().isPlaying);
        Assert.False(carlo.GetComponent<Animator>().GetBool("isFlying"));
    }

    [Fact]
    public void KeysCountOnceEachAndTheExitWithAllKeysFinishesOnce()
    {
        ActionKit.AtLesson3();
        Scene(100);
        JetPackTrigger exit = Trigger(Kind.Exit), key = Trigger(Kind.Key);
        // Entering the exit with no keys does not finish the lesson, and the second entry of the
        // same key counts once.
        ActionKit.Enter(exit, carlo);
        ActionKit.Enter(key, carlo);
        ActionKit.Enter(key, carlo);
        Host.Run(2.1f);
        Assert.Null(GameObject.Find("Key"));
        Press("Quest");
        Assert.Equal("1/2", game.missionText.text);
        // Opening the quest panel pauses time and moves the panel to its parent's origin; OkQuest
        // resumes time.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Vector3.zero, game.MissionPanel.transform.localPosition);
        Press("OkQuest");
        Assert.Equal(1, Time.timeScale);
        ActionKit.Enter(Trigger(Kind.Key), carlo);
        ActionKit.Enter(exit, carlo);
        // A second exit entry after finishing must not run Closing again.
        ActionKit.Enter(exit, carlo);
        Assert.Equal(new[] { "OpeningRemarks", "Closing" }, fl.executedBlocks);
        Assert.Equal(4, PlayerPrefs.GetInt("LessonNumber"));
        Assert.True(game.GetComponent<Timer>().finished);
    }

    [Fact]
    public void HazardRespawnsAtTheFirstCheckpointAndTheTimerRunsOut()
    {
        Scene(1);
        carlo.transform.position = new Vector3(7, 3, 0);
        ActionKit.Enter(Trigger(Kind.Hazardous), carlo);
        // A hazard moves the player to the first checkpoint.
        Assert.Equal(carlo.checkpoints[0].transform.position, carlo.transform.position);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Host.Step();
        // After the hazard, horizontal input moves nothing.
        Assert.Equal(0, body.velocity.x);
        // With a one-second limit, the timer runs timeOut by 1.1 seconds.
        Host.Run(1.1f);
        Assert.Equal(new[] { "OpeningRemarks", "timeOut" }, fl.executedBlocks);
    }
}
