/*
 * Provides shared scene builders and input drivers for the round tests. Each public builder
 * registers a scene through Load. Load adds sounds, the finish objects, a question image and a
 * flowchart, wires one game component to them, then loads the scene. The static fields are set
 * again each time a builder runs, so they follow the newest scene. Answer reads the right choice
 * from the shown sprite's name and presses it through whichever game component is found. Play
 * loops Answer and NextLoad per question. Because length and choices carry the last build's
 * settings, a build must come before Answer or Play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The question-round scenes, one question a load. Question i shows a sprite named "q{i}-{r}", r being
/// its right choice; the fields point into the scene of the latest load.
/// </summary>
static class RoundScenes
{
    /// <summary>
    /// The image whose sprite names the current question. For Logic it is picture "A" in the
    /// holder. NextLoad watches this reference change to detect a reload.
    /// </summary>
    public static Image pic;
    public static Flowchart fl;
    /// <summary>
    /// Same order as each game's six finish fields: star1, star2, star3, starEffects,
    /// finishedPanel, gameScore.
    /// </summary>
    public static (GameObject star1, GameObject star2, GameObject star3, GameObject effects, GameObject panel, Text score) fin;
    /// <summary>
    /// Questions per round from the last Load; Med, Hard, Falling and Fading always set 10.
    /// </summary>
    public static int length;
    /// <summary>
    /// Answer buttons per question: 3 for Med, 4 for Hard and Fading, 6 for Falling, 2 for Tap, 0
    /// for Word and Logic. The zero makes Answer skip the button index.
    /// </summary>
    static int choices;
    /// <summary>
    /// Holder of Word's letter buttons, set only when Word builds its scene.
    /// </summary>
    static Transform letters;

    /// <summary>
    /// Picks the builder by name, and any other name builds Logic. The Word and Logic lambdas drop
    /// the optional flag, so Build never gives flowchart or lesson mode.
    /// </summary>
    public static void Build(string game, int pool, int length = 10) =>
        (game switch
        {
            "Med" => (Action<int, int>)Med, "Hard" => Hard, "Tap" => Tap, "Falling" => Falling, "Fading" => Fading,
            "Word" => (p, c) => Word(p, c), _ => (p, c) => Logic(p, c)
        })(pool, length);

    /// <summary>
    /// Stores length and choices before loading. It also makes the "Reload" block load the same
    /// scene again, which some game paths run.
    /// </summary>
    static void Load(string scene, int count, int k, Action build)
    {
        (length, choices) = (count, k);
        Host.AddScene(scene, () =>
        {
            Make.Audio("Correct", "invalid", "finalSound", "Launch", "butClick", "dropSound", "slide");
            fin = Make.Finish();
            pic = Make.Add<Image>("question");
            fl = Make.Flowchart("PerfectScore", "2star", "1star", "proceed", "Proceed", "lessonModule", "G4", "G5", "G6", "New Block1", "stop", "Dialogue", "Exit");
            fl.SetBlock("Reload", () => SceneManager.LoadScene(scene));
            build();
        });
        SceneManager.LoadScene(scene);
        Host.Step();
    }

    /// <summary>
    /// Encodes the answer in the sprite name, e.g. Q(7, 3) is "q7-1", the second choice. Q(i, 1)
    /// always ends in "-0".
    /// </summary>
    static Sprite Q(int i, int k) => Make.Sprite("q" + i + "-" + i % k);
    static Text[] Texts(params string[] names) => names.Select(n => Make.Text(n)).ToArray();
    /// <summary>Buttons "1" to "k" and the label on each.</summary>
    static Text[] Buttons(int k) => Enumerable.Range(1, k).Select(c => Make.Button(c.ToString(), "").GetComponentInChildren<Text>()).ToArray();

    public static void Med(int pool, int _ = 0) => Load("Med", 10, 3, () =>
    {
        QuizManagerMed q = Make.Add<QuizManagerMed>();
        // The one true flag matches the sprite suffix: i % 3 == 1 makes B right and the sprite
        // ends "-1".
        q.questions = Enumerable.Range(0, pool).Select(i => new QuestionsMed { fact = "fact", img = Q(i, 3), AisTrue = i % 3 == 0, BisTrue = i % 3 == 1, CisTrue = i % 3 == 2 }).ToArray();
        Text[] t = Texts("A", "B", "C", "fact", "result", "timer");
        (q.Abtn, q.Bbtn, q.Cbtn, q.textQuestion, q.resultText, q.timertxt, q.imgQuest, q.fl, q.countDownTimer) = (t[0], t[1], t[2], t[3], t[4], t[5], pic, fl, 6);
        (q.star1, q.star2, q.star3, q.starEffects, q.finishedPanel, q.gameScore) = fin;
        Host.Set(q, "anim", Make.Add<Animator>());
    });

    public static void Hard(int pool, int _ = 0) => Load("Hard", 10, 4, () =>
    {
        QuizManagerHard q = Make.Add<QuizManagerHard>();
        q.questions = Enumerable.Range(0, pool).Select(i => new QuestionsHard { img = Q(i, 4), AisTrue = i % 4 == 0, BisTrue = i % 4 == 1, CisTrue = i % 4 == 2, DisTrue = i % 4 == 3 }).ToList();
        Text[] t = Texts("A", "B", "C", "D", "result", "timer");
        (q.Abtn, q.Bbtn, q.Cbtn, q.Dbtn, q.resultText, q.timertxt, q.imgQuest, q.fl, q.countDownTimer) = (t[0], t[1], t[2], t[3], t[4], t[5], pic, fl, 6);
        (q.star1, q.star2, q.star3, q.starEffects, q.finishedPanel, q.gameScore) = fin;
        Host.Set(q, "anim", Make.Add<Animator>());
    });

    public static void Tap(int pool, int count) => Load("Tap", count, 2, () =>
    {
        TapTapQuizManager q = Make.Add<TapTapQuizManager>();
        q.questions = Enumerable.Range(0, pool).Select(i => new Questions { fact = "fact", img = Q(i, 2), isTrue = i % 2 == 0 }).ToList();
        // Index 1 is the second label on the button, the count that Answer parses as the taps
        // left.
        q.aText = Make.Button("Hot", "Hot", "").GetComponentsInChildren<Text>()[1];
        q.bText = Make.Button("Cold", "Cold", "").GetComponentsInChildren<Text>()[1];
        Text[] t = Texts("fact", "score", "timer");
        (q.questionDisplay, q.scoreDisplay, q.timerText, q.questionImage, q.numberOfQuestion, q.min, q.max, q.countdownTimer) = (t[0], t[1], t[2], pic, count, 2, 4, 6);
        (q.clickEffect1, q.clickEffects2, q.hotPos, q.coldPos, q.ekz) = (Make.Obj("fire"), Make.Obj("ice"), Make.Obj("hotPos"), Make.Obj("coldPos"), Make.Sprite("x"));
        q.correctMark = Make.Add<Image>("mark").gameObject;
        // Starts hidden; the tap test checks it is still hidden after one tap.
        q.correctMark.SetActive(false);
        (q.star1, q.star2, q.star3, q.starEffects, q.finishedPanel, q.gameScore) = fin;
    });

    public static void Falling(int pool, int _ = 0) => Load("Falling", 10, 6, () =>
    {
        FallingQuizGame q = Make.Add<FallingQuizGame>();
        q.question = Enumerable.Range(0, pool).Select(i => new FallingQuestions
        {
            fact = "fact", img = Q(i, 6), AisTrue = i % 6 == 0, BisTrue = i % 6 == 1, CisTrue = i % 6 == 2, DisTrue = i % 6 == 3, EisTrue = i % 6 == 4, FisTrue = i % 6 == 5
        }).ToArray();
        Text[] b = Buttons(6), t = Texts("score", "fact", "timer");
        (q.Abtn, q.Bbtn, q.Cbtn, q.Dbtn, q.Ebtn, q.Fbtn) = (b[0], b[1], b[2], b[3], b[4], b[5]);
        (q.scoreText, q.textQuestion, q.timertxt, q.fl, q.countDownTimer) = (t[0], t[1], t[2], fl, 6);
        (q.star1, q.star2, q.star3, q.starEffects, q.finishedPanel, q.gameScore) = fin;
        Host.Set(q, "imgQuest", pic);
        Host.Set(q, "Answer", Make.Text("answer"));
    });

    public static void Fading(int pool, int _ = 0) => Load("Fading", 10, 4, () =>
    {
        FadingQuizGame q = Make.Add<FadingQuizGame>();
        q.question = Enumerable.Range(0, pool).Select(i => new FadingQuestions { fact = "fact", img = Q(i, 4), AisTrue = i % 4 == 0, BisTrue = i % 4 == 1, CisTrue = i % 4 == 2, DisTrue = i % 4 == 3 }).ToArray();
        Text[] b = Buttons(4), t = Texts("score", "fact", "timer");
        (q.Abtn, q.Bbtn, q.Cbtn, q.Dbtn, q.scoreText, q.textQuestion, q.timertxt, q.fl, q.countDownTimer) = (b[0], b[1], b[2], b[3], t[0], t[1], t[2], fl, 6);
        (q.star1, q.star2, q.star3, q.starEffects, q.finishedPanel, q.gameScore) = fin;
        Host.Set(q, "imgQuest", pic);
        Host.Set(q, "Answer", Make.Text("answer"));
    });

    /// <summary>Each picture's answer is "SUN" + "UP", spelt from the letters P U S X N U.</summary>
    public static void Word(int pool, int count, bool flowchart = false) => Load("Word", count, 0, () =>
    {
        wordGameScript w = Make.Add<wordGameScript>();
        w.question = Enumerable.Range(0, pool).Select(i => new PictureWord { img = Q(i, 1), answer = "SUN", answer2 = "UP", randomletter = "PUSXNU".ToCharArray() }).ToArray();
        (w.answerbutton, w.choices) = (Make.Button("slot", "").gameObject, Make.Button("letter", "").gameObject);
        // These fields are set by name through Host.Set rather than by assignment.
        Host.Set(w, "AnswerField", Make.Add<GridLayoutGroup>("word1").transform);
        Host.Set(w, "AnswerField2", Make.Add<GridLayoutGroup>("word2").transform);
        Host.Set(w, "LetterField", letters = Make.Obj("letters").transform);
        (w.imgQuestion, w.timerText, w.wordPicScore, w.numberOfQuestion, w.countdownTimer, w.fl) = (pic, Make.Text("timer"), Make.Text("score"), count, 6, fl);
        (w.star1, w.star2, w.star3, w.starEffects, w.finishedPanel, w.gameScore) = fin;
        w.myDrillState = flowchart ? wordGameScript.drillState.flowchart : wordGameScript.drillState.normal;
    });

    /// <summary>The holder shows pictures A, B and C; "ABC" is the solved order.</summary>
    public static void Logic(int pool, int count, bool lesson = false) => Load("Logic", count, 0, () =>
    {
        LogicFormGame g = Make.Add<LogicFormGame>();
        g.gameObject.AddComponent<Timer>().timerText = Make.Text("time");
        g.holder = Make.Obj("holder").transform;
        pic = Make.Add<Image>("A", g.holder);
        Make.Add<Image>("B", g.holder);
        Make.Add<Image>("C", g.holder);
        // Each entry's first sprite, "q{i}-0", goes on image "A"; the two others are fixed.
        g.arrpic = Enumerable.Range(0, pool).Select(i => new ArrangePic { images = new[] { Q(i, 1), Make.Sprite("b"), Make.Sprite("c") } }).ToArray();
        (g.answer, g.numberList, g.numberOfQuestion, g.setTime, g.fl) = ("ABC", new List<int>(), count, 300, fl);
        g.MS = lesson ? LogicFormGame.ModuleState.Lesson : LogicFormGame.ModuleState.Drill;
        (g.starPop, g.prompt, g.blocker, g.promptMes) = (Make.Obj("pop"), Make.Obj("prompt", null, false), Make.Obj("blocker"), Make.Text("message"));
        (g.star1, g.star2, g.star3, g.starEffects, g.finishedPanel, g.gameScore) = fin;
    });

    public static string Shown => pic.sprite.name;
    public static Button[] Letters => Enumerable.Range(0, letters.childCount).Select(i => letters.GetChild(i).GetComponent<Button>()).ToArray();
    /// <summary>
    /// Joins the label of each answer slot in order, so empty slots add nothing.
    /// </summary>
    public static string Slots(wordGameScript w) => string.Concat(w.answerHolder.Select(s => s.GetComponentInChildren<Text>().text));
    public static string Stars => Make.Stars(fin.star1, fin.star2, fin.star3);
    /// <summary>
    /// Child names in sibling order; "ABC" is solved.
    /// </summary>
    public static string Order(LogicFormGame g) => string.Concat(Enumerable.Range(0, g.holder.childCount).Select(i => g.holder.GetChild(i).name));

    /// <summary>Presses the right choice, or the next one, as the scene's buttons call the game.</summary>
    public static void Answer(bool right)
    {
        // The sprite suffix gives the right index, and a wrong answer takes the next one,
        // wrapping. For example, Med showing "q4-2" gives 2 when right and 0 when wrong.
        int c = choices == 0 ? 0 : (int.Parse(Shown.Split('-')[1]) + (right ? 0 : 1)) % choices;
        // Null when no button has that name, as in Med and Hard, which take the choice by index
        // instead.
        Button button = GameObject.Find((c + 1).ToString())?.GetComponent<Button>();
        if (Object.FindObjectOfType<QuizManagerMed>() is QuizManagerMed m) new Action[] { m.Aclicked, m.Bclicked, m.Cclicked }[c]();
        else if (Object.FindObjectOfType<QuizManagerHard>() is QuizManagerHard h) new Action[] { h.Aclicked, h.Bclicked, h.Cclicked, h.Dclicked }[c]();
        else if (Object.FindObjectOfType<FallingQuizGame>() is FallingQuizGame f) f.clickAnswer(button);
        else if (Object.FindObjectOfType<FadingQuizGame>() is FadingQuizGame d) d.clickAnswer(button);
        else if (Object.FindObjectOfType<TapTapQuizManager>() is TapTapQuizManager t)
        {
            button = GameObject.Find(c == 0 ? "Hot" : "Cold").GetComponent<Button>();
            // The loop counts down from the label's value to 0 inclusive, so a counter of 3 gives
            // four taps.
            for (int taps = int.Parse(button.GetComponentsInChildren<Text>()[1].text); taps >= 0; taps--) t.tapAnswer(button);
        }
        else if (Object.FindObjectOfType<wordGameScript>() is wordGameScript w) Type(right ? w.answer + w.answer2 : "X" + w.answer.Substring(1) + w.answer2);
        else
        {
            LogicFormGame g = Object.FindObjectOfType<LogicFormGame>();
            // A right answer moves A, B and C to positions 0, 1, 2. A wrong one submits the
            // shuffled order unchanged.
            for (int i = 0; right && i < 3; i++) g.holder.Cast<Transform>().First(p => p.name == "ABC"[i].ToString()).SetSiblingIndex(i);
            g.submitAnswer();
        }
    }

    /// <summary>Taps the free letter buttons that spell the text.</summary>
    public static void Type(string text)
    {
        // Each character takes the first still-interactable button with that label, so "SUNUP"
        // uses both U buttons. First throws if none is left.
        foreach (char ch in text)
            Letters.First(b => b.interactable && b.GetComponentInChildren<Text>().text == ch.ToString()).onClick.Invoke();
    }

    /// <summary>Steps frames until the scene has loaded again (a minute at most).</summary>
    public static void NextLoad()
    {
        // A reload is detected when a new scene build replaces pic. If it never happens, the loop
        // stops at its bound without failing.
        Image before = pic;
        for (int i = 0; i < 3000 && ReferenceEquals(pic, before); i++) Host.Step();
    }

    /// <summary>One question a load: true answers right, false wrong, null lets the time run out.</summary>
    public static List<string> Play(params bool?[] plan)
    {
        var shown = new List<string>();
        foreach (bool? right in plan)
        {
            // Records the sprite before answering, since answering leads to the next load.
            shown.Add(Shown);
            if (right != null) Answer(right.Value);
            NextLoad();
        }
        return shown;
    }

    /// <summary>
    /// The first `right` questions are answered right and the rest wrong, not timed out; Play(7,
    /// 10) is seven true and three false.
    /// </summary>
    public static List<string> Play(int right, int of) => Play(Enumerable.Range(0, of).Select(i => (bool?)(i < right)).ToArray());
}
