namespace Selvevo.CharacterSystem
{
    using Selvevo.Core;
    using UnityEngine;

    /// <summary>
    /// Baseclass for ray and sphere casting.
    /// </summary>
    public abstract class APhysicsCasterLogic : AUpdateableLogic
    {
        #region Public Fields

        /// <summary>
        /// Use values of -1 or 1f to change the physics cast direction.
        /// </summary>
        [Tooltip("Use values of -1 or 1f to change the physics cast direction.")]
        public float castDirectionFactor = -1f;

        [SerializeField]
        protected TransformVector3Params m_InCastDirectionParams = new TransformVector3Params(); // flexible input param that allows multiple ways to define a cast direction and to reference that value because of our custom drawer

        /// <summary>
        /// Max physics cast distance.
        /// </summary>
        public float distance = 1f;

        /// <summary>
        /// Offset from the gameobject position (center point).
        /// </summary>
        public float originOffset;

        /// <summary>
        /// Mask used when performing physics checks. Ex. useful to ignore triggers by not including them in the mask.
        /// </summary>
        public LayerMask collisionMask;

        /// <summary>
        /// Write to or set this option to specify if a physics cast should include colliders that are in "trigger mode" (ex. if a collider has isTrigger on true). Preference ex. none, collide or ignore.
        /// </summary>
        public QueryTriggerInteraction triggerInteractionMode = QueryTriggerInteraction.Ignore;

        /// <summary>
        /// Optionally used to store physcis cast data.
        /// </summary>
        [SerializeField]
        protected RaycastHitResultsParams m_OutHitResultsParams = new RaycastHitResultsParams();

        /// <summary>
        /// Used as a cachd raycast results, to be later forwarded to the m_OutHitResultsParams.
        /// </summary>
        public RaycastHit cachedLastHit;
        #endregion

        #region Public Methods
        /// <summary>
        /// Really used down (super) class to perform a specific physics cast operation (ex. raycast, spherecast).
        /// </summary>
        /// <returns></returns>
        public abstract bool DoPhysicsCast();

        #endregion
        #region Protected Methods

        /// <summary>
        /// Hit results are written every update, so after a miss the outputs hold defaults rather
        /// than the last hit.
        /// </summary>
        protected override void DoLogic()
        {
            // perform a physics cast and store its result
            bool resultsCache = DoPhysicsCast();

            // cache the results to the stored hit results params (ex. if no hit is found set the last hit to a flag and save only the default data)
            m_OutHitResultsParams.TryApplyValuesOrDefaultsFrom(ref cachedLastHit, resultsCache);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Input cast direction, read/write.
        /// </summary>
        public Vector3Reference InCastDirectionReference
        {
            get { return m_InCastDirectionParams.Reference; }
            set { m_InCastDirectionParams.Reference = value; }
        }

        /// <summary>
        /// Input cast direction.
        /// </summary>
        public Vector3 CastDirection
        {
            // The factor is applied only on read; the setter stores the raw vector, so reading
            // back a value just set returns it scaled.
            get { return castDirectionFactor * m_InCastDirectionParams.Value; }
            set { m_InCastDirectionParams.Value = value; }
        }

        public RaycastHitResultsParams OutHitResultsParamsReference { get { return m_OutHitResultsParams; } }

        public BoolReference OutHasLastHitInfoReference { get { return m_OutHitResultsParams.HasLastHitInfoReference; } }

        public Vector3Reference OutNormalReference { get { return m_OutHitResultsParams.NormalReference; } }

        public Vector3Reference OutPointReference { get { return m_OutHitResultsParams.PointReference; } }

        public FloatReference OutDistanceReference { get { return m_OutHitResultsParams.DistanceReference; } }

        public bool OutHasLastHitInfo { get { return m_OutHitResultsParams.HasLastHitInfoReference.Value; } }

        public Vector3 OutNormal { get { return m_OutHitResultsParams.NormalReference.Value; } }

        public Vector3 OutPoint { get { return m_OutHitResultsParams.PointReference.Value; } }

        public float OutDistance { get { return m_OutHitResultsParams.DistanceReference.Value; } }

        /// <summary>
        /// Offset is taken along the signed cast direction, so a positive originOffset moves the
        /// origin forward along the cast.
        /// </summary>
        public Vector3 Origin { get { return cachedTransform.position + (this.CastDirection * originOffset); } }
        #endregion
    }
}
