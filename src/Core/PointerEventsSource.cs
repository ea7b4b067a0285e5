/*
 * Shared ScriptableObject hub for pointer events. Providers call the Raise methods, and
 * subscribers attach through the three public events, each receiving this asset as sender along
 * with the pointer data. The public events only add and remove handlers; raising and clearing go
 * through this class's own methods. Disabling the asset drops every listener for all three kinds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selvevo.Core
{
    [CreateAssetMenu(fileName = "PointerEventsSource", menuName = AttribConst.kInputEventsMenuPath + "PointerEventsSource")]
    public sealed class PointerEventsSource : ScriptableObject
    {
        #region MonoBehaviour

        private void OnDisable()
        {
            ClearAllPointerDownListeners();
            ClearAllPointerDragListeners();
            ClearAllPointerUpListeners();
        }

        #endregion

        #region Events

        private event PointerEventHandler m_OnPointerDownEvent;
        private event PointerEventHandler m_OnPointerDragEvent;
        private event PointerEventHandler m_OnPointerUpEvent;

        public event PointerEventHandler OnPointerDownEvent
        {
            add
            {
                m_OnPointerDownEvent += value;
            }
            remove
            {
                m_OnPointerDownEvent -= value;
            }
        }

        public event PointerEventHandler OnPointerDragEvent
        {
            add
            {
                m_OnPointerDragEvent += value;
            }
            remove
            {
                m_OnPointerDragEvent -= value;
            }
        }

        public event PointerEventHandler OnPointerUpEvent
        {
            add
            {
                m_OnPointerUpEvent += value;
            }
            remove
            {
                m_OnPointerUpEvent -= value;
            }
        }

        /// <summary>
        /// Drops every pointer-down subscriber at once, including those added by other objects;
        /// they must add themselves again to be called.
        /// </summary>
        public void ClearAllPointerDownListeners() => m_OnPointerDownEvent = null;

        public void ClearAllPointerDragListeners() => m_OnPointerDragEvent = null;

        public void ClearAllPointerUpListeners() => m_OnPointerUpEvent = null;

        /// <summary>
        /// Raising with no listeners does nothing because of the null-conditional invoke.
        /// </summary>
        public void RaisePointerDownEvent(PointerEventData eventData) => m_OnPointerDownEvent?.Invoke(this, eventData);

        public void RaisePointerDragEvent(PointerEventData eventData) => m_OnPointerDragEvent?.Invoke(this, eventData);

        public void RaisePointerUpEvent(PointerEventData eventData) => m_OnPointerUpEvent?.Invoke(this, eventData);

        #endregion
    }
}
