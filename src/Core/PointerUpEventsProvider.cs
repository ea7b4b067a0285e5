/*
 * Forwards EventSystem pointer-up callbacks on this object to the connected PointerEventsSource,
 * doing nothing when none is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selvevo.Core
{
    public sealed class PointerUpEventsProvider : APointerEventsProvider, IPointerUpHandler
    {
        #region Pointer Events

        public void OnPointerUp(PointerEventData eventData)
        {
            if (pointerEventsSource != null)
            {
               pointerEventsSource.RaisePointerUpEvent(eventData);
            }
        }
        #endregion
    }
}
