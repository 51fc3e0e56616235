/*
 * Plays the picture-word scene with the RoundScenes helpers, spelling by tapping letter buttons.
 * It checks slot contents, which letters are used up, the score, the stars, the save key and the
 * proceed block. One test leaves a drill, restarts as another, and answers late. The other clears
 * slots after a wrong answer, removes a letter by tapping its slot, and uses the clear method.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static RoundScenes;
using Object = UnityEngine.Object;

/// <summary>Job C7: the picture-word round, spelt with letter buttons into answer slots.</summary>
public class RoundWordTests : EngineTest
{
    [Fact]
    public void WordRoundScoresAFullRightAnswerSavesD10AndProceeds()
    {
        PlayerStats.grade = 5;
        // A drill left midway, after one right answer, leaves nothing to the next one.
        DrillStatic.drillName = "D12";
        Word(2, 2);
        Answer(true);
        NextLoad();
        DrillStatic.drillName = "D10";
        SceneManager.LoadScene("Word");
        Host.Step();
        wordGameScript w = Object.FindObjectOfType<wordGameScript>();
        Assert.Equal("0/2", w.wordPicScore.text);
        // Five slots: three for "SUN" plus two for "UP".
        Assert.Equal(5, w.answerHolder.Count);
        Type("SU");
        Assert.Equal("SU", Slots(w));
        // Each letter placed in a slot makes its button non-interactable.
        Assert.Equal(2, Letters.Count(b => !b.interactable));
        Type("NUP");
        NextLoad();
        Assert.Equal("1/2", Object.FindObjectOfType<wordGameScript>().wordPicScore.text);
        // Spelt right after the time is up: it does not score.
        Host.Run(6.1f);
        Answer(true);
        NextLoad();
        Assert.Equal("1/2", fin.score.text);
        Assert.Equal("001", Stars);
        Assert.Equal(1, PlayerPrefs.GetInt("D10score"));
        // In normal mode proceed runs "proceed"; the flowchart-mode test below ends in "G4"
        // instead.
        Object.FindObjectOfType<wordGameScript>().proceed();
        Assert.Equal("proceed", fl.executedBlocks.Last());
    }

    [Fact]
    public void WordSlotsEmptyAfterAWrongAnswerAndGiveTheirLettersBack()
    {
        PlayerStats.grade = 4;
        Word(1, 1, true);
        wordGameScript w = Object.FindObjectOfType<wordGameScript>();
        Type("XUNUP");
        Assert.Equal("XUNUP", Slots(w));
        // After a wrong full spelling every letter is free again, and the slots empty within 1.1
        // s.
        Assert.All(Letters, b => Assert.True(b.interactable));
        Host.Run(1.1f);
        Assert.Equal("", Slots(w));
        Type("SUN");
        // Tapping slot 1 removes its "U" and frees that letter, leaving "SN" with two letters in
        // use.
        w.answerHolder[1].onClick.Invoke();
        Assert.Equal("SN", Slots(w));
        Assert.Equal(2, Letters.Count(b => !b.interactable));
        w.answerfieldClear();
        Assert.Equal("", Slots(w));
        Assert.All(Letters, b => Assert.True(b.interactable));
        Answer(true);
        NextLoad();
        Assert.Equal("1/1", fin.score.text);
        Assert.Equal("111", Stars);
        Object.FindObjectOfType<wordGameScript>().proceed();
        Assert.Equal("G4", fl.executedBlocks.Last());
    }
}
