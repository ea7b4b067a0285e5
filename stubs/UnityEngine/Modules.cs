// Stand-in for the Unity engine (not the engine itself): navigation, camera, animator, events,
// pointer input, UI graphics and the attributes the scripts carry.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        /// <summary>Perspective ray from the camera's position through a pixel; fieldOfView is vertical, in degrees.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float x = (2f * position.x / pixelWidth - 1f) * halfHeight * pixelWidth / pixelHeight;
            float y = (2f * position.y / pixelHeight - 1f) * halfHeight;
            return new Ray(transform.position, transform.right * x + transform.up * y + transform.forward);
        }
    }

    public struct AnimatorStateInfo
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, int> m_Integers = new Dictionary<int, int>();

        /// <summary>
        /// string.GetHashCode is randomized per process on .NET, so these ids change between runs,
        /// unlike Unity's, which stay the same.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();

        public void SetInteger(int id, int value) => m_Integers[id] = value;

        public int GetInteger(int id) => m_Integers.TryGetValue(id, out int value) ? value : 0;
    }

    /// <summary>The animator calls OnStateEnter when its state is entered.</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class SpaceAttribute : PropertyAttribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The required type is ignored: AddComponent never adds it, unlike Unity, which adds it
        /// automatically.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }

        public string menuName { get; set; }
    }

    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}

namespace UnityEngine.AI
{
    /// <summary>
    /// The whole world is walkable: the path runs straight along the ground plane (heights are
    /// left out) from nextPosition to the destination. The agent does not move the transform itself.
    /// </summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        /// <summary>
        /// Ignored in this stub: only Warp and the setter change nextPosition, and nothing moves
        /// the transform, whereas Unity's agent with updatePosition set moves the transform along
        /// its path.
        /// </summary>
        public bool updatePosition = true;
        public bool updateRotation = true;
        public bool updateUpAxis = true;

        public Vector3 destination { get; private set; }

        public bool hasPath { get; private set; }

        public bool isStopped { get; set; }

        public bool isOnNavMesh => isActiveAndEnabled;

        public Vector3 nextPosition { get; set; }

        /// <summary><see cref="speed"/> along the path until within stoppingDistance, then zero.</summary>
        public Vector3 desiredVelocity
        {
            get
            {
                Vector3 toDestination = destination - nextPosition;
                toDestination.y = 0f;
                return hasPath && !isStopped && toDestination.magnitude > stoppingDistance ? toDestination.normalized * speed : Vector3.zero;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // The path exists at once and the call always returns true; Unity may compute the path
            // over later frames, with pathPending set meanwhile.
            hasPath = true;
            isStopped = false;
            return true;
        }

        public void ResetPath() => hasPath = false;

        public bool Warp(Vector3 newPosition)
        {
            nextPosition = newPosition;
            return true;
        }

        private void Awake() => nextPosition = transform.position;
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private Action m_Calls;

        public void AddListener(Action call) => m_Calls += call;

        public void Invoke() => m_Calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        private Action<T0> m_Calls;

        public void AddListener(Action<T0> call) => m_Calls += call;

        public void Invoke(T0 arg0) => m_Calls?.Invoke(arg0);
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();

        public int currentVertCount => m_Positions.Count;

        public void Clear() => m_Positions.Clear();

        public void AddVert(Vector3 position) => m_Positions.Add(position);
    }

    /// <summary>The frame loop rebuilds each active graphic's mesh before the end of the frame.</summary>
    public class Graphic : MonoBehaviour
    {
        private readonly VertexHelper m_VertexHelper = new VertexHelper();

        public int vertexCount => m_VertexHelper.currentVertCount;

        internal void Rebuild() => OnPopulateMesh(m_VertexHelper);

        /// <summary>Draws a unit quad.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            vh.AddVert(new Vector3(-0.5f, -0.5f, 0f));
            vh.AddVert(new Vector3(-0.5f, 0.5f, 0f));
            vh.AddVert(new Vector3(0.5f, 0.5f, 0f));
            vh.AddVert(new Vector3(0.5f, -0.5f, 0f));
        }
    }
}
