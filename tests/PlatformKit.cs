using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>Scene pieces and on-screen presses for the vehicle and platformer tests.</summary>
static class PlatformKit
{
    public const int Ground = 8, Boxes = 9, Walls = 10;

    /// <summary>An empty object at (x, y), local to the parent when there is one.</summary>
    public static Transform At(string name, float x, float y, Transform parent = null)
    {
        Transform t = Make.Obj(name, parent).transform;
        t.localPosition = new Vector3(x, y, 0);
        return t;
    }

    /// <summary>A one-unit box collider at (x, y) on a layer, with a tag.</summary>
    public static BoxCollider2D Box(string name, float x, float y, int layer = 0, string tag = "Untagged")
    {
        BoxCollider2D b = At(name, x, y).gameObject.AddComponent<BoxCollider2D>();
        b.gameObject.layer = layer;
        b.tag = tag;
        return b;
    }

    /// <summary>An on-screen button pressed for a frame, then released for a frame.</summary>
    public static void Tap(string button)
    {
        CrossPlatformInputManager.SetButtonDown(button);
        Host.Step();
        CrossPlatformInputManager.SetButtonUp(button);
        Host.Step();
    }
}
