// Stand-in for the Unity engine (not the engine itself): the frame loop, time, logging and random numbers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Application
    {
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static float s_FixedTimeDebt;

        public static bool isPlaying => true;

        /// <summary>
        /// Advances one frame: the fixed steps that fit (Start, FixedUpdate, physics, WaitForFixedUpdate),
        /// then Start, Update, yield null and WaitForSeconds, the UI meshes, WaitForEndOfFrame and the destroys.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.time += deltaTime;
            s_FixedTimeDebt += deltaTime;

            // Runs every fixed step the accumulated time covers, with no cap on their number,
            // unlike Unity, whose Time.maximumDeltaTime limits the fixed steps of one frame.
            while (s_FixedTimeDebt >= Time.fixedDeltaTime - 1e-6f)
            {
                s_FixedTimeDebt -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                ResumeCoroutines(wait => wait is WaitForFixedUpdate);
            }

            Time.deltaTime = deltaTime;
            Broadcast("Update");
            ResumeCoroutines(wait => wait == null || wait is WaitForSeconds);

            // Rebuilds each active graphic on every frame, unlike Unity, which rebuilds only
            // graphics marked dirty.
            foreach (UI.Graphic graphic in Behaviours().OfType<UI.Graphic>().Where(g => g.isActiveAndEnabled))
                graphic.Rebuild();

            ResumeCoroutines(wait => wait is WaitForEndOfFrame);

            foreach (Object obj in s_DestroyQueue.ToArray())
                obj.DestroyNow();

            s_DestroyQueue.Clear();
        }

        /// <summary>Ends the play session: every object is destroyed and time starts again.</summary>
        public static void Quit()
        {
            // Destroys the scene and resets time so another session can run; Unity's
            // Application.Quit instead ends the player.
            foreach (GameObject gameObject in s_GameObjects.ToArray())
                gameObject.DestroyNow();

            s_Coroutines.Clear();
            s_DestroyQueue.Clear();
            Physics.Reset();
            Time.time = s_FixedTimeDebt = 0f;
        }

        internal static IEnumerable<Behaviour> Behaviours() => s_GameObjects.ToArray().SelectMany(g => g.GetComponents<Behaviour>());

        /// <summary>Start runs once, before a component's first FixedUpdate or Update.</summary>
        private static void Broadcast(string methodName)
        {
            foreach (MonoBehaviour behaviour in Behaviours().OfType<MonoBehaviour>())
            {
                if (!behaviour.isActiveAndEnabled)
                    continue;

                if (!behaviour.m_Started)
                {
                    behaviour.m_Started = true;
                    Object.SendMessageTo(behaviour, "Start");
                }

                if (behaviour.isActiveAndEnabled)
                    Object.SendMessageTo(behaviour, methodName);
            }
        }

        private static void ResumeCoroutines(Func<object, bool> isWaitingFor)
        {
            s_Coroutines.RemoveAll(c => !c.IsAlive);

            foreach (Coroutine coroutine in s_Coroutines.ToArray())
            {
                if (coroutine.IsAlive && isWaitingFor(coroutine.m_Wait) && !(coroutine.m_Wait is WaitForSeconds && Time.time < coroutine.m_ResumeTime))
                    coroutine.Step();
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        /// <summary>The frame's delta time; the fixed step's inside the fixed steps.</summary>
        public static float deltaTime { get; internal set; }

        public static float fixedDeltaTime { get; set; } = 0.02f;
    }

    /// <summary>Writes to the console.</summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        /// <summary>
        /// The context is ignored; in Unity it selects that object when the message is clicked in
        /// the editor.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);

        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);

        public static void LogWarning(object message, Object context) => LogWarning(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        public static void LogError(object message, Object context) => LogError(message);
    }

    public static class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        /// <summary>An int in [minInclusive, maxExclusive).</summary>
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : s_Random.Next(minInclusive, maxExclusive);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }
}
