/*
 * Builds small scenes for the robot, token, icon, pinch, jigsaw-piece and assembly puzzles, then
 * drives them as clicks, touches, drags and trigger messages would. Afterwards it checks sprites,
 * scales, positions, played sounds and which flowchart blocks ran. Each class builds its scene
 * with Host.Build, or registers one with Host.AddScene and loads it. Host.Step or Host.Run then
 * advances the scene before any input is given. Static state such as PlayerStats.grade and the
 * AssembleController counters is set at the start of a test, so values left by earlier tests do
 * not carry in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PuzzleRobotTests : EngineTest
{
    RobotActivity R;

    /// <summary>
    /// Three sprites a1 to a3, an image at half scale and a flowchart with the panel blocks and one
    /// back block per grade. The half scale is the start value that the zoom test multiplies. The
    /// single Host.Step lets start-up run before any click.
    /// </summary>
    void Scene()
    {
        Host.Build(() =>
        {
            Make.Audio("butClick", "Launch");
            R = Make.Add<RobotActivity>();
            R.sprites = new[] { "a1", "a2", "a3" }.Select(Make.Sprite).ToList();
            R.imageHolder = Make.Add<Image>("picture");
            R.imageHolder.rectTransform.localScale = new Vector3(0.5f, 0.5f, 1);
            R.fl = Make.Flowchart("movePanel", "movePanelIn", "back4", "back5", "back6");
        });
        Host.Step();
    }

    /// <summary>
    /// The button's name carries the value under test (an activity number or a zoom level). The
    /// handler receives the button itself, so the component can read that name.
    /// </summary>
    void Click(string name, System.Action<Button> handler)
    {
        Button b = Make.Button(name);
        b.onClick.AddListener(() => handler(b));
        b.onClick.Invoke();
    }

    [Fact]
    public void ActivityButtonShowsItsPictureAndTogglesThePanel()
    {
        Scene();
        // Button "3" must show sprite a3, size the image to 64 by 32 and run movePanel. The next
        // click runs movePanelIn, so the panel block alternates from one click to the next.
        Click("3", R.switchActivity);
        Assert.Equal("a3", R.imageHolder.sprite.name);
        Assert.Equal(new Vector2(64, 32), (Vector2)R.imageHolder.rectTransform.sizeDelta);
        Assert.Equal(new[] { "movePanel" }, R.fl.executedBlocks);
        Click("1", R.switchActivity);
        Assert.Equal("a1", R.imageHolder.sprite.name);
        Assert.Equal("movePanelIn", R.fl.executedBlocks.Last());
    }

    [Fact]
    public void ZoomScalesFromTheStartScale()
    {
        Scene();
        // Each zoom level multiplies the 0.5 start scale: zoom3 gives 1.5, zoom2 gives 1 and zoom1
        // returns to 0.5. Zooming from the current scale would give 3 after zoom2 instead of 1.
        Click("zoom3", R.zoom);
        Assert.Equal(new Vector3(1.5f, 1.5f, 1), R.imageHolder.rectTransform.localScale);
        Click("zoom2", R.zoom);
        Assert.Equal(new Vector3(1, 1, 1), R.imageHolder.rectTransform.localScale);
        Click("zoom1", R.zoom);
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), R.imageHolder.rectTransform.localScale);
    }

    [Theory]
    [InlineData(4, "back4")]
    [InlineData(6, "back6")]
    public void BackRunsTheGradesBlock(int grade, string block)
    {
        // Grade picks the back block, so grade 4 runs back4 and grade 6 runs back6, and the Launch
        // sound plays either way.
        PlayerStats.grade = grade;
        Scene();
        R.back();
        Assert.Equal(new[] { block }, R.fl.executedBlocks);
        Assert.True(Make.Playing("Launch"));
    }
}

public class PuzzleTokenTests : EngineTest
{
    [Fact]
    public void TokenWalksAndTurnsThroughItsSteps()
    {
        moveMiniRanger m = null;
        Host.Build(() => m = Make.Add<moveMiniRanger>().With(r => (r.img, r.numArr) = (Make.Add<Image>("token"), new[] { 1, 2, 3 })));
        RectTransform t = m.img.rectTransform;
        // A full second with no call must leave the token at the origin, so movement starts only
        // with checkAnswer.
        Host.Run(1);
        Assert.Equal(Vector3.zero, t.localPosition);
        m.checkAnswer();
        // Each step of numArr takes about four seconds and covers roughly 120 units. First the
        // token moves along x. Then it turns so its right axis points up and moves along y. Then
        // it turns back and moves along x again. The ranges allow for frame timing.
        Host.Run(4.1f);
        Assert.InRange(t.localPosition.x, 120, 122);
        Assert.Equal(1, t.right.y, 3);
        Host.Run(4);
        Assert.InRange(t.localPosition.x, 120, 122);
        Assert.InRange(t.localPosition.y, 120, 122);
        Assert.Equal(1, t.right.x, 3);
        Host.Run(4.1f);
        Assert.InRange(t.localPosition.x, 240, 244);
        Assert.InRange(t.localPosition.y, 120, 122);
        // Once the three steps are done, two more seconds must not move it.
        Vector3 end = t.localPosition;
        Host.Run(2);
        Assert.Equal(end, t.localPosition);
    }
}

public class PuzzleIconTests : EngineTest
{
    [Fact]
    public void EachIconGetsAChildImage()
    {
        IconPreview p = null;
        // Two sprites must yield two children, in order, named icon0 and icon1, each with an Image
        // showing its sprite.
        Host.Build(() => p = Make.Add<IconPreview>().With(i => i.icons = new[] { Make.Sprite("robot"), Make.Sprite("gear") }));
        Assert.Equal(new[] { "icon0:robot", "icon1:gear" }, p.transform.Cast<Transform>().Select(c => c.name + ":" + c.GetComponent<Image>().sprite.name));
    }
}

public class PuzzlePinchTests : EngineTest
{
    [Fact]
    public void TwoFingersDoubleTheImage()
    {
        PinchScale p = null;
        Host.Build(() => p = Make.Add<PinchScale>().With(s => s.imageHolder = Make.Add<Image>()));
        // One touch, even a moving one, must leave the scale at one.
        Input.SetTouches(new Touch { position = new Vector2(10, 10), deltaPosition = new Vector2(-5, 0) });
        Host.Step();
        Assert.Equal(Vector3.one, p.imageHolder.rectTransform.localScale);
        // Two touches 30 units apart, the second moving 10 units, must give a scale of 2 on x and
        // y. z comes out as 0, not the previous 1.
        Input.SetTouches(new Touch { position = new Vector2(10, 10) }, new Touch { position = new Vector2(40, 10), deltaPosition = new Vector2(10, 0) });
        Host.Step();
        Assert.Equal(new Vector3(2, 2, 0), p.imageHolder.rectTransform.localScale);
    }
}

public class PuzzlePieceTests : EngineTest
{
    pieceDropHandler drop;
    pieceDragHandler piece;
    Image picture;

    /// <summary>
    /// The inventory holds prefabs gear and wheel. The picture named gear sits at x 300, and the
    /// dragged piece is named "gear piece".
    /// </summary>
    void Scene()
    {
        Host.Build(() =>
        {
            PuzzleList.Camera();
            drop = Make.Add<pieceDropHandler>("inventory").With(d => d.gameObject.AddComponent<RectTransform>());
            drop.pieces = new List<GameObject> { Make.Obj("gear"), Make.Obj("wheel") };
            picture = Make.Add<Image>("gear");
            picture.transform.position = new Vector3(300, 0);
            piece = Make.Add<pieceDragHandler>("gear piece");
        });
        Host.Step();
    }

    /// <summary>
    /// Plays one whole drag in event-system order: begin, move under a touch at x, drop on the
    /// inventory with a touch in the given phase, then end. Every drag must set
    /// pieceDragHandler.beingDragged while it lasts and follow the touch. It must also end with the
    /// piece back at the origin and beingDragged null.
    /// </summary>
    void DragTo(float x, TouchPhase release)
    {
        var e = new PointerEventData(null) { pointerDrag = piece.gameObject, pointerEnter = picture.gameObject };
        piece.OnBeginDrag(e);
        Assert.Same(piece.gameObject, pieceDragHandler.beingDragged);
        Input.SetTouches(new Touch { position = new Vector2(x, 0), phase = TouchPhase.Moved });
        piece.OnDrag(e);
        Assert.Equal(new Vector3(x, 0), piece.transform.position);
        Input.SetTouches(new Touch { position = new Vector2(x, 0), phase = release });
        drop.OnDrop(e);
        piece.OnEndDrag(e);
        Assert.Equal(Vector3.zero, piece.transform.position);
        Assert.Null(pieceDragHandler.beingDragged);
    }

    [Fact]
    public void ReleasedOverItsPictureTheMatchingPieceSpawnsOnce()
    {
        Scene();
        // A release over the picture spawns one gear clone at the picture's position, disables the
        // picture and removes gear from the list, leaving wheel. The clone is renamed so the
        // second drag can show that no further clone appears.
        DragTo(300, TouchPhase.Ended);
        Assert.Equal(new Vector3(300, 0), GameObject.Find("gear(Clone)").transform.position);
        Assert.False(picture.enabled);
        Assert.Equal(new[] { "wheel" }, drop.pieces.Select(p => p.name));
        GameObject.Find("gear(Clone)").name = "placed";
        DragTo(300, TouchPhase.Ended);
        Assert.Null(GameObject.Find("gear(Clone)"));
    }

    [Theory]
    [InlineData(300, TouchPhase.Moved)]
    [InlineData(20, TouchPhase.Ended)]
    public void NoSpawnBeforeReleaseOrInsideThePanel(float x, TouchPhase release)
    {
        // A touch still in the Moved phase, or a release at x 20, must spawn nothing and keep both
        // pieces in the list.
        Scene();
        DragTo(x, release);
        Assert.Null(GameObject.Find("gear(Clone)"));
        Assert.Equal(2, drop.pieces.Count);
    }
}

public class PuzzleAssembleTests : EngineTest
{
    /// <summary>
    /// Draggable parts are tagged with their kind's name and sit at y 0. Slots get no tag and sit
    /// at y 10. Every part gets a trigger collider.
    /// </summary>
    static AssembleParts Part(string name, AssembleParts.partState kind, float x, bool slot = false)
    {
        AssembleParts p = Make.Add<AssembleParts>(name).With(a => (a.itemState, a.partCat) = (kind, slot ? AssembleParts.partCategory.DragTarget : AssembleParts.partCategory.Draggable));
        p.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        if (!slot) p.tag = kind.ToString();
        p.transform.position = new Vector3(x, slot ? 10 : 0);
        return p;
    }

    /// <summary>The part is dragged onto the other and both get the trigger message.</summary>
    static void Enter(AssembleParts part, AssembleParts other)
    {
        // The part is moved onto the other before the messages, and the trigger message is sent to
        // both objects, as a physics overlap of two triggers would.
        part.transform.position = other.transform.position;
        part.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
        other.SendMessage("OnTriggerEnter2D", part.GetComponent<Collider2D>());
    }

    [Fact]
    public void PartsOnTheSlotsBuildTheRangerShownInPartTwo()
    {
        // The counters are static and outlive scenes and tests, so they are zeroed first.
        AssembleController.head = AssembleController.body = AssembleController.wheels = 0;
        var parts = new Dictionary<string, AssembleParts>();
        AssembleController a = null;
        Host.AddScene("Part1", () =>
        {
            Make.Audio("Launch", "invalid");
            a = Make.Add<AssembleController>();
            a.fl = Make.Flowchart();
            // The moveToPart2 block loads Part2, so a successful build can be followed into the
            // second scene.
            a.fl.SetBlock("moveToPart2", () => SceneManager.LoadScene("Part2"));
            foreach (var kind in new[] { AssembleParts.partState.head, AssembleParts.partState.body, AssembleParts.partState.wheel })
                parts[kind + "Slot"] = Part(kind + "Slot", kind, 0, true);
            foreach (string n in new[] { "head1", "head2", "body3", "wheel1" })
                parts[n] = Part(n, (AssembleParts.partState)System.Enum.Parse(typeof(AssembleParts.partState), n[..^1]), parts.Count * 20);
        });
        Host.AddScene("Part2", () =>
        {
            // The Part2 controller gets sprites h1 to h3, b1 to b3 and w1 to w3, plus three
            // renderers for the chosen ones.
            a = Make.Add<AssembleController>().With(c => c.gpart = AssembleController.GamePart.part2);
            (a.heads, a.bodies, a.wheelss) = (Sprites("h"), Sprites("b"), Sprites("w"));
            (a.charHead, a.charBody, a.charWheels) = (Make.Add<SpriteRenderer>().gameObject, Make.Add<SpriteRenderer>().gameObject, Make.Add<SpriteRenderer>().gameObject);
        });
        SceneManager.LoadScene("Part1");
        Host.Step();
        Vector3 home = parts["head1"].transform.position;
        // head1 in the head slot sets head to 1. With body and wheels still empty, buildRanger
        // plays invalid and runs no block.
        Enter(parts["head1"], parts["headSlot"]);
        Assert.Equal(1, AssembleController.head);
        a.buildRanger();
        Assert.True(Make.Playing("invalid"));
        Assert.Empty(a.fl.executedBlocks);
        // head2 dropped on head1 sends head1 back to its start. head2 in the head slot then sets
        // head to 2, and body3 in the head slot is ignored, so body stays 0.
        Enter(parts["head2"], parts["head1"]);
        Assert.Equal(home, parts["head1"].transform.position);
        Enter(parts["head2"], parts["headSlot"]);
        Enter(parts["body3"], parts["headSlot"]);
        Assert.Equal(2, AssembleController.head);
        Assert.Equal(0, AssembleController.body);
        Enter(parts["body3"], parts["bodySlot"]);
        Enter(parts["wheel1"], parts["wheelSlot"]);
        // With head 2, body 3 and wheel 1 set, the build plays Launch. One step later Part2 is
        // loaded, and its controller shows h2, b3 and w1.
        a.buildRanger();
        Assert.True(Make.Playing("Launch"));
        Host.Step();
        Assert.Equal(AssembleController.GamePart.part2, a.gpart);
        Assert.Equal("h2 b3 w1", string.Join(" ", new[] { a.charHead, a.charBody, a.charWheels }.Select(c => c.GetComponent<SpriteRenderer>().sprite.name)));
    }

    /// <summary>
    /// Names run from 1, so a counter value n matches the sprite named with n.
    /// </summary>
    static Sprite[] Sprites(string kind) => Enumerable.Range(1, 3).Select(i => Make.Sprite(kind + i)).ToArray();
}
