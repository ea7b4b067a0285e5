namespace Selvevo.CharacterSystem
{
    using Selvevo.Core;
    using UnityEngine;

    public sealed class Vector3SlerpLogic : AUpdateableLogic
    {
        #region Public Fields
        public float slerpSpeed = 20f;

        [SerializeField]
        private TransformVector3Params m_InSlerpFromParams = new TransformVector3Params();

        [SerializeField]
        private TransformVector3Params m_InSlerpToParams = new TransformVector3Params();

        [SerializeField]
        private TransformVector3Params m_OutResultParams = new TransformVector3Params();

        public bool allowZeroVectorLengthResult = false;
        #endregion

        #region Private Members
        private Vector3 cachedResult = new Vector3();
        #endregion

        #region Protected Methods

        protected override void DoLogic()
        {
            // Here deltaTime times speed is the interpolation parameter; Slerp clamps it, so at 20
            // and 60 fps it moves about a third of the way each frame.
            cachedResult = UnityEngine.Vector3.Slerp(m_InSlerpFromParams.Value, m_InSlerpToParams.Value, slerpSpeed * UnityEngine.Time.deltaTime);

            // Skips near-zero results, which would give an undefined facing; the output keeps its
            // last value.
            if (!this.allowZeroVectorLengthResult) // by default we only do something if the vector is valid (new rotation 0 degrees would be weird)
            {
                if (cachedResult.sqrMagnitude > 0.00001f)
                {
                    this.OutResult = this.cachedResult;
                }
            }
            else // we allow zero vector length
            {
                this.OutResult = this.cachedResult;
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Input LHS vector.
        /// </summary>
        public Vector3Reference InSlerpFromReference
        {
            get { return m_InSlerpFromParams.Reference; }
            set { m_InSlerpFromParams.Reference = value; }
        }

        /// <summary>
        /// Input RHS vector.
        /// </summary>
        public Vector3Reference InSlerpToReference
        {
            get { return m_InSlerpToParams.Reference; }
            set { m_InSlerpToParams.Reference = value; }
        }

        /// <summary>
        /// Input LHS vector as Vector3 immediatley resolved.
        /// </summary>
        public Vector3 InSlerpFrom
        {
            get { return m_InSlerpFromParams.Value; }
            set { m_InSlerpFromParams.Value = value; }
        }

        /// <summary>
        /// Input RHS as Vector3 immediatly resolved.
        /// </summary>
        public Vector3 InSlerpTo
        {
            get { return m_InSlerpToParams.Value; }
            set { m_InSlerpToParams.Value = value; }
        }

        /// <summary>
        /// Output result parameters. Encapsulates ex. any type of sub/parent transform override. Provides a wrapper reference data type.
        /// </summary>
        public TransformVector3Params OutResultParams { get { return m_OutResultParams; } }

        /// <summary>
        /// Output result reference. Read only
        /// </summary>
        public Vector3Reference OutResultReference { get { return m_OutResultParams.Reference; } }

        /// <summary>
        /// Output result resolved as Vector3.
        /// </summary>
        public Vector3 OutResult
        {
            get { return m_OutResultParams.Value; }
            // Private set, so only DoLogic writes the output.
            private set { m_OutResultParams.Value = value; }
        }
        #endregion
    }
}
