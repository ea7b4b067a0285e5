using UnityEngine;
using UnityEngine.EventSystems;

namespace Selvevo.Core
{
    /// <summary>
    /// A pointer event cast into the scene: the screen event, its ray and what the ray hit.
    /// </summary>
    public class ScenePointerEventData
    {
        public PointerEventData pointerEventData;

        public Ray lastSceneInputRay;

        public bool hasInputRayHitInfo;

        public RaycastHit lastRayHitInfo;

        public void Reset()
        {
            this.pointerEventData = null;
            this.lastSceneInputRay = default;
            this.hasInputRayHitInfo = false;
            this.lastRayHitInfo = default;
        }
    }
}
