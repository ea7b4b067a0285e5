namespace Selvevo.CharacterSystem
{
    using System;
    using UnityEngine;
    using UnityEngine.Events;

    /// <summary>
    /// Serializable so listeners taking a bool can be assigned in the inspector.
    /// </summary>
    [Serializable]
    public class PhysicsTriggerStateUnityEvent : UnityEvent<bool>
    {
    }

    [Serializable]
    public struct UnityTriggerStateEvents
    {
        /// <summary>
        /// Enable or disable these Unity events.
        /// </summary>
        [Tooltip("Enable or disable these Unity events.")]
        public bool enabled;

        public UnityEvent onIsTriggeredEvent;

        public UnityEvent onIsNotTriggeredEvent;

        public PhysicsTriggerStateUnityEvent onTriggerStateChanged;

        /// <summary>
        /// The specific state event is raised first, then the generic change event with the new
        /// state.
        /// </summary>
        public void RaiseStateChangeEvent(bool isTriggered)
        {
            // ignore events if not enabled in inspector
            if (!this.enabled)
                return;

            if (isTriggered)
            {
                this.onIsTriggeredEvent?.Invoke();
            }
            else
            {
                this.onIsNotTriggeredEvent?.Invoke();
            }

            onTriggerStateChanged?.Invoke(isTriggered);
        }
    }

    /// <summary>
    /// Use this helper to query overlap status with trigger events proxy collider
    /// </summary>
    public sealed class TriggerStateQuery : MonoBehaviour
    {
        #region Public Events

        /// <summary>
        /// Event thrown only when the trigger state changed.
        /// </summary>
        public event Action<bool /*is triggered*/> onTriggerStateChanged;
        #endregion

        #region Public Fields

        [Space]
        [Tooltip("OnTriggerEnterExitEventsProxy required to query for trigger state. It will use the 'OnTriggerEnterExitEventsProxy' component present on the same GameObject if not set.")]
        [SerializeField]
        private OnTriggerEnterExitEventsProxy triggerEventsListener = null;


        public UnityTriggerStateEvents unityEvents = new UnityTriggerStateEvents();
        #endregion

        #region Private Members

        /// <summary>
        /// Counts overlapping colliders; entries and exits are expected to come in pairs.
        /// </summary>
        private int isTriggeredFlagCounter = 0;

        #endregion

        #region Unity Calls

        private void Awake()
        {
            if (this.triggerEventsListener == null)
                this.triggerEventsListener = GetComponent<OnTriggerEnterExitEventsProxy>();
        }

        private void Start()
        {
        }

        /// <summary>
        /// Binds on enable and unbinds on disable, so exits missed while disabled can leave the
        /// count off.
        /// </summary>
        private void OnEnable()
        {
            this.SetTriggerEventsEnabled(true);
        }

        private void OnDisable()
        {
            this.SetTriggerEventsEnabled(false);
        }
        #endregion

        #region Public API
        #endregion

        #region Public Properties

        /// <summary>
        /// Read only trigger state data.
        /// </summary>
        public bool IsTriggered
        {
            // True while one or more colliders overlap.
            get { return this.isTriggeredFlagCounter > 0; }
        }

        /// <summary>
        /// The true number of count of the trigger state. If the number is >= 1 IsTriggered == true.
        /// </summary>
        public int NumTriggerCount
        {
            get { return this.isTriggeredFlagCounter; }
        }

        /// <summary>
        /// Resets the internal IsTriggered count to zero.
        /// </summary>
        public void ResetState()
        {
            // Raises no events; listeners keep whatever state they last saw.
            this.isTriggeredFlagCounter = 0;
        }

        /// <summary>
        /// Used to set a different enabled events forwarder. Ex, if you ware workign with multiple triggers and you need the state of all of them, you can just reset the state and rebing different enabled triggers.
        /// </summary>
        public OnTriggerEnterExitEventsProxy TriggerEventsListener
        {
            get { return this.triggerEventsListener; }
            set
            {
                // Unbinds from the old proxy first, so events are never delivered twice.
                this.SetTriggerEventsEnabled(false); // first remove reference to callbacks

                this.triggerEventsListener = value;

                this.SetTriggerEventsEnabled(true); // now re bind again to new forwarder

                // With a null proxy no further exit events can arrive, so the count is cleared.
                if (this.triggerEventsListener == null)
                    this.ResetState();
            }
        }
        #endregion

        #region Private Members
        private void SetTriggerEventsEnabled(bool eventsEnabled)
        {
            if (this.triggerEventsListener == null)
                return;

            // first try to unbind existing callbacks to callbacks
            this.triggerEventsListener.onTriggerEnterEvent -= this.HandleOnTriggerEnter;
            this.triggerEventsListener.onTriggerExitEvent -= this.HandleOnTriggerExit;

            // then bind new ones if events enabled
            if (eventsEnabled)
            {
                this.triggerEventsListener.onTriggerEnterEvent += this.HandleOnTriggerEnter;
                this.triggerEventsListener.onTriggerExitEvent += this.HandleOnTriggerExit;
            }
        }

        private void HandleOnTriggerEnter(Collider other)
        {
            this.isTriggeredFlagCounter++;

            // Raises events only on the change from 0 to 1, not for each extra overlap.
            if (this.isTriggeredFlagCounter == 1) // means it changes state from 0 triggers to 1
            {
                // IS NOW TRIGGERED
                unityEvents.RaiseStateChangeEvent(true);
                this.onTriggerStateChanged?.Invoke(true);
            }
        }

        void HandleOnTriggerExit(Collider other)
        {
            this.isTriggeredFlagCounter--;

            // An exit with no matching enter can drive the count negative, and then no change
            // event is raised.
            if (this.isTriggeredFlagCounter == 0) // means it changes state from 1-n to zero triggers
            {
                // IS NO LONGER TRIGGERED
                unityEvents.RaiseStateChangeEvent(false);
                onTriggerStateChanged?.Invoke(false);
            }
        }
        #endregion
    }
}
