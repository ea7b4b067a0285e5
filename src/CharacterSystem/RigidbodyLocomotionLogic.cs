/*
 * Drives a character through its Rigidbody: when its logic runs it adds FinalLocomotionForce as a
 * force, while RawVelocity reads and writes the body's velocity directly.
 */
namespace Selvevo.CharacterSystem
{
    using UnityEngine;

    /// <summary>
    /// Locomotion/movement for Rigidbody.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public sealed class RigidbodyLocomotionLogic : ALocomotionLogic
    {
        #region Public Properties
        /// <summary>
        /// Writes replace the body's velocity at once, unlike the force added in DoLogic, which
        /// accumulates through the physics step.
        /// </summary>
        public override Vector3 RawVelocity
        {
            get
            {
                return this.cachedRigidbody.velocity;
            }
            set
            {
                this.cachedRigidbody.velocity = value;
            }
        }
        #endregion

        #region Protected Methods
        protected override void DoLogic()
        {
            this.cachedRigidbody.AddForce(this.FinalLocomotionForce, this.forceMode);
        }
        #endregion
    }
}
