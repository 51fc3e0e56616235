/*
 * Runs the multiple-choice round scenes built by RoundScenes and checks their shared rules: score
 * text, stars lit for a score, the flowchart block run, the PlayerPrefs key chosen from drill name
 * and grade, and the date saved beside it. Each test sets PlayerStats.grade and
 * DrillStatic.drillName before building, since together they choose the save key. Answers then go
 * through Answer or Play, with NextLoad waiting for each question's reload. The theories repeat
 * one rule across games: timeouts and pool reuse, star thresholds, and save keys.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static RoundScenes;
using Object = UnityEngine.Object;

/// <summary>The multiple-choice rounds (jobs C2 to C6) and the rules they share.</summary>
public class RoundQuizTests : EngineTest
{
    /// <summary>
    /// Matches the prefix of the saved "…DT" value.
    /// </summary>
    static string Today => DateTime.Now.ToString("yyyy/MM/dd");

    [Fact]
    public void MedRoundOfTenScoresStarsSavesD3AndProceeds()
    {
        PlayerStats.grade = 4;
        DrillStatic.drillName = "D3";
        Med(10);
        QuizManagerMed q = Object.FindObjectOfType<QuizManagerMed>();
        // Only the first press on a question counts: wrong then right shows "Oops!", and right
        // then right shows "Correct!".
        Answer(false);
        Answer(true);
        Assert.Equal("Oops!", q.resultText.text);
        NextLoad();
        q = Object.FindObjectOfType<QuizManagerMed>();
        Answer(true);
        Answer(true);
        Assert.Equal("Correct!", q.resultText.text);
        NextLoad();
        // The score is 1 from the first two questions plus seven right here; the last times out,
        // giving 8/10.
        Play(true, true, true, true, true, true, true, null);
        Assert.Equal("8/10", fin.score.text);
        Assert.True(fin.panel.activeSelf);
        Assert.Equal("011", Stars);
        Assert.Equal(8, PlayerPrefs.GetInt("D3score"));
        Assert.StartsWith(Today, PlayerPrefs.GetString("D3DT"));
        Assert.Contains("2star", fl.executedBlocks);
        // At grade 4, Med's proceed runs "lessonModule".
        Object.FindObjectOfType<QuizManagerMed>().proceed();
        Assert.Equal("lessonModule", fl.executedBlocks.Last());
    }

    [Fact]
    public void HardRoundSavesD5AndTheNextRoundStartsFromZero()
    {
        PlayerStats.grade = 4;
        DrillStatic.drillName = "D5";
        Hard(10);
        Play(10, 10);
        Assert.Equal("10/10", fin.score.text);
        Assert.Equal("111", Stars);
        Assert.Contains("PerfectScore", fl.executedBlocks);
        Assert.Equal(10, PlayerPrefs.GetInt("D5score"));

        // A second Hard round starts from zero rather than 10. One right first question plus two
        // right of nine more gives 3/10, and this overwrites the saved D5score.
        SceneManager.LoadScene("Hard");
        Host.Step();
        Answer(true);
        Answer(true);
        NextLoad();
        Play(2, 9);
        Assert.Equal("3/10", fin.score.text);
        Assert.Equal("000", Stars);
        Assert.Equal(3, PlayerPrefs.GetInt("D5score"));
    }

    [Fact]
    public void TapRoundCountsTapsDownJudgesAtZeroAndSavesD19()
    {
        PlayerStats.grade = 5;
        DrillStatic.drillName = "D19";
        Tap(10, 10);
        TapTapQuizManager q = Object.FindObjectOfType<TapTapQuizManager>();
        Button hot = GameObject.Find("Hot").GetComponent<Button>();
        // The Hot button's counter label drops by one per tap and a fire effect is spawned. The
        // correct mark stays hidden after a single tap.
        int count = int.Parse(q.aText.text);
        q.tapAnswer(hot);
        Assert.Equal((count - 1).ToString(), q.aText.text);
        Assert.NotNull(GameObject.Find("fire(Clone)"));
        Assert.False(q.correctMark.activeSelf);
        Play(7, 10);
        Assert.Equal("7/10", fin.score.text);
        Assert.Equal("011", Stars);
        Assert.Equal(7, PlayerPrefs.GetInt("D19score"));
        // The static tap score is back to 0 once the round ends.
        Assert.Equal(0, TapTapQuizManager.scoreTap);
    }

    [Fact]
    public void FallingRoundJudgesButtonsOneToSixAndASecondTapDoesNotScore()
    {
        PlayerStats.grade = 4;
        // A drill left after one right answer leaves neither score nor questions to the next one.
        DrillStatic.drillName = "D1";
        Falling(10);
        // One right answer as D1, then a fresh load as D2 must show a zero score.
        Answer(true);
        NextLoad();
        DrillStatic.drillName = "D2";
        SceneManager.LoadScene("Falling");
        Host.Step();
        Assert.Equal("SCORE: 0 / 10", Object.FindObjectOfType<FallingQuizGame>().scoreText.text);
        for (int i = 0; i < 10; i++)
        {
            // Each question is answered right twice; only one press scores, giving 10/10.
            Answer(true);
            Answer(true);
            NextLoad();
        }
        Assert.Equal("10/10", fin.score.text);
        Assert.Equal("111", Stars);
        Assert.Contains("PerfectScore", fl.executedBlocks);
        Assert.Equal(10, PlayerPrefs.GetInt("D2score"));
        // Falling's proceed runs "Proceed" with a capital P, a different block from Med's
        // "lessonModule".
        Object.FindObjectOfType<FallingQuizGame>().proceed();
        Assert.Equal("Proceed", fl.executedBlocks.Last());
    }

    [Fact]
    public void FadingRoundJudgesButtonsOneToFourAndSavesD6()
    {
        PlayerStats.grade = 4;
        DrillStatic.drillName = "D6";
        Fading(10);
        Play(7, 10);
        Assert.Equal("7/10", fin.score.text);
        Assert.Equal("011", Stars);
        Assert.Contains("2star", fl.executedBlocks);
        Assert.Equal(7, PlayerPrefs.GetInt("D6score"));
    }

    [Theory]
    [InlineData("Med")]
    [InlineData("Hard")]
    [InlineData("Tap")]
    [InlineData("Falling")]
    [InlineData("Fading")]
    [InlineData("Word")]
    public void TimeoutsCountAsQuestionsAndAPoolOfFiveRepeatsNoneUntilEmpty(string game)
    {
        // Five questions in the pool serve ten loads, all left to time out, so the score is 0/10.
        // The first five sprites shown are all different, and so are the last five: the pool is
        // used up before any repeat.
        Build(game, 5);
        var shown = Play(new bool?[10]);
        Assert.Equal("0/10", fin.score.text);
        Assert.Equal("000", Stars);
        Assert.Equal(5, shown.Take(5).Distinct().Count());
        Assert.Equal(5, shown.Skip(5).Distinct().Count());
    }

    [Theory]
    [InlineData("Med", 5, "001", "1star")]
    [InlineData("Med", 4, "000", null)]
    [InlineData("Hard", 7, "011", "2star")]
    [InlineData("Hard", 6, "001", "1star")]
    [InlineData("Falling", 9, "011", "2star")]
    [InlineData("Falling", 5, "001", "1star")]
    [InlineData("Fading", 10, "111", "PerfectScore")]
    [InlineData("Fading", 4, "000", null)]
    [InlineData("Tap", 10, "111", null)]
    [InlineData("Tap", 5, "001", null)]
    [InlineData("Word", 6, "011", null)]
    [InlineData("Word", 5, "001", null)]
    public void StarsAndTheirBlockFollowTheScore(string game, int right, string stars, string block)
    {
        // Thresholds differ per game, e.g. Hard 7 gives "011" but Falling needs 9. Tap and Word
        // run none of the three star blocks, which LastOrDefault reports as null.
        Build(game, 10);
        Play(right, 10);
        Assert.Equal(right + "/10", fin.score.text);
        Assert.Equal(stars, Stars);
        Assert.Equal(block, fl.executedBlocks.LastOrDefault(new[] { "PerfectScore", "2star", "1star" }.Contains));
    }

    [Theory]
    [InlineData(4, "D13", 0, "lessonModule")]
    [InlineData(5, "D13", 13, "G5")]
    [InlineData(6, "D12", 12, "G6")]
    public void MedSavesD13ForGrades5And6OnlyAndProceedsByGrade(int grade, string drill, int key, string block)
    {
        PlayerStats.grade = grade;
        DrillStatic.drillName = drill;
        Med(1);
        Play(10, 10);
        // Only keys D1score to D26score are scanned. Grade 4 saves nothing for D13, while grade 6
        // saves D12. Proceed runs "lessonModule", "G5" or "G6" by grade.
        Assert.Equal(key == 0 ? new int[0] : new[] { key }, Enumerable.Range(1, 26).Where(d => PlayerPrefs.HasKey("D" + d + "score")));
        Object.FindObjectOfType<QuizManagerMed>().proceed();
        Assert.Equal(block, fl.executedBlocks.Last());
    }

    [Theory]
    [InlineData("Hard", 4, "D6", 6)]
    [InlineData("Hard", 5, "D4", 0)]
    [InlineData("Tap", 4, "D18", 18)]
    [InlineData("Tap", 5, "D18", 0)]
    [InlineData("Tap", 6, "D19", 19)]
    [InlineData("Tap", 4, "D19", 0)]
    [InlineData("Falling", 4, "D1", 1)]
    [InlineData("Falling", 5, "D5", 5)]
    [InlineData("Falling", 4, "D7", 0)]
    [InlineData("Fading", 6, "D3", 3)]
    [InlineData("Fading", 4, "D4", 4)]
    [InlineData("Word", 4, "D9", 9)]
    [InlineData("Word", 4, "D21", 21)]
    [InlineData("Word", 4, "D12", 0)]
    [InlineData("Word", 5, "D9", 0)]
    [InlineData("Word", 5, "D12", 12)]
    [InlineData("Word", 6, "D22", 22)]
    [InlineData("Logic", 4, "D19", 19)]
    [InlineData("Logic", 5, "D19", 0)]
    [InlineData("Logic", 6, "D20", 20)]
    [InlineData("Logic", 4, "D20", 0)]
    public void TheDrillAndGradeChooseTheSaveKey(string game, int grade, string drill, int key)
    {
        PlayerStats.grade = grade;
        DrillStatic.drillName = drill;
        // length is whatever Load stored. Med, Hard, Falling and Fading ignore the 2 and play 10
        // questions, while Tap, Word and Logic play 2.
        Build(game, 1, 2);
        Play(length, length);
        Assert.Equal(key == 0 ? new int[0] : new[] { key }, Enumerable.Range(1, 26).Where(d => PlayerPrefs.HasKey("D" + d + "score")));
        // A key of 0 means no score key was expected to be saved.
        if (key > 0) Assert.Equal(length, PlayerPrefs.GetInt("D" + key + "score"));
        if (key > 0) Assert.StartsWith(Today, PlayerPrefs.GetString("D" + key + "DT"));
    }
}
