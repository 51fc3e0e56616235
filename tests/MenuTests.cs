/*
 * Covers the menu, progress and sound scripts by building each scene in code, loading it through
 * SceneManager and pressing its buttons as a player would. Drill codes, scores and account data go
 * through PlayerPrefs, which each test starts empty, and outcomes are read back from flowchart
 * blocks, saved prefs, static game state, playing sounds and the camera position. DrillMenu and
 * Background build scenes shared by several tests, and the companion app test reads its package
 * name out of OpeningAPP's source so the assert follows what the script holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Fungus;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs B1 to B12: menus, progress and sound.</summary>
public class MenuTests : EngineTest
{
    /// <summary>Adds a scene, loads it and runs its first frame (Awake, Start, Update).</summary>
    static void Load(Action build, string name = "Scene")
    {
        Host.AddScene(name, build);
        SceneManager.LoadScene(name);
        Host.Step();
    }

    /// <summary>
    /// Grades 4 and 6 run their G block on proceed; grade 0 has none, so SingleOrDefault yields
    /// null.
    /// </summary>
    [Theory]
    [InlineData(4, "G4")]
    [InlineData(6, "G6")]
    [InlineData(0, null)]
    public void PromptPausesAndProceedLeavesForTheGradesBlock(int grade, string block)
    {
        PlayerStats.grade = grade;
        PromptController pc = null;
        GameObject manager = null;
        Load(() =>
        {
            pc = Make.Add<PromptController>();
            pc.promptPanel = Make.Obj("prompt", null, false);
            pc.fl = Make.Flowchart("G4", "G5", "G6");
            manager = Make.Obj("GameManager");
        });
        // A copy of the GameManager made after loading; proceed should destroy it and leave the
        // scene's own object, and the step after proceed lets the destroy take effect.
        GameObject spawned = UnityEngine.Object.Instantiate(manager);
        pc.prompt();
        Assert.True(pc.promptPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        pc.prompt();
        Assert.False(pc.promptPanel.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        // Reopening the prompt before proceed checks that leaving also restores time from 0 to 1.
        pc.prompt();
        pc.proceed();
        Host.Step();
        Assert.Equal(1f, Time.timeScale);
        Assert.True(spawned == null);
        Assert.False(manager == null);
        Assert.Equal(block, pc.fl.executedBlocks.SingleOrDefault());
    }

    // ---- B2 drill menu: thirteen drill buttons, the code field and its submit button ----

    DrillControl menu;
    Button submit;

    /// <summary>
    /// Thirteen buttons D1 to D13, each wired to showPassword with itself, and a submit button
    /// wired to unlockDrills.
    /// </summary>
    void DrillMenu() => Load(() =>
    {
        Make.Audio("butClick", "Launch", "Correct", "invalid");
        menu = Make.Add<DrillControl>();
        menu.fl = Make.Flowchart("ShowPassword", "HidePasswordPanel", "QuizgameInstruction", "JigsawInstruction", "MemoryGame");
        menu.buttons = Enumerable.Range(1, 13).Select(i => Make.Button("D" + i)).ToArray();
        foreach (Button b in menu.buttons) b.onClick.AddListener(() => menu.showPassword(b));
        menu.tf = Make.Add<InputField>("code");
        menu.warning = Make.Text("warning");
        submit = Make.Button("submit");
        submit.onClick.AddListener(menu.unlockDrills);
    });

    /// <summary>
    /// Puts a code in the field and presses submit.
    /// </summary>
    void Type(string code)
    {
        menu.tf.text = code;
        submit.onClick.Invoke();
    }

    [Fact]
    public void LockedDrillUnlocksWithItsCodeThenLaunches()
    {
        PlayerStats.grade = 4;
        DrillMenu();
        // A code typed before any drill is chosen is rejected as invalid rather than incorrect.
        Type("ch1d15");
        Assert.Equal("Invalid Password", menu.warning.text);
        Button d1 = menu.buttons[0];
        // Choosing locked D1 disables every drill button and runs ShowPassword.
        d1.onClick.Invoke();
        Assert.DoesNotContain(menu.buttons, b => b.interactable);
        Assert.Equal("ShowPassword", menu.fl.executedBlocks.Last());
        // A wrong code for the chosen drill keeps D1 disabled.
        Type("ch1d24");
        Assert.Equal("Incorrect Password", menu.warning.text);
        Assert.False(d1.interactable);
        // D1's code re-enables all buttons, plays Correct and stores D1 as unlocked, which Reload
        // reads back from the saved prefs.
        Type("ch1d15");
        Assert.All(menu.buttons, b => Assert.True(b.interactable));
        Assert.True(Make.Playing("Correct"));
        PlayerPrefs.Reload();
        Assert.Equal("unlocked", PlayerPrefs.GetString("D1"));
        Assert.Null(DrillStatic.drillName);
        // Once D1 is unlocked the same button launches it: it sets the drill name, hides the
        // password panel, starts the quiz instructions and plays Launch.
        d1.onClick.Invoke();
        Assert.Equal("D1", DrillStatic.drillName);
        Assert.Equal(new[] { "ShowPassword", "HidePasswordPanel", "QuizgameInstruction" }, menu.fl.executedBlocks);
        Assert.True(Make.Playing("Launch"));
    }

    /// <summary>
    /// At grade 4, D6 and D7 open the jigsaw at levels 1 and 2; at grade 5, D6 opens the memory
    /// game and leaves the level at 0.
    /// </summary>
    [Theory]
    [InlineData(4, "D6", "ch2d25", "JigsawInstruction", 1)]
    [InlineData(4, "D7", "ch2d24", "JigsawInstruction", 2)]
    [InlineData(5, "D6", "ch2d25", "MemoryGame", 0)]
    public void LaunchRunsTheGradesGame(int grade, string drill, string code, string block, int level)
    {
        PlayerStats.grade = grade;
        DrillMenu();
        Button b = menu.buttons.Single(x => x.name == drill);
        b.onClick.Invoke();
        Type(code);
        // Reset so the assert sees only the level this launch sets.
        NewJigsawController.jigsawLevel = 0;
        b.onClick.Invoke();
        Assert.Equal(block, menu.fl.executedBlocks.Last());
        Assert.Equal(level, NewJigsawController.jigsawLevel);
    }

    [Fact]
    public void SampleGradeOffersOnlyTwoDrillsAndStartsD1WithoutCode()
    {
        DrillMenu();
        // Grade 0 enables only the first and last drills, and D1 starts at once with no code step.
        Assert.Equal(new[] { 0, 12 }, Enumerable.Range(0, 13).Where(i => menu.buttons[i].interactable));
        menu.buttons[0].onClick.Invoke();
        Assert.Equal("D1", DrillStatic.drillName);
        Assert.Equal("QuizgameInstruction", menu.fl.executedBlocks.Single());
    }

    [Theory]
    [InlineData(4, 8, "7/5", "-")]
    [InlineData(5, 9, "7/8", "4/10")]
    [InlineData(6, 10, "7/9", "4/10")]
    public void ScoreBoardShowsSavedScoresAgainstTheGradesMaxima(int grade, int slot, string shown, string d30)
    {
        PlayerStats.grade = grade;
        // Slot is zero based, so slot 8 saves under D9score and D9DT; each row expects 7 over that
        // grade's maximum, such as 7/5 at grade 4.
        PlayerPrefs.SetInt("D" + (slot + 1) + "score", 7);
        PlayerPrefs.SetString("D" + (slot + 1) + "DT", "2024/03/01 10:00");
        PlayerPrefs.SetInt("D23score", 5);
        PlayerPrefs.SetString("D23DT", "2024/03/02 09:30");
        PlayerPrefs.SetInt("D28score", 8);
        PlayerPrefs.SetInt("D29score", 9);
        // D28 to D30 show their scores out of 10, except D30 at grade 4, which keeps its dash;
        // drills with nothing saved, such as D1, keep the dash too.
        PlayerPrefs.SetInt("D30score", 4);
        scoreBoardScript board = null;
        Load(() =>
        {
            Make.Audio("Launch");
            board = Make.Add<scoreBoardScript>();
            board.drillsScore = Enumerable.Range(0, 30).Select(i => Make.Text("score", "-")).ToArray();
            board.drillsDate = Enumerable.Range(0, 30).Select(i => Make.Text("date", "-")).ToArray();
            board.fl = Make.Flowchart("G4", "G5", "G6");
        });
        Assert.Equal(shown, board.drillsScore[slot].text);
        Assert.Equal("2024/03/01 10:00", board.drillsDate[slot].text);
        Assert.Equal("-", board.drillsScore[0].text);
        Assert.Equal("2024/03/02 09:30", board.drillsDate[22].text);
        Assert.Equal(new[] { "8/10", "9/10", d30 }, board.drillsScore.Skip(27).Select(t => t.text));
        // back plays Launch and runs the block of the current grade.
        board.back();
        Assert.True(Make.Playing("Launch"));
        Assert.Equal("G" + grade, board.fl.executedBlocks.Single());
    }

    [Fact]
    public void NewAccountIsSavedAndChapterOneReadBack()
    {
        // Stale progress that setEverything is expected to reset.
        Chapter1StaticController.CurrentLesson = 4;
        Chapter1StaticController.currentStar[0] = 3;
        AccountSetter account = null;
        Load(() => account = Make.Add<AccountSetter>());
        // Saves the name with firstLogged 1, puts the lesson back to 1 and clears the first four
        // stars.
        account.setEverything("Mara");
        PlayerPrefs.Reload();
        Assert.Equal("Mara", PlayerPrefs.GetString("username"));
        Assert.Equal(1, PlayerPrefs.GetInt("firstLogged"));
        Assert.Equal(1, Chapter1StaticController.CurrentLesson);
        Assert.Equal(new int[4], Chapter1StaticController.currentStar.Take(4));
        PlayerPrefs.SetInt("ch1l2Star", 3);
        PlayerPrefs.SetInt("ch1l3Score", 80);
        PlayerPrefs.SetInt("ch1Lesson", 3);
        // setChapter1 reads lesson n's keys into index n - 1: ch1l2Star into currentStar[1] and
        // ch1l3Score into lessonScore[2], while ch1Lesson becomes CurrentLesson.
        account.setChapter1();
        Assert.Equal(3, Chapter1StaticController.currentStar[1]);
        Assert.Equal(80, Chapter1StaticController.lessonScore[2]);
        Assert.Equal(3, Chapter1StaticController.CurrentLesson);
    }

    [Fact]
    public void ChosenRangerSpawnsAtTheCheckpointAndTheCameraFollowsIt()
    {
        CharacterSelectController sel = null;
        CameraFollow cam = null;
        Button raider = null, bird = null, raptor = null, go = null;
        Load(() =>
        {
            sel = Make.Add<CharacterSelectController>();
            (sel.charPanel, sel.statsPanel) = (Make.Obj("charPanel"), Make.Obj("statsPanel"));
            sel.imageDisplay = new[] { Make.Obj("raiderImage"), Make.Obj("birdImage"), Make.Obj("raptorImage") };
            sel.status = new[] { Make.Text("speed"), Make.Text("balance"), Make.Text("strength") };
            sel.rangerForm = new[] { Make.Obj("RaiderForm"), Make.Obj("BirdForm"), Make.Obj("RaptorForm") };
            // One checkpoint at (8, 2, 0), where each chosen form should appear.
            sel.checkpoints = new[] { Make.Obj("checkpoint") };
            sel.checkpoints[0].transform.position = new Vector3(8, 2, 0);
            cam = Make.Add<CameraFollow>("Main Camera");
            cam.transform.position = new Vector3(0, 0, -10);
            (cam.player, cam.smoothX, cam.smoothY) = (Make.Obj("start"), 0.1f, 0.1f);
            cam.player.transform.position = new Vector3(0, -1, 0);
            (cam.camState, cam.bounds) = (CameraFollow.cameraState.Drill, true);
            (cam.minCamPos, cam.maxCamPos) = (new Vector3(-5, -5, -10), new Vector3(6, 5, -10));
            // Camera bounds run from -5 to 6 in x and from -5 to 5 in y.
            sel.mainCam = cam.gameObject;
            (raider, bird, raptor, go) = (Make.Button("Raider"), Make.Button("Bird"), Make.Button("Raptor"), Make.Button("Continue"));
            raider.onClick.AddListener(() => sel.charClick(raider));
            bird.onClick.AddListener(() => sel.charClick(bird));
            raptor.onClick.AddListener(() => sel.charClick(raptor));
            go.onClick.AddListener(sel.charSelected);
        });
        // Clicking a form fills the three stat texts and shows only that form's image.
        bird.onClick.Invoke();
        Assert.Equal(new[] { "Speed: 50", "Balance: 100", "Strength: 50" }, sel.status.Select(t => t.text));
        Assert.Equal(new[] { false, true, false }, Make.Lit(sel.imageDisplay));
        raptor.onClick.Invoke();
        Assert.Equal("Speed: 100", sel.status[0].text);
        Assert.Equal(new[] { false, false, true }, Make.Lit(sel.imageDisplay));
        raider.onClick.Invoke();
        (sel.part1, sel.part2, sel.part3) = (6, 1, 1);
        go.onClick.Invoke();
        Assert.Equal("start", cam.player.name);
        Assert.True(raider.interactable);
        sel.part2 = 3;
        go.onClick.Invoke();
        Assert.Equal("RaiderForm(Clone)", cam.player.name);
        Assert.Equal(new Vector3(8, 2, 0), cam.player.transform.position);
        Assert.False(raider.interactable);
        // Choosing the raptor afterwards spawns a second clone, which the camera now follows, and
        // hides both panels.
        raptor.onClick.Invoke();
        go.onClick.Invoke();
        GameObject ranger = cam.player;
        Assert.Equal("RaptorForm(Clone)", ranger.name);
        Assert.Equal(new Vector3(8, 2, 0), ranger.transform.position);
        Assert.False(raptor.interactable);
        Assert.Equal(new[] { false, false }, Make.Lit(sel.charPanel, sel.statsPanel));
        Host.Run(2);
        // The ranger is at x 8 but the camera stops at the bound of 6; y settles at 3 within two
        // decimals and z keeps -10.
        Assert.Equal(6f, cam.transform.position.x);
        Assert.Equal(3f, cam.transform.position.y, 2);
        Assert.Equal(-10f, cam.transform.position.z);
        Vector3 still = cam.transform.position;
        // While isTalking is set, the camera holds still even though the ranger moved to the
        // origin.
        PlayerStats.isTalking = true;
        ranger.transform.position = Vector3.zero;
        Host.Run(1);
        Assert.Equal(still, cam.transform.position);
    }

    [Fact]
    public void StageSwitcherLoadsTheNamedScene()
    {
        // A ScriptableObject, so it is created outside any scene.
        var stage = ScriptableObject.CreateInstance<StageSwitcher>();
        stage.sceneName = "Lesson2";
        Button go = null;
        Load(() => (go = Make.Button("go")).onClick.AddListener(stage.moveToScene), "Map");
        // Added after Map is loaded; the click and one step make Lesson2 active, build its ground
        // and unload the button.
        Host.AddScene("Lesson2", () => Make.Obj("lesson2 ground"));
        go.onClick.Invoke();
        Host.Step();
        Assert.Equal("Lesson2", SceneManager.GetActiveScene().name);
        Assert.NotNull(GameObject.Find("lesson2 ground"));
        Assert.Null(GameObject.Find("go"));
    }

    /// <summary>
    /// Lessons 1 and 4 take the two title sprites; lesson 2 has none, so the image keeps its scene
    /// sprite.
    /// </summary>
    [Theory]
    [InlineData(1, "title1")]
    [InlineData(4, "title4")]
    [InlineData(2, "scene")]
    public void LessonTitleShowsTheLessonsImage(int lesson, string sprite)
    {
        PlayerStats.LessonNumber = lesson;
        LessonTitleHub hub = null;
        Load(() =>
        {
            hub = Make.Add<LessonTitleHub>();
            hub.img = Make.Add<Image>("title");
            hub.img.sprite = Make.Sprite("scene");
            hub.imgSprites = new[] { Make.Sprite("title1"), Make.Sprite("title4") };
        });
        Assert.Equal(sprite, hub.img.sprite.name);
    }

    // ---- B8 to B12: sound, timer, dialogue, companion app ----

    [Fact]
    public void AudioManagerPlaysAndStopsNamedSounds()
    {
        Load(() => Make.Audio("Launch", "Correct"));
        AudioManager.instance.Play("Launch");
        Assert.True(Make.Playing("Launch"));
        Assert.False(Make.Playing("Correct"));
        AudioManager.instance.Stop("Launch");
        Assert.False(Make.Playing("Launch"));
        // An unknown name logs the warning and starts nothing.
        AudioManager.instance.Play("Nope");
        Assert.Equal((LogType.Warning, "Sound: Nope not found"), Debug.logs.Last());
        Assert.DoesNotContain(AudioManager.instance.sounds, s => s.source.isPlaying);
    }

    /// <summary>
    /// Rows say whether the manager from the first load survives a reload for that grade and drill:
    /// D4 at grade 4 and D5 at grades 5 and 6 keep it.
    /// </summary>
    [Theory]
    [InlineData(4, "D4", true)]
    [InlineData(4, "D5", false)]
    [InlineData(5, "D5", true)]
    [InlineData(6, "D5", true)]
    [InlineData(6, "D6", false)]
    public void AudioManagerOutlivesReloadsOnlyForItsDrills(int grade, string drill, bool kept)
    {
        PlayerStats.grade = grade;
        DrillStatic.drillName = drill;
        AudioManager made = null;
        Load(() => made = Make.Audio("Launch"), "Quiz");
        // made is reassigned when the reload rebuilds the scene, so the first manager is held
        // here.
        AudioManager first = made;
        SceneManager.LoadScene("Quiz");
        Host.Step();
        // When kept, the first manager survives, the rebuilt one is destroyed and instance stays
        // the first; otherwise the reverse holds.
        Assert.Equal(kept, first != null);
        Assert.Equal(!kept, made != null);
        Assert.True(AudioManager.instance == (kept ? first : made));
    }

    /// <summary>
    /// Every background and effect sound, so Heard can show that exactly the expected ones play.
    /// </summary>
    static readonly string[] Tracks = { "BGmusic", "LHBG", "plat1", "plat2", "schoolBg", "RaptorBg", "itemPick", "DoorLock" };

    static SetBG Background(int number, SetBG.setGame game)
    {
        SetBG bg = null;
        Load(() =>
        {
            Make.Audio(Tracks);
            bg = Make.Add<SetBG>();
            (bg.bgNumber, bg.myGame) = (number, game);
        });
        return bg;
    }

    static string[] Heard => Tracks.Where(Make.Playing).ToArray();

    /// <summary>
    /// bgNumber 0 to 5 picks its track in the order of Tracks.
    /// </summary>
    [Theory]
    [InlineData(0, "BGmusic")]
    [InlineData(1, "LHBG")]
    [InlineData(2, "plat1")]
    [InlineData(3, "plat2")]
    [InlineData(4, "schoolBg")]
    [InlineData(5, "RaptorBg")]
    public void SceneStartsTheTrackOfItsNumber(int number, string track)
    {
        Background(number, SetBG.setGame.others);
        Assert.Equal(new[] { track }, Heard);
    }

    [Fact]
    public void MusicGameStartsNoTrackButPlaysPickupAndLockedDoor()
    {
        // musicGame starts no track on load; its two calls play the pickup and locked-door sounds.
        SetBG bg = Background(1, SetBG.setGame.musicGame);
        Assert.Empty(Heard);
        bg.callSound();
        bg.callDoorLocked();
        Assert.Equal(new[] { "itemPick", "DoorLock" }, Heard);
    }

    [Fact]
    public void TimerCountsDownAndRestartsTheJetpackGameOnce()
    {
        Timer timer = null;
        JetpackGameController game = null;
        Load(() =>
        {
            GameObject gm = Make.Obj("GameManager");
            timer = gm.AddComponent<Timer>();
            timer.timerText = Make.Text("timer");
            game = gm.AddComponent<JetpackGameController>();
            game.fl = Make.Flowchart("OpeningRemarks", "timeOut");
            (game.setTime, game.startPanel) = (125.6f, Make.Obj("startPanel"));
        });
        // 125.6 s shows as 02:05 in whole seconds; 55.88 s later 69.72 remain, shown as 01:09,
        // then 10 s more leave 59.72, shown as 00:59, and 59.72 s more reach 00:00.
        game.startGame();
        Host.Step();
        Assert.Equal("02:05", timer.timerText.text);
        Host.Run(55.88f);
        Assert.Equal("01:09", timer.timerText.text);
        Host.Run(10);
        Assert.Equal("00:59", timer.timerText.text);
        Host.Run(59.72f);
        Assert.Equal("00:00", timer.timerText.text);
        // Another 0.4 s runs timeOut after the opening block; 181 s more add no second timeOut.
        Host.Run(0.4f);
        Assert.Equal(new[] { "OpeningRemarks", "timeOut" }, game.fl.executedBlocks);
        Host.Run(181);
        Assert.Equal(2, game.fl.executedBlocks.Count);
    }

    [Fact]
    public void TriggeredDialogueShowsInTheDialogueManager()
    {
        var lines = ScriptableObject.CreateInstance<Dialogues>();
        (lines.charName, lines.senctences) = ("Robo", new[] { "Hello!", "Let's build a ranger." });
        DialogueManager dm = null;
        Button talk = null;
        Load(() =>
        {
            dm = Make.Add<DialogueManager>();
            (dm.nameText, dm.dialogueText) = (Make.Text("name"), Make.Text("dialogue"));
            DialogueTrigger trigger = Make.Add<DialogueTrigger>();
            trigger.dialogue = lines;
            (talk = Make.Button("talk")).onClick.AddListener(trigger.TriggerDialogue);
        });
        // The trigger hands its lines to the manager, which shows the name and the sentences
        // joined by newlines.
        talk.onClick.Invoke();
        Assert.Equal("Robo", dm.nameText.text);
        Assert.Equal("Hello!\nLet's build a ranger.", dm.dialogueText.text);
    }

    /// <summary>The companion app's package, as the script names it.</summary>
    static string CompanionPackage([CallerFilePath] string here = "") =>
        Regex.Match(File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "../src/OpeningAPP.cs")), "link = \"(.+?)\"").Groups[1].Value;

    /// <summary>
    /// Without the package installed, one web page opens; once the package is listed, the same call
    /// starts it and opens no second page.
    /// </summary>
    [Fact]
    public void CompanionAppStartsWhenInstalledElseTheWebPageOpens()
    {
        OpeningAPP app = null;
        Load(() => app = Make.Add<OpeningAPP>());
        app.OpenOthers();
        Assert.Single(Application.openedURLs);
        Assert.Empty(AndroidJavaObject.startedActivities);
        AndroidJavaObject.installedPackages.Add(CompanionPackage());
        app.OpenOthers();
        Assert.Equal(new[] { CompanionPackage() }, AndroidJavaObject.startedActivities);
        Assert.Single(Application.openedURLs);
    }
}
