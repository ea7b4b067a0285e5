namespace Selvevo.CharacterSystem
{
    using UnityEngine;
    using UnityEngine.AI;

    /// <summary>
    /// NavAgent required character.
    /// </summary>
    [RequireComponent(typeof(ACharacterBehaviour))]
    [RequireComponent(typeof(NavMeshAgent))]
    public sealed class NavCharacterLogic : AUpdateableLogic
    {
        #region Public Fields
        #region Advanced Config
        /// <summary>
        /// The maximum squared distance allowed between the NavMeshAgent (required for path navigation) and the physical character body.
        /// If for ex. the character is pushed over a navigation mesh walkable area and he falls back onto another area of the navigation mesh,
        /// the nav agent needs to be warped/teleported to that new position because it can't find a path to that new position of the physical character thus
        /// allowing it to be in sync with it and do pathfinding again.
        /// </summary>
        [Tooltip("The maximum squared distance allowed between the NavMeshAgent (required for path navigation) and the physical character body. If for ex. the character is pushed over a navigation mesh walkable area and he falls back onto another area of the navigation mesh, the nav agent needs to be warped/teleported to that new position because it can't find a path to that new position of the physical character thus allowing it to be in sync with it and do pathfinding again.")]
        public float maxAllowedSqrDistanceFromNavAgent = 1.25f;

        /// <summary>
        /// If the character is not on a NavMesh or it got separated too much from its NavAgent controller it will switch to manual straight path orientation to the given target destination until it will be able to automatically repath itself.
        /// Whilein this mode, it will need a different parameter for stopping distance because its locomotion is not controlled by the NavAgent anymore.
        /// </summary>
        [Tooltip("TODO:[WIP] If the character is not on a NavMesh or it got separated too much from its NavAgent controller it will switch to manual straight path orientation to the given target destination until it will be able to automatically repath itself. Whilein this mode, it will need a different parameter for stopping distance because its locomotion is not controlled by the NavAgent anymore.")]
        public float straightPathModeStopDistance = 1.5f;

        /// <summary>
        /// Setting this to ex. 1, will smoothly move the NavAgent desired velocity vector towards its desired velocity vector until they will be perfectly aligned.
        /// Ex. used to produce smoother movements.
        /// </summary>
        [Tooltip("The amount of stiffness applied to the NavAgent's desired velocity used to navigate around. Less stiffness implies a smoother change in the desired velocity but also a slower response.")]
        public float navVelocityVectorStiffnessAmount = 10f;
        #endregion
        #endregion

        #region Protected Members

        /// <summary>
        /// Never set to true in this class, so the straight path branch in DoLogic runs only if
        /// that changes.
        /// </summary>
        private bool isUsingStraightPathMode = false;

        private Vector3 lastTargetDestination;

        /// <summary>
        /// Cached from NavMeshAgent.speed in Start; later changes to the agent speed are not picked
        /// up.
        /// </summary>
        private float navAgentMaxSpeed; // ex: max movement speed
        private float inverseNavAgentMaxSpeed; // used for calculations

        private ACharacterBehaviour m_CharacterBehaviour = null;
        private NavMeshAgent m_NavAgent = null;

        /// <summary>
        /// Lerped each update toward the agent's desiredVelocity to damp abrupt steering changes.
        /// </summary>
        private Vector3 smoothNavDesiredVelocity = Vector3.zero; // the actual steered vector produced by the NavAgent used to smooth its changes
        #endregion

        #region Protected Methods

        protected override void Awake()
        {
            base.Awake();

            // cache components
            m_NavAgent = GetComponent<NavMeshAgent>();
            m_CharacterBehaviour = GetComponent<ACharacterBehaviour>();

            // disable built-in unity nav agent position/rotation updates (updatePosition) and set auto rotation(updateRotation) so that we can have control to do those manually. Ex. use our own locomotion logic.
            m_NavAgent.updatePosition = false; // we will move it separately and control the position manually
            m_NavAgent.updateRotation = false; // we could use the locomotion logic to handle this later
            m_NavAgent.updateUpAxis = false;
        }

        protected override void Start()
        {
            base.Start();

            this.navAgentMaxSpeed = m_NavAgent.speed; // we want to apply our own speed so we force it to use max speed
            // Divides by the agent speed; a speed of zero makes this infinite, and the speed
            // factor below then clamps to 0 or 1.
            this.inverseNavAgentMaxSpeed = 1 / this.navAgentMaxSpeed; // used for calculation
        }
        #endregion

        #region Public API
        #endregion

        #region Public Properties
        public NavMeshAgent NavAgent
        {
            get { return m_NavAgent; }
        }

        public ACharacterBehaviour characterBehaviour
        {
            get { return m_CharacterBehaviour; }
        }

        public bool HasPath
        {
            get { return m_NavAgent.hasPath; }
        }

        public Vector3 TargetDestination
        {
            // In straight path mode the agent's destination may not be set, so the locally stored
            // target is returned instead.
            get { return isUsingStraightPathMode ? this.lastTargetDestination : m_NavAgent.destination; }
            set
            {
                this.lastTargetDestination = value;

                // SetDestination on an agent that is off the NavMesh raises an error, so only the
                // local target is stored in that case.
                if (m_NavAgent.isOnNavMesh) // only set agent destination if he is on navmesh -> we don't want to get destroyed just because we tried to set destination on a character that failed to navmesh agent setup
                {
                    m_NavAgent.SetDestination(this.lastTargetDestination); // this will trigger pathfinding
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Does nothing off the NavMesh, since ResetPath and isStopped are invalid there.
        /// </summary>
        public void StopNavigationToDestination()
        {
            // we want to stop pathfinding and reset the internal path/waypoints
            if (!m_NavAgent.isOnNavMesh)
            {
                return;
            }

            m_NavAgent.isStopped = true; // pauses moving along the path (see isStoppedproperty)
            m_NavAgent.ResetPath(); // resets current path (wayponts)
        }

        public void StopNavigationAndMovement()
        {
            StopNavigationToDestination();

            m_CharacterBehaviour.SetSpeedFactor(0f);
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Order matters: steering is computed first, then the agent is resynced to the body's
        /// position at the end.
        /// </summary>
        protected override void DoLogic()
        {
            // hadle pathfinding operations
            if (!m_NavAgent.isActiveAndEnabled)
                return;

            // navagent can navigate around
            if (!isUsingStraightPathMode && m_NavAgent.isOnNavMesh)
            {
                if (m_NavAgent.hasPath)
                {
                    var steeredVelocity = m_NavAgent.desiredVelocity;
                    // The Lerp factor is stiffness times deltaTime, so with stiffness 10 at 60 fps
                    // each frame moves about 17% of the way toward the target.
                    this.smoothNavDesiredVelocity = Vector3.Lerp(this.smoothNavDesiredVelocity, m_NavAgent.desiredVelocity, this.navVelocityVectorStiffnessAmount * UnityEngine.Time.deltaTime); // smooth actual steered vector

                    // A near-zero desired velocity while a path exists is treated as arrival.
                    if (steeredVelocity.sqrMagnitude > 0.00001f)
                    {
                        // has remaining destination -> keep writing to character direction and speed
                        m_CharacterBehaviour.SetDirectionAndSpeedFactor(this.smoothNavDesiredVelocity, Mathf.Clamp01(this.smoothNavDesiredVelocity.magnitude * this.inverseNavAgentMaxSpeed));
                    }
                    else
                    {
                        // reached destination -> stop character movement
                        StopNavigationToDestination();

                        m_CharacterBehaviour.Speed = 0f;
                    }
                }
            }
            else if (this.isUsingStraightPathMode) // we are using straight path mode because we either : wanted to have full controll over character direction (we still use nav agent desired velocity) or the character is not on a nav mesh OR he lost nav mesh contact (ex. pushed off the allowed walk area) and we want to get him back on his feet by telling him to walk towards his last set target destination until he will land on a nav mesh and will be able to pathfind accordingly
            {
                // NOTE: we could also switch between stright path mode if the navAgent is on a navMesh and back to its usual Navigation mode. Easy as we already have the hooks : isUsingStraightPathMode

                var targetDirection = TargetDestination - cachedTransform.position;
                var sqrDistanceToDestination = targetDirection.sqrMagnitude;

                // Compares a squared distance with straightPathModeStopDistance directly, so 1.5
                // stops within about 1.22 units.
                if (sqrDistanceToDestination <= this.straightPathModeStopDistance) // close enough so stop moving towards target
                {
                    StopNavigationAndMovement();
                }
                else // keep moving towards destination
                {
                    // The clamp gives full speed at any squared distance of 1 or more, so the body
                    // only slows very close to the target.
                    m_CharacterBehaviour.SetDirectionAndSpeedFactor(targetDirection, Mathf.Clamp01(sqrDistanceToDestination));
                }
            }

            // update nav agent position so that our main body doesn't got "out of sync" with nav agent body -> this is to prevent character not walking on a navmesh but not be able to do steering/pathfinding operations
            m_NavAgent.nextPosition = m_CharacterBehaviour.cachedTransform.position;

            // if the distance between nav and character body exceeds the limit then re-sync the nav agent -> if for ex someone pushes us to a tall position (gap) we want to reset nav agent to the character's position
            if ((m_NavAgent.nextPosition - m_CharacterBehaviour.cachedTransform.position).sqrMagnitude >= maxAllowedSqrDistanceFromNavAgent)
            {
                m_NavAgent.Warp(m_CharacterBehaviour.cachedTransform.position);
            }
        }
        #endregion
    }
}
