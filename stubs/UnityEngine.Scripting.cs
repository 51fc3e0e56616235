// Stand-in for Unity's scripting surface: MonoBehaviour with coroutines and Invoke, the yield
// instructions, Time, Debug and the inspector attributes. Only the members the scripts call; the
// loop that runs them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Host.Advance(co);
            return co;
        }

        /// <summary>Calls the named method after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) => Schedule(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Schedule(methodName, time, repeatRate);

        public void CancelInvoke() => Host.invocations.RemoveAll(i => i.owner == this);

        void Schedule(string methodName, float time, float repeatRate)
        {
            if (!Host.HasMethod(this, methodName))
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            else
                Host.invocations.Add(new Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Func<bool> wait;
        internal int yieldFrame;
        internal bool done;

        internal bool Ready() => wait == null || wait();
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// This stub's wait ends at once, while Unity's WaitForSecondsRealtime keeps waiting until
        /// waitTime seconds of unscaled real time have passed.
        /// </summary>
        public override bool keepWaiting => false;
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float deltaTime { get; internal set; } = Host.FrameTime;
        public static float unscaledDeltaTime { get; internal set; } = Host.FrameTime;
        public static float fixedDeltaTime { get; set; } = Host.FrameTime;
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>Host: every message logged, in order.</summary>
        public static readonly List<(LogType type, string message)> logs = new List<(LogType, string)>();

        public static void Log(object message) => logs.Add((LogType.Log, message?.ToString() ?? "Null"));
        public static void LogWarning(object message) => logs.Add((LogType.Warning, message?.ToString() ?? "Null"));
        public static void LogError(object message) => logs.Add((LogType.Error, message?.ToString() ?? "Null"));
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    public sealed class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while Unity keeps it in the attribute's header field
        /// for the inspector to draw.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public sealed class SpaceAttribute : Attribute { }

    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// The bounds are discarded in this stub, while Unity stores them in the attribute's min
        /// and max fields.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    /// <summary>AddComponent adds the named component first when the object lacks it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
