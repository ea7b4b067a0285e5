/*
 * GameEvent carrying a typed EventData value: Raise(T) stores it before notifying subscribers, and
 * Reset clears it to default.
 */
using UnityEngine;

namespace Selvevo.Core
{
    public class GenericGameEvent<T> : GameEvent
    {
        // the received event data
        public T EventData { get; set; }

        public override void Reset()
        {
            base.Reset();
            EventData = default;
        }

        public void Raise(T eventData)
        {
            EventData = eventData;
            Raise();
        }
    }
}
