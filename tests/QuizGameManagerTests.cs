/*
 * Builds a true/false quiz scene and plays one ten-question round through the game's two answer
 * methods. It then checks the score text, the lit stars, the saved prefs, the last flowchart block
 * run and the closing sound. QuizScene registers the scene's contents and loads it. The test
 * drives answers, advancing simulated time between them. Questions alternate true and false by
 * index, and each sprite's "yes"/"no" name prefix lets AskedTrue read back which kind is on
 * screen.
 */
using System;
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class QuizGameManagerTests : EngineTest
{
    /// <summary>
    /// Keeps the flowchart made inside the scene callback so the test can read executedBlocks after
    /// play.
    /// </summary>
    Flowchart fl;

    /// <summary>The true/false drill scene: twelve questions, each named by its picture.</summary>
    void QuizScene()
    {
        Host.AddScene("Quiz", () =>
        {
            Make.Audio("Correct", "invalid", "finalSound", "Launch");
            var f = Make.Finish();
            QuizGameManager q = Make.Add<QuizGameManager>();
            // Even indexes are true questions with sprites "yes0", "yes2"…; odd ones are false,
            // e.g. index 3 gives sprite "no3" with isTrue false.
            q.question = Enumerable.Range(0, 12).Select(i => new Questions
            {
                fact = "fact " + i, img = Make.Sprite((i % 2 == 0 ? "yes" : "no") + i), isTrue = i % 2 == 0, isTrueAns = "Yes", isFalseAns = "No"
            }).ToArray();
            foreach (string field in new[] { "factText", "trueAnswer", "falseAnswer", "btn1Text", "btn2Text" })
                Host.Set(q, field, Make.Text(field));
            Host.Set(q, "anim", Make.Add<Animator>());
            Host.Set(q, "imgQuest", Make.Add<Image>("question"));
            (q.star1, q.star2, q.star3, q.starEffects, q.finishedPanel, q.gameScore) = f;
            q.timertxt = Make.Text("timer");
            q.countDownTimer = 10;
            q.flQuiz = fl = Make.Flowchart("PerfectScore", "2star", "1star", "proceed");
        });
        SceneManager.LoadScene("Quiz");
        Host.Step();
    }

    /// <summary>
    /// Looked up on each use rather than cached, so it follows whatever instance the current scene
    /// holds.
    /// </summary>
    static QuizGameManager Quiz => UnityEngine.Object.FindObjectOfType<QuizGameManager>();
    static bool AskedTrue => Quiz.Get<Image>("imgQuest").sprite.name.StartsWith("yes");

    [Fact]
    public void RoundOfTenScoresStarsAndSavesTheDrill()
    {
        PlayerStats.grade = 4;
        DrillStatic.drillName = "D1";
        QuizScene();
        // right is true for i = 0 to 6, so seven answers match the question and three do not. For
        // example, i = 8 with a true question calls userSelectFalse.
        for (int i = 0; i < 10; i++)
        {
            bool right = i < 7;
            if (AskedTrue == right) Quiz.userSelectTrue(); else Quiz.userSelectFalse();
            // A second tap, on the other button, answers nothing.
            if (AskedTrue == right) Quiz.userSelectFalse(); else Quiz.userSelectTrue();
            Host.Run(1.1f);
        }
        QuizGameManager done = Quiz;
        Assert.Equal("7/10", done.gameScore.text);
        Assert.True(done.finishedPanel.activeSelf);
        // Seven of ten leaves star1 unlit and lights star2 and star3.
        Assert.Equal(new[] { false, true, true }, Make.Lit(done.star1, done.star2, done.star3));
        Assert.Equal(7, PlayerPrefs.GetInt("D1score"));
        // Only the first ten characters are compared, the date part in yyyy/MM/dd form.
        Assert.Equal(DateTime.Now.ToString("yyyy/MM/dd"), PlayerPrefs.GetString("D1DT").Substring(0, 10));
        Assert.Equal("2star", fl.executedBlocks.Last());
        Host.Run(0.6f);
        Assert.True(Make.Playing("finalSound"));
    }
}
