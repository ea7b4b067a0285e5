/*
 * ScriptableObject hub for raycast pointer events in the scene. ScenePointerEventsProvider raises
 * them, and listeners add and remove ScenePointerEventHandler delegates through the three exposed
 * ScenePointerEvent objects, which ignore duplicate adds. Each raise calls listeners in the order
 * they were added, passing this asset and the shared event data. The listener counts let producers
 * skip work when nobody listens, and disabling the asset clears every listener.
 */
using UnityEngine;

namespace Selvevo.Core
{
    [CreateAssetMenu(fileName = "ScenePointerEventsSource", menuName = AttribConst.kInputEventsMenuPath + "ScenePointerEventsSource")]
    public sealed class ScenePointerEventsSource : ScriptableObject
    {
        private ScenePointerEvent m_OnScenePointerDownEvent = new ScenePointerEvent();
        private ScenePointerEvent m_OnScenePointerDragEvent = new ScenePointerEvent();
        private ScenePointerEvent m_OnScenePointerUpEvent = new ScenePointerEvent();

        public int NumPointerDownListeners => m_OnScenePointerDownEvent.NumDelegates;
        public int NumPointerDragListeners => m_OnScenePointerDragEvent.NumDelegates;
        public int NumPointerUpListeners => m_OnScenePointerUpEvent.NumDelegates;

        #region MonoBehaviour

        private void OnDisable()
        {
            m_OnScenePointerDownEvent.Clear();
            m_OnScenePointerDragEvent.Clear();
            m_OnScenePointerUpEvent.Clear();
        }

        #endregion

        #region Events & Event Handling

        public ScenePointerEvent OnScenePointerDownEvent => m_OnScenePointerDownEvent;
        public ScenePointerEvent OnScenePointerDragEvent => m_OnScenePointerDragEvent;
        public ScenePointerEvent OnScenePointerUpEvent => m_OnScenePointerUpEvent;

        #endregion

        #region Debug Methods

        [ContextMenu("Print Debug Info")]
        public void PrintDebugInfo()
        {
            // Inspector context-menu action that logs the listener counts for all three events,
            // with this asset as the log context.
            Debug.Log(string.Format("[{0}] pointer down listeners: {1}, drag listeners: {2}, up listeners: {3}", name, NumPointerDownListeners, NumPointerDragListeners, NumPointerUpListeners), this);
        }

        #endregion

        #region Event Invocation

        /// <summary>
        /// A listener added while this runs is not called until the next raise, since Invoke fixes
        /// the count before it loops.
        /// </summary>
        public void RaiseScenePointerDownEvent(ScenePointerEventData eventData) => m_OnScenePointerDownEvent.Invoke(this, eventData);

        public void RaiseScenePointerDragEvent(ScenePointerEventData eventData) => m_OnScenePointerDragEvent.Invoke(this, eventData);

        public void RaiseScenePointerUpEvent(ScenePointerEventData eventData) => m_OnScenePointerUpEvent.Invoke(this, eventData);

        #endregion
    }
}
