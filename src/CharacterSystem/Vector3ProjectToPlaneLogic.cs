/*
 * Flattens an input vector onto the plane defined by a normal and writes the result to an output
 * reference, optionally restoring the input's original length. Inputs and output are references,
 * so other components can supply or consume them; CharacterBehaviour uses this to keep character
 * velocity aligned with the ground normal.
 */
namespace Selvevo.CharacterSystem
{
    using Selvevo.Core;
    using UnityEngine;

    public sealed class Vector3ProjectToPlaneLogic : AUpdateableLogic
    {
        #region Public Fields

        public Vector3Reference inVector3Reference = new Vector3Reference(Vector3.zero);

        public Vector3Reference inPlaneNormalReference = new Vector3Reference(Vector3.up);

        [Tooltip("Projected vector referenced value. You can link this reference to the input of another component.")]
        public Vector3Reference outProjectedVectorReference = new Vector3Reference(Vector3.zero);

        [Tooltip("The projected vector will have a different magnitude. If this is enabled it will recalculate it to keep its initial magnitude before projection.")]
        public bool recalculateProjectedVectorLength;
        #endregion

        #region Private Members

        private Vector3 cachedCurrentVector;
        private Vector3 cachedProjectedVector;
        #endregion

        #region Protected Methods

        protected override void DoLogic()
        {
            this.cachedCurrentVector = this.inVector3Reference.Value;
            // Example: input (3, -4, 0) with normal up projects to (3, 0, 0), so the length drops
            // from 5 to 3.
            this.cachedProjectedVector = UnityEngine.Vector3.ProjectOnPlane(cachedCurrentVector, this.inPlaneNormalReference.Value);

            // A vector lying almost along the normal projects to about zero and is written
            // unchanged, because it has no direction to rescale; otherwise the earlier example
            // becomes (5, 0, 0).
            if (this.recalculateProjectedVectorLength && this.cachedProjectedVector.sqrMagnitude > 0.00001f) // if we want to keep the resulted magnitude as the original -> normalize then apply length
            {
                this.outProjectedVectorReference.Value = this.cachedProjectedVector.normalized * this.cachedCurrentVector.magnitude;
            }
            else
            {
                this.outProjectedVectorReference.Value = this.cachedProjectedVector;
            }
        }
        #endregion
    }
}
