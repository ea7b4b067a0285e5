/*
 * Component whose RaiseGameEvent raises the assigned GameEvent, doing nothing when the component
 * is disabled or no event is assigned.
 */
using UnityEngine;

namespace Selvevo.Core
{
    public sealed class GameEventTrigger : MonoBehaviour
    {
        public GameEvent gameEvent;

        #region MonoBehaviour

        private void Start()
        {

        }

        #endregion

        #region API

        public void RaiseGameEvent()
        {
            if (enabled && gameEvent != null)
            {
                gameEvent.Raise();
            }
        }

        #endregion
    }
}
