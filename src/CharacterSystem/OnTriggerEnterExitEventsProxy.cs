namespace Selvevo.CharacterSystem
{
    using System;
    using UnityEngine;
    using UnityEngine.Events;
    using System.Collections.Generic;

    /// <summary>
    /// Serializable so the Unity inspector can show and edit listeners that take a Collider.
    /// </summary>
    [Serializable]
    public class PhyicsTriggerUnityEvent : UnityEvent<Collider>
    {
    }

    [Serializable]
    public struct UnityTriggerEvents
    {
        /// <summary>
        /// Enable or disable these Unity events.
        /// </summary>
        [Tooltip("Enable or disable these Unity events.")]
        public bool enabled;

        public UnityEvent onTriggerEnter;

        public UnityEvent onTriggerExit;

        public PhyicsTriggerUnityEvent onTriggerEnterWithParam;

        public PhyicsTriggerUnityEvent onTriggerExitWithParam;

        /// <summary>
        /// Raises the parameterless event before the Collider one; nothing is raised while enabled
        /// is false.
        /// </summary>
        public void RaiseEnterEvents(Collider otherCollider)
        {
            // ignore events if not enabled in inspector
            if (!this.enabled)
                return;

            if (this.onTriggerEnter != null)
                this.onTriggerEnter.Invoke();

            if (onTriggerEnterWithParam != null)
                this.onTriggerEnterWithParam.Invoke(otherCollider);
        }

        public void RaiseExitEvents(Collider otherCollider)
        {
            // ignore events if not enabled in inspector
            if (!this.enabled)
                return;

            if (this.onTriggerExit != null)
                this.onTriggerExit.Invoke();

            if (onTriggerExitWithParam != null)
                this.onTriggerExitWithParam.Invoke(otherCollider);
        }
    }

    /// <summary>
    /// Utility class used to forward/proxy OnTrigger Unity callback events via C# events, UnityEvents.
    /// </summary>
    public sealed class OnTriggerEnterExitEventsProxy : MonoBehaviour
    {
        #region Public Events

        /// <summary>
        /// The C# event forwarded from the Unity(OnTriggerEnter()). Argument is the collider that triggered the OnTriggerEnter message and this script.
        /// </summary>
        public event Action<Collider> onTriggerEnterEvent;

        /// <summary>
        /// The C# event forwarded from the Unity(OnTriggerExit()). Argument is the collider that triggered the OnTriggerExit message and this script.
        /// </summary>
        public event Action<Collider> onTriggerExitEvent;

        #endregion

        #region Public Fields
        [Tooltip("TODO:")]
        public bool findAndIgnoreAllHierarchyColliders = false;

        [Tooltip("Optionally add colliders that this trigger collider should ignore. Ignore colliders list is applied on Awake.")]
        public List<Collider> ignoreCollidersList;

        /// <summary>
        /// Enable and check Unity's Inspector events such as OnTriggerEnter and OnTriggerExit and add callback methods to them.
        /// </summary>
        public UnityTriggerEvents unityEvents = new UnityTriggerEvents();

        /// <summary>
        /// Cached collider required for Enable/Disable the component state synchronisation.
        /// </summary>
        [NonSerialized]
        public Collider cachedCollider;

        #endregion

        #region Unity Calls
        void Awake()
        {
            // Null when no Collider is on this GameObject; the sync method then does nothing.
            cachedCollider = GetComponent<Collider>();

            // Mirrors the component's enabled state onto the collider, so disabling this proxy
            // also stops trigger callbacks.
            SyncEnableStateToCollider();
        }

        private void Start()
        {
            // Run in Start rather than Awake so colliders on other objects exist when they are
            // ignored.
            ApplyIgnoreCollidersList();
        }

        private void OnEnable()
        {
            SyncEnableStateToCollider();

            // Disabling the collider dropped its ignore-collision pairs, so they are applied again.
            ApplyIgnoreCollidersList();
        }

        private void OnDisable()
        {
            SyncEnableStateToCollider();
        }

        void OnTriggerEnter(Collider other)
        {
            this.unityEvents.RaiseEnterEvents(other);

            // call C# events
            onTriggerEnterEvent?.Invoke(other);
        }

        /// <summary>
        /// Invoked by Unity. OnTriggerExit is thrown once the other collider exits the collider.
        /// </summary>
        /// <param name="other">The other collider</param>
        void OnTriggerExit(Collider other)
        {

            this.unityEvents.RaiseExitEvents(other);

            // call C# events
            this.onTriggerExitEvent?.Invoke(other);
        }
        #endregion

        #region Public Methods

        [ContextMenu("ApplyIgnoreCollidersList")]
        public void ApplyIgnoreCollidersList()
        {
            if (ignoreCollidersList != null)
            {
                for (int i = 0; i < ignoreCollidersList.Count; i++)
                {
                    // Each entry in the list must be non-null, and the collider must be on this
                    // GameObject.
                    UnityEngine.Physics.IgnoreCollision(this.cachedCollider, ignoreCollidersList[i]);
                }
            }
        }

        public void SyncEnableStateToCollider()
        {
            if (cachedCollider != null)
            {
                // Called from both OnEnable and OnDisable, so the collider follows this
                // component's state.
                cachedCollider.enabled = this.enabled;
            }
        }

        #endregion
    }
}
