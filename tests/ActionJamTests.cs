/*
 * Tests JamGameController, a seven-lane note game. Scene uses one note body for all seven keys and
 * builds seven lanes and droppers, plus two NoteActivator triggers: one left as an activator and
 * one set to destroyer. PlayChart starts the chart, waits for it to spawn, then sends the first
 * hits notes to the activator and the rest to the destroyer. The tests cover lanes lit by piano
 * keys, the lesson ending chosen by score, and the drill's score, stars, save and sound.
 */
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = JamGameController.GameState;

public class ActionJamTests : EngineTest
{
    JamGameController jam;
    Flowchart fl;
    NoteActivator activator, destroyer;

    void Scene(State mode, int items)
    {
        Host.Build(() =>
        {
            Make.Audio("D5", "C5", "finalSound");
            var f = Make.Finish();
            jam = Make.Add<JamGameController>("JamGameController");
            (jam.star1, jam.star2, jam.star3, jam.starEffects, jam.finishedPanel, jam.gameScore) = f;
            jam.fl = fl = Make.Flowchart("Closing", "Try");
            jam.trigger = Enumerable.Range(0, 7).Select(i => Make.Obj("lane" + i, null, false)).ToArray();
            GameObject note = ActionKit.Body<Rigidbody2D>("note", "Note").gameObject;
            note.AddComponent<NoteChar>();
            jam.keyNotes = Enumerable.Repeat(note, 7).ToArray();
            jam.DropperPos = Enumerable.Range(0, 7).Select(i => Make.Obj("dropper" + i)).ToArray();
            jam.popper = Make.Obj("popper");
            jam.numberOfItem = items;
            jam.startpanel = Make.Obj("startPanel");
            jam.pointText = Make.Text();
            jam.myGameState = mode;
            activator = Make.Add<NoteActivator>("activator");
            destroyer = Make.Add<NoteActivator>("destroyer").With(d => d.myDes = NoteActivator.destroyerState.destroyer);
        });
        Host.Step();
    }

    /// <summary>Plays the whole chart; the first hits notes reach an activator, the rest the destroyer.</summary>
    int PlayChart(float seconds, int hits)
    {
        jam.startGame();
        Host.Run(seconds);
        GameObject note;
        int n = 0;
        // Each Enter must take the note out of the scene, or Find would return the same note again
        // and the loop would never end.
        while ((note = GameObject.Find("note(Clone)")) != null)
        {
            // Every note handed on must still be falling.
            Assert.True(note.GetComponent<Rigidbody2D>().velocity.y < 0);
            ActionKit.Enter(n++ < hits ? activator : destroyer, note.transform);
        }
        // One more frame lets the controller react to the last note before the score is read.
        Host.Step();
        // Returns how many notes were sent, which is how many the chart spawned.
        return n;
    }

    [Theory]
    [InlineData(12, "Closing")]
    [InlineData(11, "Try")]
    public void KeysLightTheirLanesAndTheLessonChartEndsByScore(int hits, string block)
    {
        Scene(State.Lesson, 24);
        Button c6 = Make.Button("C6");
        // The C6 key is expected to light lane 6 and play the C5 clip; the lane goes dark again
        // within 2.1 seconds.
        jam.pianoTile(c6);
        Assert.True(jam.trigger[6].activeSelf);
        Assert.True(Make.Playing("C5"));
        Host.Run(2.1f);
        Assert.False(jam.trigger[6].activeSelf);
        // The lesson chart spawns 24 notes within 15.5 seconds. Twelve hits run Closing and eleven
        // run Try.
        Assert.Equal(24, PlayChart(15.5f, hits));
        Assert.Equal(hits.ToString(), jam.pointText.text);
        Assert.Equal(new[] { block }, fl.executedBlocks);
    }

    [Theory]
    [InlineData(4, "D26", 25, "011")]
    [InlineData(5, "D27", 48, "111")]
    [InlineData(6, "D27", 23, "000")]
    public void DrillChartOfFortyEightFinishesWithStarsSavesAndSounds(int grade, string drill, int hits, string stars)
    {
        PlayerStats.grade = grade;
        DrillStatic.drillName = drill;
        Scene(State.Drill, 48);
        // The drill chart spawns 48 notes within 30.5 seconds. In these rows 25 hits give 011, 48
        // give 111 and 23 give 000.
        Assert.Equal(48, PlayChart(30.5f, hits));
        Assert.True(jam.finishedPanel.activeSelf);
        Assert.Equal(hits + "/48", jam.gameScore.text);
        Assert.Equal(stars, Make.Stars(jam.star1, jam.star2, jam.star3));
        Assert.Equal(hits, PlayerPrefs.GetInt(drill + "score"));
        Host.Run(0.5f);
        Assert.True(Make.Playing("finalSound"));
    }

    [Fact]
    public void KeyUpSwitchesTheLaneOffAndOnlyNotesCount()
    {
        Scene(State.Lesson, 24);
        Button d5 = Make.Button("D5");
        jam.pianoTile(d5);
        jam.pianoTileUp(d5);
        Assert.False(jam.trigger[0].activeSelf);
        // A body that is not tagged Note scores nothing.
        ActionKit.Enter(activator, ActionKit.Body("leaf"));
        Host.Step();
        Assert.Equal("0", jam.pointText.text);
    }
}
