namespace Selvevo.CharacterSystem
{
    using UnityEngine;

    /// <summary>
    /// Ray caster helper used to cast a physics ray.
    /// </summary>
    public sealed class RayCasterLogic : APhysicsCasterLogic
    {
        #region Public Methods

        public override bool DoPhysicsCast()
        {
            // A zero collisionMask hits nothing, so the cast always reports a miss.
            return UnityEngine.Physics.Raycast(this.Origin, this.CastDirection, out this.cachedLastHit, this.distance, this.collisionMask.value, this.triggerInteractionMode);
        }
        #endregion
    }
}
