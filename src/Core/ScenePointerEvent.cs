using UnityEngine;

namespace Selvevo.Core
{
    // event with the scene pointer events source and the scene pointer event data as params
    public sealed class ScenePointerEvent : ACustomEvent<ScenePointerEventHandler, ScenePointerEventsSource, ScenePointerEventData>
    {
        /// <summary>
        /// Null delegates are skipped so invocation never throws on an empty slot.
        /// </summary>
        public override void InvokeDelegate(ScenePointerEventHandler _delegate, ref ScenePointerEventsSource sender, ref ScenePointerEventData eventData)
        {
            if (_delegate != null)
                _delegate(sender, eventData);
        }
    }
}
