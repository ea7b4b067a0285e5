/*
 * Base for components that receive Unity pointer callbacks and forward them into a shared
 * PointerEventsSource asset; its lifecycle methods are empty virtual hooks for subclasses.
 */
using UnityEngine;

namespace Selvevo.Core
{
    // send pointer events through the connected source
    public abstract class APointerEventsProvider : MonoBehaviour
    {
        public bool debugOn;

        public PointerEventsSource pointerEventsSource;

        protected virtual void Awake()
        {

        }
        protected virtual void Start()
        {

        }

        protected virtual void OnEnable()
        {
            
        }

        protected virtual void OnDisable()
        {
            
        }
    }
}
