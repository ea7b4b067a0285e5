/*
 * Forwards EventSystem drag callbacks on this object to the connected PointerEventsSource, doing
 * nothing when none is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selvevo.Core
{
    public sealed class PointerDragEventsProvider : APointerEventsProvider, IDragHandler
    {
        #region Pointer Events

        public void OnDrag(PointerEventData eventData)
        {
            if (pointerEventsSource != null)
            {
                pointerEventsSource.RaisePointerDragEvent(eventData);
            }
        }
        #endregion
    }
}
