/*
 * Serializable entry for AnimationEventsProxy that pairs a signal object with the game event to
 * raise. The proxy fills in sender at runtime. When useRuntimeGameEventInstance is set, the proxy
 * replaces animGameEvent with a fresh instance in its Awake.
 */
using UnityEngine;

namespace Selvevo.Core
{
    [System.Serializable]
    public sealed class AnimationGameEventInfo
    {
        [Tooltip("An object that you have to assign to uniquely identify this animation event info. When setting an animation event on an animation you will use the same object on the animation event as a parameter to signal this game event.")]
        public SignalObject eventSignalObject;

        [Tooltip("The animation game event that should be triggered by the animation event identified with the 'eventSignalObject'.")]
        public AnimationGameEvent animGameEvent;

        /// <summary>
        /// Not serialized; assigned by the proxy in Awake.
        /// </summary>
        [System.NonSerialized]
        public AnimationEventsProxy sender;

        [Tooltip("If true, the 'animGameEvent' instance will be created at runtime and not set in edit mode. Anyone registering to this event instance will receive the animation event triggered by the animation sending the above 'eventIdObject' as param.")]
        public bool useRuntimeGameEventInstance = true;
    }
}
