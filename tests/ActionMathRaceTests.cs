/*
 * Tests MathRaceController, a race in which answers change the player's speed against two AI
 * racers. Scene builds three questions with their right and wrong answers, two answer buttons
 * wired to clickAnswer, and three RacerMath racers aimed at a line at x = 1000. It also builds
 * rank markers and the finish and question triggers. The helpers read a button's label, pick the
 * right or wrong button by whether its label is among answers, and end the race with a chosen
 * number of AIs already past the line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Status = MathRaceController.moduleStatus;
using Mode = MathRaceController.moduleState;

public class ActionMathRaceTests : EngineTest
{
    MathRaceController race;
    Flowchart fl;
    RacerMath player, ai1, ai2;
    Collider2D finish, question;

    void Scene(Status status, Mode mode)
    {
        Host.Build(() =>
        {
            Make.Audio("Correct", "invalid", "boost", "Launch", "finalSound");
            var f = Make.Finish();
            race = Make.Add<MathRaceController>("ControlHolder");
            (race.star1, race.star2, race.star3, race.starEffects, race.finishedPanel, race.gameScore) = f;
            race.fl = fl = Make.Flowchart("finish", "finish2", "finish3");
            race.questions = new[] { "2", "9", "5" };
            race.questions2 = new[] { "3", "4", "5" };
            race.answers = new[] { "5", "13", "10" };
            race.wrongAnswerArr = new[] { "6", "12", "11" };
            // Fixes the question order to indices 0, 1, 2.
            race.randomNumber = new List<int> { 0, 1, 2 };
            race.QuestionPanel = Make.Obj("questionPanel", null, false);
            race.questCountDown = Make.Text();
            race.questionText = Make.Text();
            race.btnAr = new[] { Make.Button("a", ""), Make.Button("b", "") };
            // The foreach variable is a fresh variable on each pass, so each listener passes its
            // own button to clickAnswer.
            foreach (Button b in race.btnAr) b.onClick.AddListener(() => race.clickAnswer(b));
            Transform line = Make.Obj("line").transform;
            line.position = new Vector3(1000, 0, 0);
            RacerMath Racer(string name, RacerMath.RacerState kind) =>
                Make.Add<RacerMath>(name).With(r => { r.raceStatus = kind; r.finishLine = line; });
            player = Racer("player", RacerMath.RacerState.player);
            ai1 = Racer("ai1", RacerMath.RacerState.AI);
            ai2 = Racer("ai2", RacerMath.RacerState.AI);
            race.player = player.gameObject;
            race.AI1 = ai1.gameObject;
            race.AI2 = ai2.gameObject;
            race.startPanel = Make.Obj("startPanel");
            race.promptPanel = Make.Obj("promptPanel", null, false);
            race.rank = Enumerable.Range(0, 4).Select(i => Make.Obj("rank" + i, null, false)).ToArray();
            race.starPop = race.popPos = Make.Obj("pop");
            race.tapperPanel = Make.Obj("tapper", null, false);
            race.numberOfQuestion = 3;
            race.modStat = status;
            race.myState = mode;
            finish = ActionKit.Body("finish", "Finish");
            question = ActionKit.Body("question", "questionTrigger");
        });
        Host.Step(3);
    }

    static string Label(Button b) => b.GetComponentInChildren<Text>().text;
    /// <summary>
    /// Matches a label against answers; First throws if neither button fits.
    /// </summary>
    Button Answer(bool right) => race.btnAr.First(b => race.answers.Contains(Label(b)) == right);
    float X(RacerMath r) => r.transform.position.x;

    void Finish(int aisAhead)
    {
        // Take picks ai1 before ai2, so aisAhead 1 sends only ai1 out of the finish trigger before
        // the player enters it.
        foreach (RacerMath ai in new[] { ai1, ai2 }.Take(aisAhead)) ai.SendMessage("OnTriggerExit2D", finish);
        ActionKit.Enter(player, finish);
    }

    [Fact]
    public void RightAnswersSpeedThePlayerWrongOnesAndTimeOutsSlowIt()
    {
        Scene(Status.Lesson, Mode.Lesson);
        race.start();
        Assert.False(race.startPanel.activeSelf);
        // Time stops while the question is shown.
        Assert.Equal(0, Time.timeScale);
        int i = Array.IndexOf(race.answers, Label(Answer(true)));
        // For index 0 the expected text is "2", a red "?", then "3", with answer "5" and wrong
        // answer "6".
        Assert.Equal(race.questions[i] + "  <color=#ff0000ff>?</color>  " + race.questions2[i], race.questionText.text);
        Assert.Equal(race.wrongAnswerArr[i], Label(Answer(false)));
        Answer(true).onClick.Invoke();
        Host.Run(11);
        // The player's average speed over 11 seconds, rounded; it is expected to be 6 or 7, while
        // ai1 covers about 44 in the same time.
        double speed = Math.Round(X(player) / 11);
        Assert.InRange(speed, 6, 7);
        ActionKit.Near(44, X(ai1));
        ActionKit.Enter(player, question);
        Answer(false).onClick.Invoke();
        float x = X(player), a = X(ai2);
        Host.Run(1);
        // A wrong answer makes the player cover one unit less per second, while ai2 keeps between
        // about 6 and 7.
        ActionKit.Near(speed - 1, X(player) - x);
        Assert.InRange(X(ai2) - a, 5.95, 7.05);
        ActionKit.Enter(player, question);
        Assert.True(race.QuestionPanel.activeSelf);
        // Left unanswered, the countdown closes the panel after 10 seconds and slows the player by
        // one more unit.
        Host.Run(10.1f);
        Assert.False(race.QuestionPanel.activeSelf);
        x = X(player);
        Host.Run(1);
        ActionKit.Near(speed - 2, X(player) - x);
        // With every question used, a further trigger starts no countdown that could time out.
        ActionKit.Enter(player, question);
        Host.Run(10.1f);
        Assert.Equal(1, Time.timeScale);
    }

    [Theory]
    [InlineData(0, "finish", 4)]
    [InlineData(1, "finish2", 4)]
    [InlineData(2, "finish3", 3)]
    public void RankAtTheLineDecidesTheEnding(int aisAhead, string block, int lesson)
    {
        ActionKit.AtLesson3();
        Scene(Status.Lesson, Mode.Lesson);
        race.start();
        // With 0 AIs ahead the test expects finish and lesson 4; with 1, finish2 and lesson 4;
        // with 2, finish3, and the lesson stays at 3.
        Finish(aisAhead);
        Assert.True(race.rank[aisAhead].activeSelf);
        Assert.Equal(new[] { block }, fl.executedBlocks);
        Assert.Equal(lesson, PlayerPrefs.GetInt("LessonNumber"));
    }

    [Theory]
    [InlineData(4, "D25")]
    [InlineData(5, "D28")]
    [InlineData(6, "D28")]
    public void DrillScoresRightAnswersSavesAndSounds(int grade, string drill)
    {
        PlayerStats.grade = grade;
        DrillStatic.drillName = drill;
        Scene(Status.Lesson, Mode.Drill);
        race.start();
        Answer(true).onClick.Invoke();
        ActionKit.Enter(player, question);
        Answer(true).onClick.Invoke();
        ActionKit.Enter(player, question);
        // Two right answers and one wrong give 2/3 and stars 011, saved under the given drill's
        // key only.
        Answer(false).onClick.Invoke();
        Finish(1);
        Assert.Equal("2/3", race.gameScore.text);
        Assert.Equal("011", Make.Stars(race.star1, race.star2, race.star3));
        Assert.Equal(2, PlayerPrefs.GetInt(drill + "score"));
        Assert.False(PlayerPrefs.HasKey("D27score"));
        Host.Run(0.6f);
        Assert.True(Make.Playing("finalSound"));
    }

    [Theory]
    [InlineData(0, "10/10", "111")]
    [InlineData(2, "7/10", "011")]
    public void TapDrillAddsSpeedPerTapAndScoresByRank(int aisAhead, string score, string stars)
    {
        Scene(Status.drill2, Mode.Drill);
        // Set after Scene but before start, so the tap drill scores out of 10.
        race.numberOfQuestion = 10;
        race.start();
        Assert.True(race.tapperPanel.activeSelf);
        Button tap = Make.Button("tap", "");
        // Five taps show "5" on the button. After the 5-second tapping window the player covers
        // about 9 units a second.
        for (int i = 0; i < 5; i++) race.AddSpeed(tap);
        Assert.Equal("5", Label(tap));
        Host.Run(5.1f);
        Assert.False(race.tapperPanel.activeSelf);
        float x = X(player);
        Host.Run(1);
        ActionKit.Near(9, X(player) - x);
        Finish(aisAhead);
        Assert.Equal(score, race.gameScore.text);
        // In these rows first place gives 10/10 with three stars and third place 7/10 with two.
        Assert.Equal(stars, Make.Stars(race.star1, race.star2, race.star3));
    }

    [Fact]
    public void PromptOpensPausedAndClosesAgain()
    {
        Scene(Status.Lesson, Mode.Lesson);
        race.showPrompt();
        Assert.True(race.promptPanel.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // A second call closes the prompt and restarts time.
        race.showPrompt();
        Assert.False(race.promptPanel.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Make.Playing("boost"));
    }
}
