namespace Selvevo.CharacterSystem
{
    using Selvevo.Core;
    using UnityEngine;

    /// <summary>
    /// Baseclass for locomotion: steers the velocity toward the target direction at the target speed.
    /// </summary>
    public abstract class ALocomotionLogic : AUpdateableLogic, ILocomotion
    {
        #region Public Fields

        [Tooltip("Input target movement direction. Other components can share this reference (ex. a look at logic).")]
        [SerializeField]
        private Vector3Reference m_InTargetDirectionReference = new Vector3Reference(Vector3.zero);

        [SerializeField]
        private float m_TargetSpeed;

        [Tooltip("How fast the velocity is steered toward the desired velocity, per second.")]
        public float steeringStiffness = 10f;

        public ForceMode forceMode = ForceMode.Acceleration;
        #endregion

        #region Public Properties

        public abstract Vector3 RawVelocity { get; set; }

        public Vector3Reference InTargetDirectionReference
        {
            get { return this.m_InTargetDirectionReference; }
            set { this.m_InTargetDirectionReference = value; }
        }

        public Vector3 TargetDirection
        {
            get { return this.m_InTargetDirectionReference.Value; }
            set { this.m_InTargetDirectionReference.Value = value; }
        }

        public float TargetSpeed
        {
            get { return this.m_TargetSpeed; }
            set { this.m_TargetSpeed = value; }
        }

        /// <summary>
        /// The normalized target direction times the target speed.
        /// </summary>
        public Vector3 DesiredVelocity
        {
            get { return this.TargetDirection.normalized * this.TargetSpeed; }
            set
            {
                this.TargetDirection = value;
                this.TargetSpeed = value.magnitude;
            }
        }

        public Vector3 CurrentVelocity
        {
            get { return this.RawVelocity; }
            set { this.RawVelocity = value; }
        }

        /// <summary>
        /// Steers the current velocity toward DesiredVelocity in the plane across the character's up axis, so gravity along that axis is left to other forces.
        /// </summary>
        public Vector3 FinalLocomotionForce
        {
            get { return Vector3.ProjectOnPlane(this.DesiredVelocity - this.CurrentVelocity, this.cachedTransform.up) * this.steeringStiffness; }
        }
        #endregion
    }
}
