namespace Selvevo.CharacterSystem
{
    using UnityEngine;

    /// <summary>
    /// Baseclass for characters: moves through a locomotion logic at a fraction of its maximum speed.
    /// </summary>
    public abstract class ACharacterBehaviour : MonoBehaviour
    {
        #region Public Fields
        [Tooltip("Found on this GameObject on Start if not set.")]
        public ALocomotionLogic locomotionLogic = null;

        [Tooltip("The character's speed at a speed factor of 1.")]
        public float maxSpeed = 5f;

        [System.NonSerialized]
        public Transform cachedTransform;
        #endregion

        #region Protected Methods

        protected virtual void Awake()
        {
            this.cachedTransform = this.transform;
        }

        protected virtual void Start()
        {
            if (this.locomotionLogic == null)
                this.SetupComponentsFromGameObject();
        }
        #endregion

        #region Public API

        /// <summary>
        /// Fills the unassigned components from this GameObject.
        /// </summary>
        public virtual void SetupComponentsFromGameObject()
        {
            if (this.locomotionLogic == null)
                this.locomotionLogic = GetComponent<ALocomotionLogic>();
        }

        /// <summary>
        /// Sets the speed as a fraction (0..1) of maxSpeed.
        /// </summary>
        public void SetSpeedFactor(float speedFactor)
        {
            this.Speed = speedFactor * this.maxSpeed;
        }

        public void SetDirectionAndSpeedFactor(Vector3 direction, float speedFactor)
        {
            this.locomotionLogic.TargetDirection = direction;
            this.SetSpeedFactor(speedFactor);
        }
        #endregion

        #region Public Properties

        public abstract bool IsGrounded { get; }

        public abstract Vector3 GroundNormal { get; }

        /// <summary>
        /// The locomotion's target speed.
        /// </summary>
        public float Speed
        {
            get { return this.locomotionLogic.TargetSpeed; }
            set { this.locomotionLogic.TargetSpeed = value; }
        }
        #endregion
    }
}
