/*
 * Parameterless custom event over System.Action listeners, calling each in order and skipping null
 * ones.
 */
using UnityEngine;

namespace Selvevo.Core
{
    #region System

    public sealed class CustomEvent : ACustomEvent<System.Action>
    {
        public override void InvokeDelegate(System.Action _delegate)
        {
            _delegate?.Invoke();
        }
    }

    #endregion
}
