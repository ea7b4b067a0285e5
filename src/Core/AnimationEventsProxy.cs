/*
 * Routes Unity animation events to game event assets. An animation event calls
 * AnimationEventSignal with a signal object; the proxy looks up the matching info entry and raises
 * that entry's AnimationGameEvent with the entry as its data. Awake builds the lookup map and, for
 * entries that ask for it, creates a runtime event instance. Lookups made before Awake has run
 * find no map and fail.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Selvevo.Core
{
    [RequireComponent(typeof(Animator))]
    public sealed class AnimationEventsProxy : MonoBehaviour
    {
        [SerializeField, Tooltip("Defines a list of 'AnimationGameEventInfo' objects that will be used to raise their corresponding animation events that were setup on one or more animations. Each 'AnimationGameEvent' in this list can be triggered by an animation event by setting the animation event function 'AnimationEventSignal(Object)' on an animation with an event signal object as param corresponding to the event signal object info in this list. Other components can then listen to the corresponding animation game events from here.")]
        private List<AnimationGameEventInfo> animEventsInfoList = new List<AnimationGameEventInfo>();
        private Dictionary<Object, AnimationGameEventInfo> eventsInfoMap;

        [System.NonSerialized]
        public Animator animator;

        #region MonoBehaviour

        private void Awake()
        {
            animator = GetComponent<Animator>();

            eventsInfoMap = new Dictionary<Object, AnimationGameEventInfo>(animEventsInfoList.Count);

            for (int i = 0; i < animEventsInfoList.Count; i++)
            {
                AnimationGameEventInfo eventInfo = animEventsInfoList[i];
                eventInfo.sender = this;

                if (eventInfo.useRuntimeGameEventInstance)
                {
                    eventInfo.animGameEvent = ScriptableObject.CreateInstance<AnimationGameEvent>();
                    // The runtime instance belongs to this entry alone, so its data is assigned
                    // once here and never needs reassigning.
                    eventInfo.animGameEvent.EventData = eventInfo;
                }

                // Keyed by signal object; a later entry with the same object replaces an earlier
                // one, so only the last of them is ever raised or returned.
                eventsInfoMap[eventInfo.eventSignalObject] = eventInfo;
            }
        }

        #endregion

        #region AnimationEvents

        // event called from animation
        private void AnimationEventSignal(Object eventSignalObject)
        {
            // The indexer throws KeyNotFoundException when the animation passes an object that is
            // not listed in animEventsInfoList.
            AnimationGameEventInfo eventInfo = eventsInfoMap[eventSignalObject];

            if (!eventInfo.useRuntimeGameEventInstance)
            {
                // A shared asset-assigned event can carry data from elsewhere, so EventData is
                // pointed at this entry right before each raise.
                eventInfo.animGameEvent.EventData = eventInfo;
            }

            eventInfo.animGameEvent.Raise();
        }

        public AnimationGameEventInfo GetAnimEventInfo(Object eventSignalObject)
        {
            // Throws for an unregistered object; TryGetAnimationGameEventInfo is the form that
            // does not throw.
            return eventsInfoMap[eventSignalObject];
        }

        public bool TryGetAnimationGameEventInfo(Object eventSignalObject, out AnimationGameEventInfo animEventInfo)
        {
            return eventsInfoMap.TryGetValue(eventSignalObject, out animEventInfo);
        }

        #endregion
    }
}
