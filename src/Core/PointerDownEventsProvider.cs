/*
 * Forwards EventSystem pointer-down callbacks on this object to the connected PointerEventsSource,
 * doing nothing when none is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selvevo.Core
{
    public sealed class PointerDownEventsProvider : APointerEventsProvider, IPointerDownHandler
    {
        #region Pointer Events

        public void OnPointerDown(PointerEventData eventData)
        {
            if (pointerEventsSource != null)
            {
               pointerEventsSource.RaisePointerDownEvent(eventData);
            }
        }
        #endregion
    }
}
