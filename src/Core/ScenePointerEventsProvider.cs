/*
 * Turns screen pointer events from a PointerEventsSource into scene hits. While enabled, it
 * listens for down, drag and up events and casts a ray from the camera through the pointer
 * position. When that ray hits a collider in the mask, it raises the matching event on the output
 * ScenePointerEventsSource. A single reused ScenePointerEventData holds each result, so listeners
 * see it overwritten by the next pointer event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Selvevo.Core
{
    public sealed class ScenePointerEventsProvider : APointerEventsProvider
    {
        public Camera sceneInputCamera;
        public LayerMask sceneInputMask;
        /// <summary>
        /// Ray length in world units; colliders farther away than this are not hit.
        /// </summary>
        public float maxInputRayDistance = 64.0f;

        public ScenePointerEventsSource outScenePointerEventsSource;

        /// <summary>
        /// Reused across all events, so a listener that keeps a reference sees later values.
        /// </summary>
        private ScenePointerEventData scenePointerEventData = new ScenePointerEventData();

        protected override void Awake()
        {
            base.Awake();

            // Falls back to a Camera on the same GameObject; without one,
            // ProcessSceneInputEventData fails when it uses the camera.
            if (sceneInputCamera == null)
            {
                sceneInputCamera = GetComponent<Camera>();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if(pointerEventsSource != null)
            {
                // Removing before adding keeps a handler from being subscribed twice if OnEnable
                // runs again without an OnDisable in between.
                pointerEventsSource.OnPointerDownEvent -= HandleOnPointerDownEvent;
                pointerEventsSource.OnPointerDownEvent += HandleOnPointerDownEvent;
                pointerEventsSource.OnPointerDragEvent -= HandleOnPointerDragEvent;
                pointerEventsSource.OnPointerDragEvent += HandleOnPointerDragEvent;
                pointerEventsSource.OnPointerUpEvent -= HandleOnPointerUpEvent;
                pointerEventsSource.OnPointerUpEvent += HandleOnPointerUpEvent;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (pointerEventsSource != null)
            {
                pointerEventsSource.OnPointerDownEvent -= HandleOnPointerDownEvent;
                pointerEventsSource.OnPointerDragEvent -= HandleOnPointerDragEvent;
                pointerEventsSource.OnPointerUpEvent -= HandleOnPointerUpEvent;
            }
        }

        #region Event Handling

        private void HandleOnPointerDownEvent(PointerEventsSource sender, PointerEventData eventData)
        {
            // Returning when nobody listens for this kind of event skips the raycast entirely; a
            // missing output source likewise means there is nothing to do.
            if (outScenePointerEventsSource == null || outScenePointerEventsSource.NumPointerDownListeners == 0) return;

            if (ProcessSceneInputEventData(eventData))
            {
                outScenePointerEventsSource.RaiseScenePointerDownEvent(scenePointerEventData);
            }
        }

        private void HandleOnPointerDragEvent(PointerEventsSource sender, PointerEventData eventData)
        {
            if (outScenePointerEventsSource == null || outScenePointerEventsSource.NumPointerDragListeners == 0) return;

            if (ProcessSceneInputEventData(eventData))
            {
                outScenePointerEventsSource.RaiseScenePointerDragEvent(scenePointerEventData);
            }
        }

        private void HandleOnPointerUpEvent(PointerEventsSource sender, PointerEventData eventData)
        {
            if (outScenePointerEventsSource == null ||  outScenePointerEventsSource.NumPointerUpListeners == 0) return;

            if (ProcessSceneInputEventData(eventData))
            {
                outScenePointerEventsSource.RaiseScenePointerUpEvent(scenePointerEventData);
            }
        }

        #endregion

        #region Raycast Utility Methods

        private bool ProcessSceneInputEventData(PointerEventData pointerEventData)
        {
            scenePointerEventData.Reset();
            scenePointerEventData.pointerEventData = pointerEventData;
            scenePointerEventData.lastSceneInputRay = sceneInputCamera.ScreenPointToRay(pointerEventData.position);
            // The hit flag is also the return value, so a miss (nothing within maxInputRayDistance
            // on the mask's layers) means no scene event is raised.
            scenePointerEventData.hasInputRayHitInfo = Physics.Raycast(scenePointerEventData.lastSceneInputRay, out scenePointerEventData.lastRayHitInfo, maxInputRayDistance, sceneInputMask.value);
            return scenePointerEventData.hasInputRayHitInfo;
        }

        #endregion
    }
}
