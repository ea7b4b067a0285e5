/*
 * Base for logics that apply one force given as a direction and a size, the application itself
 * being the subclass's DoLogic. The direction is read through a Vector3Reference and the size is a
 * separate float; ForceVector joins them into one vector, and Apply runs one application on
 * demand.
 */
namespace Selvevo.CharacterSystem
{
    using Selvevo.Core;
    using UnityEngine;

    /// <summary>
    /// Baseclass for force appliers (ex. custom gravity).
    /// </summary>
    public abstract class AForceApplierLogic : AUpdateableLogic, IForceApplier
    {
        #region Public Fields

        [Tooltip("Input force direction, read on every application.")]
        [SerializeField]
        private Vector3Reference m_InForceDirectionReference = new Vector3Reference(Vector3.down);

        [SerializeField]
        private float m_ForceAmount = 9.81f;

        public ForceMode forceMode = ForceMode.Acceleration;
        #endregion

        #region Public API

        /// <summary>
        /// Applies the force once.
        /// </summary>
        public void Apply()
        {
            // Calls DoLogic directly, so the force is applied even while IsUpdatePaused holds,
            // unlike UpdateLogic.
            this.DoLogic();
        }
        #endregion

        #region Public Properties

        public Vector3Reference InForceDirectionReference
        {
            get { return this.m_InForceDirectionReference; }
            set { this.m_InForceDirectionReference = value; }
        }

        public Vector3 ForceDirection
        {
            get { return this.m_InForceDirectionReference.Value; }
            set { this.m_InForceDirectionReference.Value = value; }
        }

        public float ForceAmount
        {
            get { return this.m_ForceAmount; }
            set { this.m_ForceAmount = value; }
        }

        /// <summary>
        /// The normalized force direction times the force amount.
        /// </summary>
        public Vector3 ForceVector
        {
            // Only the direction is normalized, so its length never scales the force: a direction
            // of (0, -2, 0) with an amount of 9.81 gives (0, -9.81, 0), and a zero direction gives
            // a zero vector.
            get { return this.ForceDirection.normalized * this.ForceAmount; }
            set
            {
                // The raw vector becomes the direction and its length the amount, so setting (0,
                // -4, 0) reads back as (0, -4, 0).
                this.ForceDirection = value;
                this.ForceAmount = value.magnitude;
            }
        }
        #endregion
    }
}
