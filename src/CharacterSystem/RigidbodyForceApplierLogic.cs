/*
 * When its logic runs, it adds the inherited ForceVector to the cached Rigidbody using the
 * inherited forceMode.
 */
namespace Selvevo.CharacterSystem
{
    using UnityEngine;

    /// <summary>
    /// Force applier for Rigidbody.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public sealed class RigidbodyForceApplierLogic : AForceApplierLogic
    {
        protected override void DoLogic()
        {
            this.cachedRigidbody.AddForce(this.ForceVector, this.forceMode);
        }
    }
}
