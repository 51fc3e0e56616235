// The start: does the host's part and no more. It builds the drill menu, a true/false quiz and the
// score board on the Unity stand-in, sets grade 4 and plays drill D1 with the lines it reads: codes
// for D1 until it unlocks, then 1 or 2 per question for the button pressed.
using System;
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static readonly string[] Sounds = { "Launch", "butClick", "Correct", "invalid", "finalSound" };

    static int Main()
    {
        // Each scene name is registered with its builder before the first Load, so every later
        // LoadScene by name, flowchart blocks included, can build it.
        Host.AddScene("DrillMenu", DrillMenuScene);
        Host.AddScene("Quiz", QuizScene);
        Host.AddScene("ScoreBoard", ScoreBoardScene);
        PlayerStats.grade = 4;
        Load("DrillMenu");

        DrillControl menu = UnityEngine.Object.FindObjectOfType<DrillControl>();
        Button d1 = menu.buttons[0];
        d1.onClick.Invoke();
        while (PlayerPrefs.GetString("D1") != "unlocked")
        {
            Console.Write("Code for D1: ");
            string code = Console.ReadLine();
            // ReadLine gives null once input runs out, so the run stops with exit code 1 instead
            // of looping.
            if (code == null) return Fail("no code left to read");
            menu.tf.text = code;
            menu.unlockDrills();
            if (PlayerPrefs.GetString("D1") != "unlocked") Console.WriteLine(menu.warning.text);
        }
        Console.WriteLine("D1 unlocked.");
        // Pressed again after the unlock, and Step follows so any scene load the press requests is
        // in place before Quiz() looks for the manager.
        d1.onClick.Invoke();
        Host.Step();

        // Looked up anew each pass because a scene load can replace the manager; the type pattern
        // also ends the loop when none is found.
        for (int n = 1; Quiz() is QuizGameManager quiz && !quiz.isFinished; n++)
        {
            // The "button" prefix keeps only the two labels made in QuizScene, in hierarchy order,
            // so [0] reads True and [1] False.
            Text[] labels = quiz.GetComponentsInChildren<Text>().Where(t => t.name.StartsWith("button")).ToArray();
            Image picture = quiz.GetComponentInChildren<Image>();
            Console.Write("Question " + n + ": " + picture.sprite.name + "  [1] " + labels[0].text + "  [2] " + labels[1].text + "  > ");
            string line = Console.ReadLine();
            if (line == null) return Fail("no answer left to read");
            // Any answer other than "1" presses the second button. Index 0 is button1 because it
            // was added first.
            Button pressed = quiz.GetComponentsInChildren<Button>()[line.Trim() == "1" ? 0 : 1];
            pressed.onClick.Invoke();
            // The last Text under a button is its "result" child, added after its label.
            Console.WriteLine(pressed.GetComponentsInChildren<Text>().Last().text);
            // Advances 1.1 seconds so delayed work started by the click can finish before the next
            // pass.
            Host.Run(1.1f);
        }

        QuizGameManager done = Quiz();
        int stars = new[] { done.star1, done.star2, done.star3 }.Count(s => s.activeSelf);
        Console.WriteLine("Finished: " + done.gameScore.text + ", stars: " + stars);
        done.proceed();
        Host.Step();
        scoreBoardScript board = UnityEngine.Object.FindObjectOfType<scoreBoardScript>();
        Console.WriteLine("Score board D1: " + board.drillsScore[0].text + " " + board.drillsDate[0].text);
        return 0;
    }

    static QuizGameManager Quiz() => UnityEngine.Object.FindObjectOfType<QuizGameManager>();

    static int Fail(string why)
    {
        Console.WriteLine();
        Console.WriteLine("Stopped: " + why + ".");
        return 1;
    }

    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Host.Step();
    }

    static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component => Obj(name, parent).AddComponent<T>();

    static void Audio()
    {
        AudioManager audio = Add<AudioManager>("AudioManager");
        // 22050 samples at 44100 Hz make each clip half a second long.
        audio.sounds = Sounds.Select(s => new Sound { name = s, clip = AudioClip.Create(s, 22050, 1, 44100, false), volume = 1, pitch = 1 }).ToArray();
    }

    /// <summary>The flowchart's blocks: each one named here loads the scene given with it.</summary>
    static Flowchart Flowchart(params (string block, string scene)[] loads)
    {
        Flowchart fl = Add<Flowchart>("Flowchart");
        // foreach variables are fresh each iteration, so every lambda loads its own scene.
        foreach ((string block, string scene) in loads) fl.SetBlock(block, scene == null ? null : () => SceneManager.LoadScene(scene));
        return fl;
    }

    static void DrillMenuScene()
    {
        Audio();
        DrillControl menu = Add<DrillControl>("DrillControl");
        menu.fl = Flowchart(("ShowPassword", null), ("HidePasswordPanel", null), ("QuizgameInstruction", "Quiz"));
        menu.buttons = Enumerable.Range(1, 30).Select(i => Add<Button>("D" + i, menu.transform)).ToArray();
        foreach (Button b in menu.buttons) b.onClick.AddListener(() => menu.showPassword(b));
        menu.tf = Add<InputField>("code");
        menu.warning = Add<Text>("warning");
    }

    static void QuizScene()
    {
        Audio();
        QuizGameManager quiz = Add<QuizGameManager>("QuizGameManager");
        quiz.question = new[]
        {
            Question("A robot needs a power source to move", true),
            Question("A sensor lets a robot feel its surroundings", true),
            Question("A motor turns electricity into motion", true),
            Question("Robots can only be made of wood", false),
            Question("A program is a list of steps", true),
            Question("Batteries store sound", false),
        };
        Transform t = quiz.transform;
        Button yes = Add<Button>("button1", t), no = Add<Button>("button2", t);
        Text yesLabel = Add<Text>("button1 label", yes.transform), noLabel = Add<Text>("button2 label", no.transform);
        Text yesResult = Add<Text>("result", yes.transform), noResult = Add<Text>("result", no.transform);
        yes.onClick.AddListener(quiz.userSelectTrue);
        no.onClick.AddListener(quiz.userSelectFalse);
        // Fields are named as strings, so renaming them in QuizGameManager breaks this only at run
        // time.
        Set(quiz, "btn1Text", yesLabel);
        Set(quiz, "btn2Text", noLabel);
        Set(quiz, "trueAnswer", yesResult);
        Set(quiz, "falseAnswer", noResult);
        Set(quiz, "factText", Add<Text>("fact", t));
        Set(quiz, "imgQuest", Add<Image>("picture", t));
        Set(quiz, "anim", Add<Animator>("animator", t));
        quiz.countDownTimer = 30;
        quiz.timertxt = Add<Text>("timer", t);
        quiz.finishedPanel = Obj("finishedPanel", t);
        quiz.finishedPanel.SetActive(false);
        quiz.gameScore = Add<Text>("gameScore", quiz.finishedPanel.transform);
        quiz.starEffects = Obj("starEffects");
        quiz.star1 = Obj("star1", quiz.finishedPanel.transform);
        quiz.star2 = Obj("star2", quiz.finishedPanel.transform);
        quiz.star3 = Obj("star3", quiz.finishedPanel.transform);
        quiz.flQuiz = Flowchart(("PerfectScore", null), ("2star", null), ("1star", null), ("proceed", "ScoreBoard"));
    }

    /// <summary>isTrueAns is the right answer's label, so button 1 reads True and button 2 False.</summary>
    static Questions Question(string fact, bool isTrue) => new Questions
    {
        fact = fact, img = new Sprite { name = fact }, isTrue = isTrue,
        isTrueAns = isTrue ? "True" : "False", isFalseAns = isTrue ? "False" : "True",
    };

    static void Set(object target, string field, object value) => Host.Set(target, field, value);

    static void ScoreBoardScene()
    {
        Audio();
        scoreBoardScript board = Add<scoreBoardScript>("ScoreBoard");
        // One score and one date text per drill; drill Di sits at index i - 1.
        board.drillsScore = Enumerable.Range(1, 30).Select(i => Add<Text>("score D" + i, board.transform)).ToArray();
        board.drillsDate = Enumerable.Range(1, 30).Select(i => Add<Text>("date D" + i, board.transform)).ToArray();
        board.fl = Flowchart(("G4", null), ("G5", null), ("G6", null));
    }
}
