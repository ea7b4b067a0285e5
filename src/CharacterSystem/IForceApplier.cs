namespace Selvevo.CharacterSystem
{
    using UnityEngine;

    /// <summary>
    /// Applies or removes forces.
    /// </summary>
    public interface IForceApplier
    {
        float ForceAmount { get; set; }

        Vector3 ForceDirection { get; set; }

        /// <summary>
        /// The normalized direction scaled by the amount.
        /// </summary>
        Vector3 ForceVector { get; set; }
        void Apply();
    }
}
