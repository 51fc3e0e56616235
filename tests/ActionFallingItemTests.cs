/*
 * Drives FallingItemGame by building its scene, advancing time with Host.Run and sending trigger
 * and collision messages through ActionKit as the engine would. The theory spawns twenty items and
 * sends each one either to the player or to the floor. It then checks the score text, the star
 * pattern, whether a score is saved for that grade and drill, the final sound, and that a late
 * landing does not finish the game again. The fact checks the spawner's sweep, the dropper's
 * five-second rhythm and that the destroyer removes dropped rocks but leaves the player.
 */
using UnityEngine;
using Xunit;

public class ActionFallingItemTests : EngineTest
{
    FallingItemGame game;
    Collider2D player, floor;

    /// <summary>
    /// Builds the scene and then steps one frame before the test acts. A test that needs extra
    /// objects builds them in its own Host.Build before calling this.
    /// </summary>
    void Scene()
    {
        Host.Build(() =>
        {
            Make.Audio("Correct", "dropSound", "finalSound");
            var f = Make.Finish();
            game = Make.Add<FallingItemGame>("ControlHolder");
            (game.star1, game.star2, game.star3, game.starEffects, game.finishedPanel, game.gameScore) = f;
            game.itemImg = new[] { Make.Sprite("gear"), Make.Sprite("bolt") };
            game.item = ActionKit.Body<SpriteRenderer>("item").gameObject;
            game.item.AddComponent<ItemTriggerRR>().status = ItemTriggerRR.Stats.parts2;
            game.item.transform.position = new Vector3(0, 50, 0);
            game.spawner = Make.Obj("spawner");
            game.post = new[] { Make.Obj("left"), Make.Obj("right") };
            game.post[0].transform.position = new Vector3(-2, 0, 0);
            game.post[1].transform.position = new Vector3(2, 0, 0);
            game.spawnerSpeed = 4;
            game.moveRight = true;
            game.itemText = Make.Text();
            game.starPop = Make.Obj("starPop");
            game.itemPop = Make.Obj("itemPop");
            game.startPanel = Make.Obj("startPanel");
            game.numberOfQuestion = 20;
            player = ActionKit.Body("player", "Player");
            floor = ActionKit.Body("floor", "BreakableFloor");
        });
        Host.Step();
    }

    [Theory]
    [InlineData(4, "D25", 14, true, "D25score", "011")]
    [InlineData(6, "D26", 20, true, "D26score", "111")]
    [InlineData(5, "D25", 10, false, null, "001")]
    public void TwentyCaughtOrMissedItemsEndTheGame(int grade, string drill, int caught, bool lastCaught, string key, string stars)
    {
        PlayerStats.grade = grade;
        DrillStatic.drillName = drill;
        Scene();
        // A spare item made before the game starts. It is renamed so that it does not carry the
        // default "item(Clone)" name, which the loop's Find uses to locate each spawned item.
        GameObject late = Object.Instantiate(game.item);
        late.name = "late";
        game.gameStart();
        Assert.False(game.startPanel.activeSelf);
        for (int i = 0; i < 20; i++)
        {
            // The first item is expected about 2.1 seconds after gameStart, and each later one 1.5
            // seconds after the one before.
            Host.Run(i == 0 ? 2.1f : 1.5f);
            GameObject item = GameObject.Find("item(Clone)");
            Assert.Contains(item.GetComponent<SpriteRenderer>().sprite, game.itemImg);
            // With caught 14 and lastCaught true, items i = 6 to 19 reach the player and items 0
            // to 5 the floor. With caught 10 and lastCaught false, items 0 to 9 are caught.
            ActionKit.Enter(item.transform, (lastCaught ? i >= 20 - caught : i < caught) ? player : floor);
        }
        Assert.Equal(caught + "/20", game.gameScore.text);
        Assert.Equal(stars, Make.Stars(game.star1, game.star2, game.star3));
        // The grade 5, D25 row expects no score to be saved under either drill key.
        if (key != null) Assert.Equal(caught, PlayerPrefs.GetInt(key));
        else Assert.False(PlayerPrefs.HasKey("D25score") || PlayerPrefs.HasKey("D26score"));
        Host.Run(0.6f);
        Assert.True(Make.Playing("finalSound"));
        Host.Run(2);
        Assert.Null(GameObject.Find("item(Clone)"));
        // An item still falling at the end lands afterwards: the game does not finish again.
        ActionKit.Enter(late.transform, floor);
        Host.Run(0.6f);
        Assert.False(Make.Playing("finalSound"));
    }

    [Fact]
    public void SpawnerSweepsDropperDropsEveryFiveSecondsDestroyerSparesThePlayer()
    {
        DropperController dropper = null;
        Host.Build(() =>
        {
            dropper = Make.Add<DropperController>();
            dropper.itemsToDrop = new[] { ActionKit.Body("rock").gameObject };
            Make.Add<DropDestroyer>("ground");
        });
        Scene();
        var ground = Object.FindObjectOfType<DropDestroyer>();
        // After 0.75 seconds the spawner, set to move right at speed 4, is expected near x = 1.
        Host.Run(0.75f);
        Assert.InRange(game.spawner.transform.position.x, 0.8f, 1.2f);
        // The test is at 4.95 seconds here, so no rock has dropped yet. By 5.15 seconds one has
        // dropped, which the Find in the next Hit relies on.
        Host.Run(4.2f);
        Assert.Null(GameObject.Find("rock(Clone)"));
        Host.Run(0.2f);
        ActionKit.Hit(ground, player);
        ActionKit.Hit(ground, GameObject.Find("rock(Clone)").transform);
        // At 9.95 seconds the hit rock is gone and the next drop is not yet due. The player, hit
        // in the same way, must still exist. By 10.15 seconds a new rock has dropped.
        Host.Run(4.8f);
        Assert.Null(GameObject.Find("rock(Clone)"));
        Assert.NotNull(GameObject.Find("player"));
        Host.Run(0.2f);
        Assert.NotNull(GameObject.Find("rock(Clone)"));
    }
}
