// Stand-in for the Unity engine (the host these machines lack): only the members the plug-in
// calls. FrameLoop.RunFrame is the host's part: each call is one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static void DontDestroyOnLoad(Object target) { } // there are no scenes to unload
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public sealed class Transform : Component
    {
        public Transform root { get { return this; } } // no parenting: every object is a root
    }

    public sealed class GameObject : Object
    {
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        /// <summary>Runs the component's Awake at once and its Update on every frame, as Unity does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Magic(component, "Awake")?.Invoke();
            var update = Magic(component, "Update");
            if (update != null) FrameLoop.s_updates.Add(update);
            return component;
        }

        static Action Magic(Component component, string method)
        {
            var info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            return info == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), component, info);
        }
    }

    public class ScriptableObject : Object { }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            FrameLoop.Advance(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public virtual bool isDone { get { return true; } }
    }

    /// <summary>
    /// The frame loop that the host drives: every frame calls Update on live behaviours, then moves
    /// on each coroutine whose wait is over (null: one frame, WaitForSeconds: real seconds,
    /// AsyncOperation: until done). The thread that calls RunFrame is Unity's thread.
    /// </summary>
    public static class FrameLoop
    {
        internal static readonly List<Action> s_updates = new List<Action>();
        static List<KeyValuePair<IEnumerator, Func<bool>>> s_waiting = new List<KeyValuePair<IEnumerator, Func<bool>>>();

        public static void RunFrame()
        {
            foreach (var update in s_updates.ToArray())
            {
                Run(update);
            }
            var waiting = s_waiting;
            s_waiting = new List<KeyValuePair<IEnumerator, Func<bool>>>();
            foreach (var routine in waiting)
            {
                if (routine.Value()) Advance(routine.Key);
                else s_waiting.Add(routine);
            }
        }

        internal static void Advance(IEnumerator routine)
        {
            bool more = false;
            Run(() => more = routine.MoveNext());
            if (!more)
            {
                return;
            }
            Func<bool> ready = () => true;
            if (routine.Current is WaitForSeconds wait)
            {
                long due = Environment.TickCount64 + (long)(wait.seconds * 1000);
                ready = () => Environment.TickCount64 >= due;
            }
            else if (routine.Current is AsyncOperation operation)
            {
                ready = () => operation.isDone;
            }
            s_waiting.Add(new KeyValuePair<IEnumerator, Func<bool>>(routine, ready));
        }

        /// <summary>As in Unity, an exception is logged and the frame goes on.</summary>
        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    /// <summary>version and identifier come from the settings UNITY_APP_VERSION and UNITY_APP_IDENTIFIER.</summary>
    public static class Application
    {
        public static string version { get { return Environment.GetEnvironmentVariable("UNITY_APP_VERSION") ?? "1.0"; } }
        public static string identifier { get { return Environment.GetEnvironmentVariable("UNITY_APP_IDENTIFIER") ?? "com.fancy.game"; } }
        public static bool isPlaying { get { return true; } }

        public static NetworkReachability internetReachability
        {
            get { return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class TextAsset : Object { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
