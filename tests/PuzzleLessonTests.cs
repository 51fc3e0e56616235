/*
 * Drives the lesson puzzles through their public methods and simulated drags: a colour-code quiz,
 * a word lock, two reorderable lists and a note sequence. It then checks shown sprites, child
 * order, sounds, pause state and saved progress. PuzzleList supplies the shared parts: a
 * five-object chain ending in a holder, items with the components a drag needs, a tagged camera
 * and a helper that plays one drag. Progress tests seed PlayerPrefs LessonNumber and set
 * PlayerStats.LessonNumber. The saved value becomes the current lesson plus one when that lesson
 * is not behind it, and is left alone otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PuzzleColorTests : EngineTest
{
    ColorGame C;

    /// <summary>
    /// Three question sprites, four wheel sprites and three answer codes. The fourth wheel is the
    /// one left showing after the last answer, and the prompt panel starts inactive.
    /// </summary>
    void Scene()
    {
        Host.Build(() =>
        {
            Make.Audio("Correct", "invalid");
            C = Make.Add<ColorGame>();
            C.codeBlocks = new[] { "q0", "q1", "q2" }.Select(Make.Sprite).ToList();
            C.colorWheels = new[] { "w0", "w1", "w2", "w3" }.Select(Make.Sprite).ToList();
            C.answerHolder = new List<string> { "#FF0000", "#00FF00", "#0000FF" };
            (C.wheelHolder, C.questionHolder, C.answerText) = (Make.Add<Image>("wheel"), Make.Add<Image>("question"), Make.Add<InputField>());
            (C.popStar, C.mainPanel, C.promptPanel) = (Make.Obj("popStar"), Make.Obj("main"), Make.Obj("prompt", null, false));
            C.fl = Make.Flowchart("G4", "G5", "G6");
        });
        Host.Step();
    }

    void Answer(string code)
    {
        C.answerText.text = code;
        C.submitAnswer();
    }

    /// <summary>
    /// Question and wheel sprite names joined, so "q0w0" reads as first question with first wheel.
    /// </summary>
    string Shown => C.questionHolder.sprite.name + C.wheelHolder.sprite.name;

    [Theory]
    [InlineData(4, 5, 6, "G4")]
    [InlineData(6, 6, 7, "G6")]
    [InlineData(5, 3, 5, "G5")]
    public void RightCodesTurnTheWheelAndTheLastEndsTheLesson(int grade, int lesson, int saved, string block)
    {
        // Grade picks the closing block: grade 4 runs G4, grade 5 runs G5 and grade 6 runs G6.
        // With 5 saved, lesson 5 saves 6, lesson 6 saves 7, and lesson 3 leaves 5.
        PlayerPrefs.SetInt("LessonNumber", 5);
        (PlayerStats.grade, PlayerStats.LessonNumber) = (grade, lesson);
        Scene();
        Assert.Equal("q0w0", Shown);
        // Each right code moves question and wheel on together, clears the field and plays
        // Correct. After the third code the fourth wheel shows and the main panel closes.
        Answer("#FF0000");
        Assert.Equal("q1w1", Shown);
        Assert.Equal("", C.answerText.text);
        Assert.True(Make.Playing("Correct"));
        Answer("#00FF00");
        Answer("#0000FF");
        Assert.Equal("w3", C.wheelHolder.sprite.name);
        Assert.False(C.mainPanel.activeSelf);
        Assert.Equal(saved, PlayerPrefs.GetInt("LessonNumber"));
        Assert.Equal(new[] { block }, C.fl.executedBlocks);
    }

    [Fact]
    public void CodeWithATrailingSpacePlaysInvalidAndClears()
    {
        Scene();
        // The match is exact: a trailing space counts as wrong, plays invalid, clears the field
        // and keeps the same question.
        Answer("#FF0000 ");
        Assert.True(Make.Playing("invalid"));
        Assert.Equal("", C.answerText.text);
        Assert.Equal("q0w0", Shown);
        Answer("#FF0000");
        Assert.Equal("q1w1", Shown);
    }

    [Fact]
    public void BackPausesThenResumes()
    {
        Scene();
        // Back toggles the prompt and switches the time scale between 0 and 1. Yes, pressed while
        // paused, must also bring it back to 1.
        C.Back();
        Assert.True(C.promptPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        C.Back();
        Assert.False(C.promptPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        C.Back();
        C.Yes();
        Assert.Equal(1, Time.timeScale);
    }
}

public class PuzzlePinTests : EngineTest
{
    UnlockPinController U;

    /// <summary>
    /// The lock starts on a sprite named closed, and spriteLocks holds only open, so the sprite
    /// name shows whether it unlocked.
    /// </summary>
    void Scene()
    {
        Host.Build(() =>
        {
            Make.Audio("Correct", "invalid", "butClick", "Launch");
            U = Make.Add<UnlockPinController>();
            U.spriteLocks = new[] { Make.Sprite("open") };
            U.img = Make.Add<Image>("lock").With(i => i.sprite = Make.Sprite("closed"));
            (U.input, U.panel, U.promptMessage) = (Make.Add<InputField>(), Make.Obj("panel", null, false), Make.Text("message"));
            U.fl = Make.Flowchart("correct", "nextScene");
        });
        Host.Step();
    }

    [Theory]
    [InlineData(5, 6)]
    [InlineData(2, 5)]
    public void CodeWordUnlocks(int lesson, int saved)
    {
        // With 5 saved, lesson 5 saves 6 and lesson 2 leaves 5.
        PlayerPrefs.SetInt("LessonNumber", 5);
        PlayerStats.LessonNumber = lesson;
        Scene();
        // RANGER opens the lock, while lowercase ranger fails in the next test, so the word check
        // is case-sensitive.
        U.input.text = "RANGER";
        U.checkAnswer();
        Assert.Equal("open", U.img.sprite.name);
        Assert.Equal(saved, PlayerPrefs.GetInt("LessonNumber"));
        Assert.True(Make.Playing("Correct"));
        Assert.Equal(new[] { "correct" }, U.fl.executedBlocks);
    }

    [Theory]
    [InlineData("ranger")]
    [InlineData("")]
    public void WrongOrEmptyWordPlaysInvalid(string word)
    {
        // Wrong input must leave the lock, the saved lesson and the flowchart untouched.
        PlayerPrefs.SetInt("LessonNumber", 5);
        PlayerStats.LessonNumber = 5;
        Scene();
        U.input.text = word;
        U.checkAnswer();
        Assert.True(Make.Playing("invalid"));
        Assert.Equal("closed", U.img.sprite.name);
        Assert.Equal(5, PlayerPrefs.GetInt("LessonNumber"));
        Assert.Empty(U.fl.executedBlocks);
    }

    [Fact]
    public void ExitPromptTogglesAndProceedRunsNextScene()
    {
        Scene();
        // OpenPropmt toggles the panel and fills its message. proceed plays Launch and runs
        // nextScene.
        U.OpenPropmt();
        Assert.True(U.panel.activeSelf);
        Assert.StartsWith("Are you sure", U.promptMessage.text);
        U.OpenPropmt();
        Assert.False(U.panel.activeSelf);
        U.proceed();
        Assert.True(Make.Playing("Launch"));
        Assert.Equal("nextScene", U.fl.executedBlocks.Last());
    }
}

/// <summary>Reorderable lists: items under a holder five levels below the canvas, dragged as the event system does.</summary>
static class PuzzleList
{
    /// <summary>
    /// Chains canvas, panel, scroll, view and the named holder, each parented to the one before.
    /// This makes canvas the holder's fourth ancestor, where a dragged item is moved.
    /// </summary>
    public static Transform Holder(string name)
    {
        Transform t = Make.Obj("canvas").transform;
        foreach (string level in new[] { "panel", "scroll", "view", name }) t = Make.Obj(level, t).transform;
        return t;
    }

    /// <summary>Items top to bottom, 10 units apart below the holder.</summary>
    public static DraggableTemp[] Items(Transform holder, string names, Transform platform = null) => names.Select((n, i) =>
    {
        // Each character of names becomes one item, so "AB" makes A and B. Item i sits at y
        // -10(i+1), giving -10, -20 and so on.
        GameObject go = Make.Obj(n.ToString(), holder);
        go.transform.localPosition = new Vector3(0, -10 * (i + 1));
        go.AddComponent<Image>();
        go.AddComponent<LayoutElement>();
        go.AddComponent<CanvasGroup>();
        // tempParent is the holder, and musicPlatform falls back to the holder when no platform is
        // given.
        return go.AddComponent<DraggableTemp>().With(d => (d.tempParent, d.musicPlatform) = (holder, platform ?? holder));
    }).ToArray();

    /// <summary>
    /// Tagged MainCamera so that Camera.main finds it.
    /// </summary>
    public static void Camera() => Make.Add<Camera>("Main Camera").tag = "MainCamera";

    /// <summary>
    /// Drop comes before end, in the same order as Unity's input module. The mouse x is fixed at
    /// 50, and zone may be null to drop nowhere.
    /// </summary>
    public static void Drag(DraggableTemp item, float y, IDropHandler zone)
    {
        var e = new PointerEventData(null) { pointerDrag = item.gameObject };
        item.OnBeginDrag(e);
        Input.mousePosition = new Vector3(50, y);
        item.OnDrag(e);
        zone?.OnDrop(e);
        item.OnEndDrag(e);
    }

    /// <summary>
    /// Child names joined in sibling order, so a list's order reads as one string.
    /// </summary>
    public static string Names(Transform t) => string.Concat(t.Cast<Transform>().Select(c => c.name));
}

public class PuzzleTempTests : EngineTest
{
    TempGameController T;
    DraggableTemp[] items;

    /// <summary>
    /// The correct answer is the ten digits in order, and the holder is its own drop zone.
    /// </summary>
    void Scene(string names)
    {
        Host.Build(() =>
        {
            Make.Audio("Correct", "invalid", "dropSound", "butClick");
            PuzzleList.Camera();
            T = Make.Add<TempGameController>();
            T.holder = PuzzleList.Holder("holder");
            T.holder.gameObject.AddComponent<DropZoneTemp>();
            items = PuzzleList.Items(T.holder, names);
            (T.CorrectAnswer, T.starPop, T.starPopPos, T.prompt, T.promtMes) = ("0123456789", Make.Obj("starPop"), Make.Obj("starPos"), Make.Obj("prompt", null, false), Make.Text());
            T.fl = Make.Flowchart("Exit");
        });
        Host.Step();
    }

    [Theory]
    [InlineData(8, 9)]
    [InlineData(3, 8)]
    public void DraggingIntoTheRightOrderUnlocksAndExits(int lesson, int saved)
    {
        PlayerPrefs.SetInt("LessonNumber", 8);
        PlayerStats.LessonNumber = lesson;
        Scene("1023456789");
        // In "1023456789", items[1] is item 0. Beginning its drag moves it under canvas at scale 2
        // and stops it blocking raycasts. It also leaves a placeholder named "New Game Object" in
        // its slot.
        DraggableTemp zero = items[1];
        var e = new PointerEventData(null) { pointerDrag = zero.gameObject };
        zero.OnBeginDrag(e);
        Assert.Equal("canvas", zero.transform.parent.name);
        Assert.Equal(2, zero.transform.localScale.x);
        Assert.False(zero.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal("1New Game Object23456789", PuzzleList.Names(T.holder));
        // Moving to y -5, above the first item at -10, moves the placeholder to the top. The item
        // itself ends at z 100.
        Input.mousePosition = new Vector3(50, -5);
        zero.OnDrag(e);
        Assert.Equal(new Vector3(50, -5, 100), zero.transform.position);
        Assert.Equal("New Game Object123456789", PuzzleList.Names(T.holder));
        // Drop and end put 0 where the placeholder was and restore raycasts. The now correct order
        // runs Exit, plays Correct and saves progress.
        T.holder.GetComponent<DropZoneTemp>().OnDrop(e);
        zero.OnEndDrag(e);
        Assert.Equal("0123456789", PuzzleList.Names(T.holder));
        Assert.True(zero.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal("Exit", T.fl.executedBlocks.Single());
        Assert.True(Make.Playing("Correct"));
        Assert.Equal(saved, PlayerPrefs.GetInt("LessonNumber"));
    }

    [Theory]
    [InlineData("0123456789", true)]
    [InlineData("012345678", false)]
    public void WrongOrderPlaysInvalidOnceTenArePlaced(string names, bool check)
    {
        Scene(names);
        // Item 0 dragged to y -25 ends up second. With ten items the wrong order plays invalid and
        // leaves starPopPos inactive. With nine, neither happens, so the order is checked only
        // once ten are placed.
        PuzzleList.Drag(items[0], -25, T.holder.GetComponent<DropZoneTemp>());
        Assert.Equal(names.Substring(1, 1) + names[0] + names.Substring(2), PuzzleList.Names(T.holder));
        Assert.Equal(check, Make.Playing("invalid"));
        Assert.Equal(!check, T.starPopPos.activeSelf);
        Assert.Empty(T.fl.executedBlocks);
    }

    [Theory]
    [InlineData(typeof(DropZoneTemp))]
    [InlineData(typeof(DropZoneMusic))]
    public void ZoneKeepsItsOwnPiecesAndSendsOthersToTheirTray(System.Type zoneType)
    {
        // The notes start in tray and name platform as theirs. A dropped on platform stays there,
        // and B dropped on the other zone goes back to tray. This holds for both zone types.
        Transform tray = PuzzleList.Holder("tray"), platform = PuzzleList.Holder("platform"), other = PuzzleList.Holder("other");
        var zones = new[] { platform, other }.Select(z => (IDropHandler)z.gameObject.AddComponent(zoneType)).ToArray();
        Make.Audio("dropSound");
        PuzzleList.Camera();
        DraggableTemp[] notes = PuzzleList.Items(tray, "AB", platform);
        PuzzleList.Drag(notes[0], -50, zones[0]);
        PuzzleList.Drag(notes[1], -50, zones[1]);
        Assert.Equal("A", PuzzleList.Names(platform));
        Assert.Equal("B", PuzzleList.Names(tray));
        Assert.Equal("", PuzzleList.Names(other));
    }

    [Theory]
    [InlineData(8, 0)]
    [InlineData(3, 1)]
    public void ExitPromptPausesOnlyLessonsEightAndNine(int lesson, float paused)
    {
        // Lesson 8 stops time while the prompt is open and lesson 3 does not. Both set
        // PlayerStats.isTalking with the prompt and clear it on close, and yes restores time scale
        // 1.
        PlayerStats.LessonNumber = lesson;
        Scene("0123456789");
        T.hideMenu();
        Assert.True(T.prompt.activeSelf && PlayerStats.isTalking);
        Assert.Equal(paused, Time.timeScale);
        T.hideMenu();
        Assert.False(T.prompt.activeSelf || PlayerStats.isTalking);
        Assert.Equal(1, Time.timeScale);
        T.hideMenu();
        T.yes();
        Assert.Equal(1, Time.timeScale);
    }
}

public class PuzzleMusicTests : EngineTest
{
    MusicGameController G;
    DraggableTemp[] notes;

    /// <summary>
    /// Seven clips tune0 to tune6, each 44100 samples at 44100 Hz, so each lasts one second. They
    /// play on the controller's own AudioSource. The answer is CDE, and starPopPos starts inactive.
    /// </summary>
    void Scene(string names)
    {
        Host.Build(() =>
        {
            Make.Audio("Correct", "invalid", "dropSound", "LHBG");
            PuzzleList.Camera();
            G = Make.Add<MusicGameController>();
            G.s = G.gameObject.AddComponent<AudioSource>();
            G.musicClip = Enumerable.Range(0, 7).Select(i => AudioClip.Create("tune" + i, 44100, 1, 44100, false)).ToArray();
            G.holder = PuzzleList.Holder("platform");
            G.holder.gameObject.AddComponent<DropZoneMusic>();
            notes = PuzzleList.Items(G.holder, names);
            (G.CorrectAnswer, G.starPop, G.starPopPos) = ("CDE", Make.Obj("starPop"), Make.Obj("starPos", null, false));
            G.fl = Make.Flowchart("Exit");
        });
        Host.Step();
    }

    [Theory]
    [InlineData(9, 10)]
    [InlineData(7, 9)]
    public void RightTunePlaysToItsEndThenExits(int lesson, int saved)
    {
        PlayerPrefs.SetInt("LessonNumber", 9);
        PlayerStats.LessonNumber = lesson;
        Scene("DCE");
        // Moving C from second place to the top turns DCE into CDE.
        PuzzleList.Drag(notes[1], -5, G.holder.GetComponent<DropZoneMusic>());
        Assert.Equal("CDE", PuzzleList.Names(G.holder));
        // LHBG is started by hand so that the test can see submit stop it.
        AudioManager.instance.Play("LHBG");
        G.submit();
        Assert.False(Make.Playing("LHBG"));
        // A right order loads tune6 and shows starPopPos. Exit waits for the one-second clip:
        // nothing has run at 0.9 seconds, and Exit has run by 1.1.
        Assert.Equal("tune6", G.s.clip.name);
        Assert.True(G.starPopPos.activeSelf);
        Host.Run(0.9f);
        Assert.Empty(G.fl.executedBlocks);
        Host.Run(0.2f);
        Assert.Equal("Exit", G.fl.executedBlocks.Single());
        Assert.True(Make.Playing("Correct"));
        Assert.Equal(saved, PlayerPrefs.GetInt("LessonNumber"));
    }

    [Fact]
    public void WrongTunePlaysInvalidAndTheBackgroundAgain()
    {
        Scene("DCE");
        // DCE plays invalid and restarts LHBG, and no Exit follows even after two seconds.
        G.submit();
        Assert.True(Make.Playing("invalid") && Make.Playing("LHBG"));
        Assert.False(G.starPopPos.activeSelf);
        Host.Run(2);
        Assert.Empty(G.fl.executedBlocks);
    }
}
