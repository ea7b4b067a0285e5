namespace Selvevo.CharacterSystem
{
    using UnityEngine;

    /// <summary>
    /// Sphere cast/sweep helper used to cast a physics sphere.
    /// </summary>
    public sealed class SphereCasterLogic : APhysicsCasterLogic
    {
        #region Public Fields

        /// <summary>
        /// Radius of the sphere used for the spherecast / sweep.
        /// </summary>
        public float sphereCastRadius = 0.5f;
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns false for colliders already overlapping the sphere at its origin; sweeps over
        /// the same length and mask as the ray version.
        /// </summary>
        public override bool DoPhysicsCast()
        {
            // read base documentation: https://docs.unity3d.com/ScriptReference/Physics.SphereCast.html
            return UnityEngine.Physics.SphereCast(this.Origin, sphereCastRadius, this.CastDirection, out this.cachedLastHit, this.distance, this.collisionMask.value, this.triggerInteractionMode);
        }
        #endregion
    }
}
