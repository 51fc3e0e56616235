/*
 * Tests FindHidden, a flashlight game in which the player collects hidden parts. Scene builds a
 * given number of part bodies with the player and the UI. The tests check three things: ten parts
 * end the lesson and run the closing block; the light goes out after twenty seconds and refills
 * while dark; and repeated touches and hints are ignored.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ActionFindHiddenTests : EngineTest
{
    FindHidden game;
    ItemTriggerRR[] parts;
    Collider2D player;

    void Scene(int partCount)
    {
        Host.Build(() =>
        {
            Make.Audio("Correct", "Launch");
            game = Make.Add<FindHidden>("ControlHolder");
            game.fl = Make.Flowchart("closing", "lightInstra");
            game.flashLight = Make.Add<Light>().With(l => l.enabled = false);
            game.hp = Make.Add<Slider>();
            game.itemText = Make.Text();
            game.starPop = Make.Obj("starPop");
            player = ActionKit.Body("player", "Player");
            parts = Enumerable.Range(0, partCount).Select(i => ActionKit.Body<ItemTriggerRR>("part" + i).With(p => p.status = ItemTriggerRR.Stats.parts)).ToArray();
        });
        Host.Step();
    }

    [Fact]
    public void TenPartsFoundUnderTheLightFinishTheLesson()
    {
        ActionKit.AtLesson3();
        Scene(10);
        game.openFlashlight();
        Host.Run(1);
        ActionKit.Near(95, game.hp.value);
        foreach (ItemTriggerRR part in parts)
        {
            ActionKit.Enter(part, player);
            // The 0.6 second gap keeps each touch outside the half-second window in which touches
            // count only once.
            Host.Run(0.6f);
        }
        Assert.Equal("Parts: 10/ 10", game.itemText.text);
        // Destroyed parts compare equal to null, so every part is expected to be destroyed.
        Assert.All(parts, p => Assert.True(p == null));
        Assert.Equal(4, PlayerPrefs.GetInt("LessonNumber"));
        Assert.Equal(new[] { "closing" }, game.fl.executedBlocks);
    }

    [Fact]
    public void LightRunsOutAfterTwentySecondsAndRefillsWhileDark()
    {
        Scene(0);
        game.openFlashlight();
        Host.Run(20.1f);
        Assert.False(game.flashLight.enabled);
        Host.Run(10);
        // Ten seconds of darkness refill the slider to about 10.
        Assert.InRange(game.hp.value, 9.8f, 10.3f);
    }

    [Fact]
    public void TouchesWithinHalfASecondCountOnceAndTheHintRunsOnce()
    {
        Scene(3);
        // The rock's entry does not count. parts[0] and parts[1] touch in the same instant and
        // count once, and parts[2], touched 0.6 seconds later, counts again: 2/10.
        ActionKit.Enter(parts[0], ActionKit.Body("rock"));
        ActionKit.Enter(parts[0], player);
        ActionKit.Enter(parts[1], player);
        Host.Run(0.6f);
        ActionKit.Enter(parts[2], player);
        Assert.Equal("Parts: 2/ 10", game.itemText.text);
        game.tellInstra();
        game.tellInstra();
        Assert.Equal(new[] { "lightInstra" }, game.fl.executedBlocks);
    }
}
