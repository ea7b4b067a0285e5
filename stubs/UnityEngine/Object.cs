// Stand-in for the Unity engine (not the engine itself): objects, components and the messages
// the engine sends them by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int s_NextInstanceId;
        private readonly int m_InstanceId = ++s_NextInstanceId;
        internal bool m_Destroyed;

        public string name { get; set; } = "";

        public int GetInstanceID() => m_InstanceId;

        /// <summary>Destroys the object at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Application.s_DestroyQueue.Add(obj);
        }

        internal virtual void DestroyNow() => m_Destroyed = true;

        /// <summary>A destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || ((ReferenceEquals(a, null) || a.m_Destroyed) && (ReferenceEquals(b, null) || b.m_Destroyed));
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>Calls the method of that name, private or public, declared anywhere in the target's class chain.</summary>
        internal static void SendMessageTo(object target, string methodName, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), methodName, args.Length);
            // DoNotWrapExceptions lets a message's exception escape and abort the rest of the
            // frame, unlike Unity, which logs it and goes on with the other scripts.
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Messages = new Dictionary<(Type, string, int), MethodInfo>();

        private static MethodInfo FindMessage(Type type, string methodName, int numArgs)
        {
            if (!s_Messages.TryGetValue((type, methodName, numArgs), out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == numArgs);
                }

                s_Messages[(type, methodName, numArgs)] = found;
            }

            return found;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public int layer;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            Application.s_GameObjects.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && !m_Destroyed;

        /// <summary>Sends Awake, then OnEnable when the component is enabled, while the object is active.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name };
            component.gameObject = this;
            components.Add(component);

            if (activeSelf && component is Behaviour behaviour)
                behaviour.Awaken();

            return component;
        }

        public T GetComponent<T>() => components.Where(c => !c.m_Destroyed).OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;

            activeSelf = value;

            foreach (Behaviour behaviour in GetComponents<Behaviour>())
            {
                if (value && !behaviour.m_Awoken)
                    behaviour.Awaken();
                else if (behaviour.enabled)
                    SendMessageTo(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>Calls the named method, private ones too, on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            // Only methods with exactly one parameter are found, and a missing receiver is silent;
            // Unity also calls a parameterless method of that name and by default logs an error
            // when nothing receives the message.
            foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
                SendMessageTo(behaviour, methodName, value);
        }

        internal override void DestroyNow()
        {
            foreach (Component component in components.ToArray())
                component.DestroyNow();

            base.DestroyNow();
            Application.s_GameObjects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        internal override void DestroyNow()
        {
            if (m_Destroyed)
                return;

            bool wasActiveAndEnabled = this is Behaviour active && active.isActiveAndEnabled;
            base.DestroyNow();
            gameObject.components.Remove(this);

            if (this is Behaviour behaviour && behaviour.m_Awoken)
            {
                if (wasActiveAndEnabled)
                    SendMessageTo(this, "OnDisable");

                SendMessageTo(this, "OnDestroy");
            }
        }
    }

    public class Behaviour : Component
    {
        private bool m_Enabled = true;
        internal bool m_Awoken;
        internal bool m_Started;

        /// <summary>Sends OnEnable or OnDisable on a change; reads the new state inside them.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;

                m_Enabled = value;

                if (m_Awoken && gameObject.activeInHierarchy)
                    SendMessageTo(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => m_Enabled && m_Awoken && !m_Destroyed && gameObject.activeInHierarchy;

        internal void Awaken()
        {
            m_Awoken = true;
            SendMessageTo(this, "Awake");

            if (m_Enabled && gameObject.activeInHierarchy)
                SendMessageTo(this, "OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield now; the frame loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starts even on an inactive object, running up to the first yield before the frame
            // loop drops it, unlike Unity, which refuses to start a coroutine on an inactive
            // object and logs an error.
            Coroutine coroutine = new Coroutine(this, routine);
            Application.s_Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine != null)
                coroutine.m_Done = true;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>Sends Awake and OnEnable; Destroy sends OnDisable and OnDestroy.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => Load(new T());

        /// <summary>A copy with the original's field values, sent Awake and OnEnable as a loaded asset is.</summary>
        public static T Instantiate<T>(T original) where T : ScriptableObject => Load((T)original.MemberwiseClone());

        private static T Load<T>(T instance) where T : ScriptableObject
        {
            SendMessageTo(instance, "Awake");
            SendMessageTo(instance, "OnEnable");
            return instance;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
                return;

            SendMessageTo(this, "OnDisable");
            SendMessageTo(this, "OnDestroy");
            base.DestroyNow();
        }
    }

    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();

        void OnAfterDeserialize();
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) => m_Seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour m_Owner;
        private readonly IEnumerator m_Routine;
        internal object m_Wait;
        internal float m_ResumeTime;
        internal bool m_Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        /// <summary>A routine ends with its owner's destruction or deactivation.</summary>
        internal bool IsAlive => !m_Done && m_Owner != null && m_Owner.gameObject.activeInHierarchy;

        internal void Step()
        {
            m_Done = !m_Routine.MoveNext();
            m_Wait = m_Done ? null : m_Routine.Current;

            if (m_Wait is WaitForSeconds wait)
                m_ResumeTime = Time.time + wait.m_Seconds;
        }
    }

    /// <summary>Position and orientation; no hierarchy, so the local values are the world values.</summary>
    public sealed class Transform : Component
    {
        private Vector3 m_Right = Vector3.right;
        private Vector3 m_Up = Vector3.up;
        private Vector3 m_Forward = Vector3.forward;

        public Vector3 position { get; set; }

        public Vector3 localPosition { get => position; set => position = value; }

        public Vector3 localScale { get; set; } = Vector3.one;

        /// <summary>
        /// The right and up setters keep the other current axes and rebuild forward from them,
        /// unlike Unity, which sets the rotation to the shortest turn from the world axis with
        /// FromToRotation, so results differ for a rotated transform.
        /// </summary>
        public Vector3 right { get => m_Right; set => LookRotation(Vector3.Cross(value, m_Up), m_Up); }

        public Vector3 up { get => m_Up; set => LookRotation(Vector3.Cross(m_Right, value), value); }

        public Vector3 forward { get => m_Forward; set => LookRotation(value, Vector3.up); }

        /// <summary>Degrees, applied as Unity does: around z, then x, then y.</summary>
        public Vector3 eulerAngles
        {
            get
            {
                float pitch = (float)Math.Asin(Math.Clamp(-m_Forward.y, -1f, 1f));
                float yaw = (float)Math.Atan2(m_Forward.x, m_Forward.z);
                float roll = (float)Math.Atan2(m_Right.y, m_Up.y);
                return new Vector3(Degrees(pitch), Degrees(yaw), Degrees(roll));
            }
            set
            {
                m_Right = Rotate(Vector3.right, value);
                m_Up = Rotate(Vector3.up, value);
                m_Forward = Rotate(Vector3.forward, value);
            }
        }

        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        private void LookRotation(Vector3 newForward, Vector3 upwards)
        {
            m_Forward = newForward.normalized;
            m_Right = Vector3.Cross(upwards, m_Forward).normalized;
            m_Up = Vector3.Cross(m_Forward, m_Right);
        }

        private static float Degrees(float radians) => (float)((radians * 180.0 / Math.PI + 360.0) % 360.0);

        private static Vector3 Rotate(Vector3 v, Vector3 degrees)
        {
            double x = degrees.x * Math.PI / 180.0, y = degrees.y * Math.PI / 180.0, z = degrees.z * Math.PI / 180.0;
            v = new Vector3((float)(v.x * Math.Cos(z) - v.y * Math.Sin(z)), (float)(v.x * Math.Sin(z) + v.y * Math.Cos(z)), v.z);
            v = new Vector3(v.x, (float)(v.y * Math.Cos(x) - v.z * Math.Sin(x)), (float)(v.y * Math.Sin(x) + v.z * Math.Cos(x)));
            return new Vector3((float)(v.x * Math.Cos(y) + v.z * Math.Sin(y)), v.y, (float)(-v.x * Math.Sin(y) + v.z * Math.Cos(y)));
        }
    }
}
