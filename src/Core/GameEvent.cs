/*
 * ScriptableObject event asset. Raise calls every onTrigger subscriber, and a used flag can be set
 * with Use and cleared with Reset. When the asset is disabled, all subscribers are dropped and
 * Reset runs, so subclasses that override Reset also clear their data at that point.
 */
using UnityEngine;

namespace Selvevo.Core
{
    [CreateAssetMenu(fileName = "GameEvent", menuName = AttribConst.kGameEventsMenuPath + "GameEvent")]
    public class GameEvent : ScriptableObject
    {
        [System.NonSerialized]
        public object extraData;

        public event GameEventHandler onTrigger;

        protected bool m_IsUsed;

        #region MonoBehaviour

        protected virtual void Awake()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
            onTrigger = null;
            Reset();
        }

        #endregion

        #region API

        public bool IsUsed => m_IsUsed;

        public virtual void Reset()
        {
            m_IsUsed = false;
        }

        public virtual void Use()
        {
            m_IsUsed = true;
        }

        public virtual void Raise()
        {
            onTrigger?.Invoke();
        }

        #endregion
    }
}
