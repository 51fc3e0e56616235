using System;
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, no saved prefs and the shared player state cleared.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        PlayerStats.grade = 0;
        PlayerStats.LessonNumber = 0;
        PlayerStats.isTalking = PlayerStats.carrying = PlayerStats.grabbed = PlayerStats.onLadder = PlayerStats.isAllowed = false;
        DrillStatic.drillName = null;
        LogicFormGame.firstRun = false;
        Timer.initialTime = 0.0f;
    }
}

/// <summary>Builds the scene objects the tests need, as a scene file would hold them.</summary>
public static class Make
{
    public static GameObject Obj(string name = "obj", Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name = null, Transform parent = null) where T : Component =>
        Obj(name ?? typeof(T).Name, parent).AddComponent<T>();

    public static Text Text(string name = "text", string text = "") => Obj(name).AddComponent<Text>().With(t => t.text = text);

    public static Button Button(string name, params string[] texts)
    {
        Button b = Add<Button>(name);
        foreach (string text in texts) Add<Text>(name + " label", b.transform).text = text;
        return b;
    }

    public static Sprite Sprite(string name) => new Sprite { name = name, rect = new Rect(0, 0, 64, 32) };

    public static T Get<T>(this object target, string field) => Host.Get<T>(target, field);

    public static T With<T>(this T item, Action<T> set)
    {
        set(item);
        return item;
    }

    /// <summary>An AudioManager with a one-second clip for each named sound.</summary>
    public static AudioManager Audio(params string[] names)
    {
        AudioManager m = null;
        Host.Build(() =>
        {
            m = Add<AudioManager>("AudioManager");
            m.sounds = names.Select(n => new Sound { name = n, clip = AudioClip.Create(n, 44100, 1, 44100, false), volume = 1, pitch = 1 }).ToArray();
        });
        return m;
    }

    public static bool Playing(string sound) =>
        AudioManager.instance.sounds.First(s => s.name == sound).source.isPlaying;

    /// <summary>A flowchart whose named blocks exist and do nothing.</summary>
    public static Flowchart Flowchart(params string[] blocks)
    {
        Flowchart fl = Add<Flowchart>("Flowchart");
        foreach (string b in blocks) fl.SetBlock(b, null);
        return fl;
    }

    /// <summary>Three inactive stars, an effect and an inactive finished panel with its score text.</summary>
    public static (GameObject star1, GameObject star2, GameObject star3, GameObject effects, GameObject panel, Text score) Finish() =>
        (Obj("star1", null, false), Obj("star2", null, false), Obj("star3", null, false), Obj("effects"), Obj("finishedPanel", null, false), Text("gameScore"));

    public static bool[] Lit(params GameObject[] stars) => stars.Select(s => s.activeSelf).ToArray();

    /// <summary>The stars shown, as "011" for star2 and star3 lit.</summary>
    public static string Stars(params GameObject[] stars) => string.Concat(Lit(stars).Select(on => on ? '1' : '0'));
}
