namespace Selvevo.CharacterSystem
{
    using UnityEngine;

    /// <summary>
    /// Defines a locomotion handling interface.
    /// </summary>
    public interface ILocomotion
    {
        /// <summary>
        /// Directly setuing acceleration/velocity without smoothing it.
        /// </summary>
        Vector3 RawVelocity { get; set; }

        /// <summary>
        /// Current final velocity.
        /// </summary>
        Vector3 CurrentVelocity { get; set; }

        /// <summary>
        /// The target movement speed.
        /// </summary>
        float TargetSpeed { get; set; }

        /// <summary>
        /// Target movement direction to be used by locomotion.
        /// </summary>
        Vector3 TargetDirection { get; set; }

        /// <summary>
        /// Speed and direction based desired velocity vector.
        /// </summary>
        Vector3 DesiredVelocity { get; set; }
    }
}
