namespace Selvevo.CharacterSystem
{
    using Selvevo.Core;
    using UnityEngine;
    using UnityEngine.Serialization;

    /// <summary>
    /// Binds optional logic components to the character: ground queries (ex. RayCaster, SphereCaster), ground velocity alignment, custom gravity and a rotation "look at" behaviour based on the desired input direction.
    /// Extends <see cref="ACharacterBehaviour" />.
    /// </summary>
    public class CharacterBehaviour : ACharacterBehaviour
    {
        #region Public Fields
        /// <summary>
        /// Optional. Used to communicate ground information to this logic.
        /// </summary>
        [Tooltip("[Optional] Used to query info about the surface on which the character is moving (normal, character ground collision point, etc.")]
        public APhysicsCasterLogic groundQueryLogic = null;
        /// <summary>
        /// Optional. Used to align character movement velocity to the ground normal.
        /// </summary>
        [Tooltip("[Optional] Based on ground surface normal, aligns the velocity of the character to the ground.")]
        public Vector3ProjectToPlaneLogic groundVelocityAlignLogic = null;
        /// <summary>
        /// Optional. Used to apply forces.
        /// </summary>
        [Tooltip("[Optional] Used to apply custom gravity to a character.")]
        public AForceApplierLogic gravityLogic = null;
        /// <summary>
        /// Optional. Used to orient the looks towards the move direction.
        /// </summary>
        [Tooltip("[Optional] Used to smoothly orient the character in the targeted move direction."), FormerlySerializedAs("smoothLookAtLogic")]
        public Vector3SlerpLogic lookAtLogic = null;
        #endregion
        #region Protected Methods

        /// <summary>
        /// Runs after base.Start so locomotionLogic is available before the overrides below capture
        /// it in lambdas.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // optional ground query
            if (groundQueryLogic != null)
            {
                // Ground alignment is wired only when a ground query exists, since the plane
                // normal and the pause flag both come from it.
                if (groundVelocityAlignLogic != null)
                {
                    // align character movement to ground !!
                    groundVelocityAlignLogic.inVector3Reference = new Vector3ReferenceValueOverride(() => { return this.locomotionLogic.RawVelocity; });
                    // The setter lambda writes the projected vector straight back into the body's
                    // velocity, so the projection replaces the velocity each update rather than
                    // adding to it.
                    groundVelocityAlignLogic.outProjectedVectorReference = new Vector3ReferenceValueOverride(null, (newValue) => { return locomotionLogic.RawVelocity = newValue; });

                    // bind input to ground normal
                    groundVelocityAlignLogic.inPlaneNormalReference = groundQueryLogic.OutNormalReference;
                    // Pauses the projection while the cast has no hit, so velocity is never
                    // projected onto a stale or default normal while airborne.
                    groundVelocityAlignLogic.IsUpdatePausedReference = new BoolReferenceValueOverride(() => { return !groundQueryLogic.OutHasLastHitInfo; });
                }
            }

            // optional custom gravity force application
            if (gravityLogic != null && groundQueryLogic != null)
            {
                // Gravity pulls against the current ground normal, so on a slope it presses into
                // the surface instead of straight down; the normal is read lazily every time the
                // force is applied.
                gravityLogic.InForceDirectionReference = new Vector3ReferenceValueOverride(() => { return -this.groundQueryLogic.OutNormal; });
            }

            if (lookAtLogic != null)
            {
                // Shares the locomotion's target direction reference, so the look direction
                // follows input without copying values each frame.
                lookAtLogic.InSlerpToReference = this.locomotionLogic.InTargetDirectionReference; // set look at direction to input from the direction locomotion inout
            }
        }

        #endregion

        #region Public API
        /// <summary>
        /// Fills only fields left unassigned in the inspector; explicit assignments are kept.
        /// </summary>
        public override void SetupComponentsFromGameObject()
        {
            base.SetupComponentsFromGameObject();

            if (groundQueryLogic == null)
            {
                groundQueryLogic = GetComponent<APhysicsCasterLogic>();
            }

            if (groundVelocityAlignLogic == null)
            {
                groundVelocityAlignLogic = GetComponent<Vector3ProjectToPlaneLogic>();
            }

            if (gravityLogic == null)
            {
                gravityLogic = GetComponent<AForceApplierLogic>();
            }

            if (lookAtLogic == null)
            {
                lookAtLogic = GetComponent<Vector3SlerpLogic>();
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Requires groundQueryLogic; with no caster assigned or found, reading this property
        /// throws.
        /// </summary>
        public override bool IsGrounded
        {
            get { return groundQueryLogic.OutHasLastHitInfo; }
        }

        /// <summary>
        /// Also requires groundQueryLogic.
        /// </summary>
        public override Vector3 GroundNormal
        {
            get { return groundQueryLogic.OutNormalReference.Value; }
        }
        #endregion
    }
}
