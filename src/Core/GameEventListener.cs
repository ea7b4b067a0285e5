/*
 * Component that subscribes to a GameEvent asset while enabled. When the event fires, it marks
 * itself triggered and invokes its configured UnityEvents, the second of which receives the event
 * asset. With triggerOnce, the first trigger unsubscribes it and later enables do not resubscribe.
 * Setting IsTriggered back to false only clears the flag, so the listener resubscribes on its next
 * enable.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Selvevo.Core
{
    public sealed class GameEventListener : MonoBehaviour
    {
        [Tooltip("The game event to listen to.")]
        public GameEvent gameEvent;

        [Tooltip("Define how should this component trigger its events when the specified game event is received.")]
        public TriggerParams triggerParams;

        [FormerlySerializedAs("eventSettings")]
        public EventSettings onGameEventSettings = new EventSettings();

        private bool m_IsTriggered;

        #region MonoBehaviour

        private void Start()
        {

        }

        private void OnEnable()
        {
            // Registers unless triggerOnce is set and the listener has already fired.
            if (!triggerParams.triggerOnce ||
                (triggerParams.triggerOnce && !m_IsTriggered))
            {
                RegisterToGameEvent();
            }
        }

        private void OnDisable()
        {
            // Unsubscribing a handler that is not subscribed leaves the event unchanged, so this
            // also runs fine after triggerOnce has already unsubscribed.
            UnregisterFromGameEvent();
        }

        #endregion

        #region API

        public bool IsTriggered
        {
            get => m_IsTriggered;

            set
            {
                // Side effects run only on a change to true; a second set to true does nothing,
                // and setting false only resets the flag.
                if (m_IsTriggered != value)
                {
                    m_IsTriggered = value;

                    if (m_IsTriggered)
                    {
                        if (triggerParams.triggerOnce)
                        {
                            // Unsubscribing from inside the event's own invocation does not stop
                            // the current call, since the delegate being invoked is already
                            // captured.
                            UnregisterFromGameEvent();
                        }

                        if (triggerParams.destroyOnTrigger != null)
                        {
                            Destroy(triggerParams.destroyOnTrigger);
                        }
                    }
                }
            }
        }

        #endregion

        private void HandleOnGameEventTrigger()
        {
            // Set before the UnityEvents run, so unsubscription and destruction happen first and
            // handlers already see IsTriggered as true.
            IsTriggered = true;

            if (onGameEventSettings.triggerEvent != null)
            {
                onGameEventSettings.triggerEvent.Invoke();
            }

            if (onGameEventSettings.triggerEventWithGameEventParam != null)
            {
                onGameEventSettings.triggerEventWithGameEventParam.Invoke(gameEvent);
            }
        }

        private void RegisterToGameEvent()
        {
            if (gameEvent != null)
            {
                gameEvent.onTrigger += HandleOnGameEventTrigger;
            }
        }

        private void UnregisterFromGameEvent()
        {
            if (gameEvent != null)
            {
                gameEvent.onTrigger -= HandleOnGameEventTrigger;
            }
        }

        [Serializable]
        public class TriggerParams
        {
            public bool triggerOnce;

            [Tooltip("Reference to a Unity object to destroy when this event is first triggered")]
            public UnityEngine.Object destroyOnTrigger;
        }

        [Serializable]
        public class EventSettings
        {
            [Tooltip("The Unity event to trigger when the game event is received.")]
            public UnityEvent triggerEvent;

            [Tooltip("The Unity event with the GameEvent reference as a param for extra event details.")]
            public GameUnityEvent triggerEventWithGameEventParam;
        }
    }

    #region Unity Events

    [Serializable] public class GameUnityEvent : UnityEvent<GameEvent> { }

    #endregion
}
