namespace Selvevo.CharacterSystem
{
    using System.Collections;
    using Selvevo.Core;
    using UnityEngine;

    /// <summary>
    /// Baseclass for logic components that update themselves in their AutoUpdateMode, or are updated by an UpdateablesController when IsManuallyUpdated.
    /// </summary>
    public abstract class AUpdateableLogic : MonoBehaviour, IUpdateable
    {
        #region Public Fields

        [Tooltip("The way this logic updates itself when it is not manually updated.")]
        [SerializeField]
        private LogicUpdateMode m_AutoUpdateMode = LogicUpdateMode.NormalUpdate;

        [Tooltip("Seconds between two updates in the WaitForSeconds update mode.")]
        [SerializeField]
        private float m_UpdateInterval = 0.1f;

        [SerializeField]
        private BoolReference m_IsUpdatePausedReference = new BoolReference();

        /// <summary>
        /// Cached in Awake.
        /// </summary>
        [System.NonSerialized]
        public Transform cachedTransform;
        #endregion

        #region Protected Members

        /// <summary>
        /// The Rigidbody on this GameObject, if any, cached in Awake for the physics based logics.
        /// </summary>
        protected Rigidbody cachedRigidbody;

        private bool m_IsManuallyUpdated;

        private Coroutine m_UpdateCoroutine;
        #endregion

        #region Unity Calls

        protected virtual void Awake()
        {
            this.cachedTransform = this.transform;
            this.cachedRigidbody = GetComponent<Rigidbody>();
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
            this.RefreshLogicUpdateLoop();
        }

        protected virtual void OnDisable()
        {
            this.RefreshLogicUpdateLoop();
        }

        protected virtual void Update()
        {
            if (this.IsLogicUpdateRunning && this.m_AutoUpdateMode == LogicUpdateMode.NormalUpdate)
                this.UpdateLogic();
        }

        protected virtual void FixedUpdate()
        {
            if (this.IsLogicUpdateRunning && this.m_AutoUpdateMode == LogicUpdateMode.PhysicsUpdate)
                this.UpdateLogic();
        }
        #endregion

        #region Public API

        /// <summary>
        /// Runs DoLogic once, unless the update is paused.
        /// </summary>
        public void UpdateLogic()
        {
            if (!this.IsUpdatePaused)
                this.DoLogic();
        }
        #endregion

        #region Public Properties

        public bool IsEnabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        /// <summary>
        /// Reads and writes IsUpdatePausedReference, so an override put there pauses this logic.
        /// </summary>
        public bool IsUpdatePaused
        {
            get { return this.m_IsUpdatePausedReference.Value; }
            set { this.m_IsUpdatePausedReference.Value = value; }
        }

        public BoolReference IsUpdatePausedReference
        {
            get { return this.m_IsUpdatePausedReference; }
            set { this.m_IsUpdatePausedReference = value; }
        }

        /// <summary>
        /// True while this logic's own update loop is active: enabled, not manually updated and in a mode other than None.
        /// </summary>
        public bool IsLogicUpdateRunning { get; set; }

        public LogicUpdateMode AutoUpdateMode
        {
            get { return this.m_AutoUpdateMode; }
            set
            {
                this.m_AutoUpdateMode = value;
                this.RefreshLogicUpdateLoop();
            }
        }

        /// <summary>
        /// Set by an UpdateablesController that takes over the updates; its own update loop stops meanwhile.
        /// </summary>
        public bool IsManuallyUpdated
        {
            get { return this.m_IsManuallyUpdated; }
            set
            {
                this.m_IsManuallyUpdated = value;
                this.RefreshLogicUpdateLoop();
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// The logic run by each update.
        /// </summary>
        protected abstract void DoLogic();
        #endregion

        #region Private Members

        private void RefreshLogicUpdateLoop()
        {
            if (this.m_UpdateCoroutine != null)
            {
                this.StopCoroutine(this.m_UpdateCoroutine);
                this.m_UpdateCoroutine = null;
            }

            this.IsLogicUpdateRunning = this.isActiveAndEnabled && !this.m_IsManuallyUpdated && this.m_AutoUpdateMode != LogicUpdateMode.None;

            if (this.IsLogicUpdateRunning && (this.m_AutoUpdateMode == LogicUpdateMode.WaitForEndOfFrame || this.m_AutoUpdateMode == LogicUpdateMode.WaitForSeconds))
                this.m_UpdateCoroutine = this.StartCoroutine(this.UpdateCoroutine());
        }

        private IEnumerator UpdateCoroutine()
        {
            YieldInstruction wait = this.m_AutoUpdateMode == LogicUpdateMode.WaitForSeconds ? new WaitForSeconds(this.m_UpdateInterval) : new WaitForEndOfFrame();

            while (true)
            {
                yield return wait;

                this.UpdateLogic();
            }
        }
        #endregion
    }
}
