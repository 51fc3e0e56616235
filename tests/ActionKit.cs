using UnityEngine;
using Xunit;

/// <summary>Bodies and contacts for the action games, sent as the engine sends them.</summary>
static class ActionKit
{
    public static BoxCollider2D Body(string name, string tag = "Untagged") =>
        Make.Obj(name).With(g => g.tag = tag).AddComponent<BoxCollider2D>();

    public static T Body<T>(string name, string tag = "Untagged") where T : Component =>
        Body(name, tag).gameObject.AddComponent<T>();

    public static void Enter(Component target, Component other) =>
        target.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());

    public static void Hit(Component target, Component other) =>
        target.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other.GetComponent<Collider2D>()));

    public static void Near(double want, double got) => Assert.InRange(got, want - 0.05, want + 0.05);

    /// <summary>Lesson 3 played with lesson 3 unlocked; finishing it unlocks 4.</summary>
    public static void AtLesson3()
    {
        PlayerStats.LessonNumber = 3;
        PlayerPrefs.SetInt("LessonNumber", 3);
    }
}
