/*
 * Checks the character building blocks against the stub physics: ray and sphere casters, rigidbody
 * locomotion and force application, vector projection and slerp, and a full character on a
 * spherical hill. Each test starts with a ground from Program.BuildGround, adds components to
 * fresh GameObjects and sets their inputs. It then either steps the scene with RunFrames or calls
 * UpdateLogic or Apply once to run a single update without stepping. Finally it asserts on the
 * components' published outputs.
 */
using System;
using Selvevo.CharacterSystem;
using Selvevo.Core;
using UnityEngine;
using Xunit;

namespace Selvevo.Tests
{
    public class CharacterTests : SceneTest
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets its own ground. The slope
        /// test destroys it and uses a hill instead.
        /// </summary>
        private readonly GameObject ground = Program.BuildGround();

        /// <summary>
        /// A caster two units above the ground (its top at y = 0), casting down.
        /// </summary>
        private static T AddCaster<T>() where T : APhysicsCasterLogic, new()
        {
            T caster = new GameObject("Caster").AddComponent<T>();
            caster.transform.position = new Vector3(0f, 2f, 0f);
            caster.CastDirection = Vector3.up;
            caster.distance = 5f;
            // ~0 sets every bit, so the mask accepts all layers; the stub cast checks layerMask &
            // (1 << layer).
            caster.collisionMask = ~0;
            return caster;
        }

        [Fact]
        public void CastersWriteTheGroundHit()
        {
            RayCasterLogic ray = AddCaster<RayCasterLogic>();
            SphereCasterLogic sphere = AddCaster<SphereCasterLogic>();

            RunFrames(1);

            Assert.True(ray.OutHasLastHitInfo);
            Assert.Equal(Vector3.up, ray.OutNormal);
            AssertNear(Vector3.zero, ray.OutPoint);
            // The caster sits at y = 2 and the ground's top is at y = 0, so the ray travels 2 and
            // hits at the origin with an upward normal.
            Assert.Equal(2f, ray.OutDistance, 3);
            Assert.True(sphere.OutHasLastHitInfo);
            AssertNear(Vector3.zero, sphere.OutPoint);
            // 1.5 is 2 minus the 0.5 sphere radius these values imply. The stub grows the box by
            // the radius, and its hit point origin + direction * 1.5 - normal * 0.5 lands back at
            // the origin.
            Assert.Equal(1.5f, sphere.OutDistance, 3);
        }

        [Fact]
        public void CasterMissKeepsTheLastHitOrAppliesTheDefaults()
        {
            RayCasterLogic caster = AddCaster<RayCasterLogic>();
            // UpdateLogic is called directly without stepping a frame, and this first call records
            // the ground hit at distance 2.
            caster.UpdateLogic();
            caster.transform.position = new Vector3(0f, 8f, 0f); // out of reach

            // At y = 8 the ground is 8 away, past the 5 units of reach. The flag clears, but
            // OutDistance keeps the 2 from the last hit.
            caster.UpdateLogic();
            Assert.False(caster.OutHasLastHitInfo);
            Assert.Equal(2f, caster.OutDistance, 3);

            RaycastHitResultsParams.DefaultRaycastHitValues defaults = caster.OutHitResultsParamsReference.defaultHitInfoValues;
            // The local holds the same object the caster reads, so the next miss outputs forward
            // and -1 in place of the stale hit.
            defaults.applyDefaultsIfNoHitInfo = true;
            defaults.defaultNormalValue = Vector3.forward;
            defaults.defaultDistanceValue = -1f;
            caster.UpdateLogic();
            Assert.Equal(Vector3.forward, caster.OutNormal);
            Assert.Equal(-1f, caster.OutDistance);
        }

        [Fact]
        public void CastersSkipOtherLayersAndIgnoredTriggers()
        {
            SphereCasterLogic caster = AddCaster<SphereCasterLogic>();
            this.ground.layer = 3;
            // ~(1 << 3) clears only bit 3, so the ground on layer 3 fails the mask test and the
            // cast misses.
            caster.collisionMask = ~(1 << 3);
            caster.UpdateLogic();
            Assert.False(caster.OutHasLastHitInfo);

            caster.collisionMask = ~0;
            this.ground.GetComponent<BoxCollider>().isTrigger = true;
            // With the ground made a trigger, the assertion expects a miss, so the caster's
            // starting mode drops triggers. Collide brings the hit back.
            caster.UpdateLogic();
            Assert.False(caster.OutHasLastHitInfo);

            caster.triggerInteractionMode = QueryTriggerInteraction.Collide;
            caster.UpdateLogic();
            Assert.True(caster.OutHasLastHitInfo);
        }

        [Fact]
        public void LocomotionBringsTheBodyToItsTargetVelocity()
        {
            GameObject body = new GameObject();
            body.AddComponent<Rigidbody>();
            RigidbodyLocomotionLogic locomotion = body.AddComponent<RigidbodyLocomotionLogic>();
            locomotion.AutoUpdateMode = LogicUpdateMode.PhysicsUpdate;
            locomotion.TargetDirection = new Vector3(0f, 0f, 3f);
            // The expected velocity is (0, 0, 2): the speed of 2 along the direction, not the
            // direction's length of 3. Sixty frames allow it to build up and carry the body past z
            // = 1.
            locomotion.TargetSpeed = 2f;

            RunFrames(60);

            AssertNear(new Vector3(0f, 0f, 2f), locomotion.CurrentVelocity);
            Assert.True(body.transform.position.z > 1f);
        }

        [Fact]
        public void ForceApplierChangesVelocityByForceOverMass()
        {
            GameObject body = new GameObject();
            Rigidbody rigidbody = body.AddComponent<Rigidbody>();
            rigidbody.mass = 2f;
            RigidbodyForceApplierLogic gravity = body.AddComponent<RigidbodyForceApplierLogic>();
            gravity.AutoUpdateMode = LogicUpdateMode.PhysicsUpdate;
            gravity.forceMode = ForceMode.Force;
            // With mass 2 this force gives -5 per second squared. The expected -0.1 after one
            // frame matches a 0.02 second step.
            gravity.ForceVector = new Vector3(0f, -10f, 0f);

            RunFrames(1);
            AssertNear(new Vector3(0f, -0.1f, 0f), rigidbody.velocity, 1e-4f);

            // Disabling stops the per-frame force, so only the manual Apply adds the -10 velocity
            // change. It lands when the next frame integrates: -0.1 - 10 = -10.1.
            gravity.IsEnabled = false;
            gravity.forceMode = ForceMode.VelocityChange;
            gravity.Apply();
            RunFrames(1);
            AssertNear(new Vector3(0f, -10.1f, 0f), rigidbody.velocity, 1e-4f);
        }

        [Theory]
        [InlineData(false, 3f)]
        [InlineData(true, 5f)]
        public void ProjectionOntoPlaneKeepsTheLengthWhenAsked(bool keepLength, float expectedX)
        {
            Vector3ProjectToPlaneLogic projection = new GameObject().AddComponent<Vector3ProjectToPlaneLogic>();
            // (3, 4, 0) loses its y part to become (3, 0, 0) of length 3. Keeping the length
            // scales it back to 5, the input's length.
            projection.inVector3Reference.Value = new Vector3(3f, 4f, 0f);
            projection.recalculateProjectedVectorLength = keepLength;

            RunFrames(1);

            AssertNear(new Vector3(expectedX, 0f, 0f), projection.outProjectedVectorReference.Value);
        }

        [Fact]
        public void SlerpTurnsTheForwardTowardItsTarget()
        {
            GameObject gameObject = new GameObject();
            Vector3SlerpLogic slerp = gameObject.AddComponent<Vector3SlerpLogic>();
            // Input and output both point at the transform's forward, so each frame turns from
            // where the last one ended. One frame goes partway and 20 more finish the turn.
            slerp.InSlerpFromReference = new TransformVector3Reference(gameObject.transform, TransformVectorType.Forward);
            slerp.OutResultParams.Reference = new TransformVector3Reference(gameObject.transform, TransformVectorType.Forward);
            slerp.InSlerpTo = Vector3.right;

            RunFrames(1);
            Vector3 turned = gameObject.transform.forward;
            Assert.True(turned.x > 0.1f && turned.x < 0.9f, turned.ToString());
            RunFrames(20);
            AssertNear(Vector3.right, gameObject.transform.forward);

            // a zero result leaves the output as it was
            slerp.InSlerpFromReference = new Vector3Reference(Vector3.zero);
            slerp.InSlerpTo = Vector3.zero;
            RunFrames(1);
            AssertNear(Vector3.right, slerp.OutResult);
        }

        [Fact]
        public void CharacterStandsOnASlopeAndFacesItsMoveDirection()
        {
            UnityEngine.Object.Destroy(this.ground);
            GameObject hill = new GameObject("Hill");
            // The hill is a sphere of radius 20, whose surface normal under the character is
            // radial, so the expected ground normal is slopeNormal.
            hill.AddComponent<SphereCollider>().radius = 20f;
            Vector3 slopeNormal = new Vector3(0.3f, 1f, 0f).normalized;
            // 20.5 along slopeNormal puts the character 0.5 above the hill's surface.
            NavCharacterLogic navigation = Program.BuildCharacter(slopeNormal * 20.5f);
            CharacterBehaviour character = (CharacterBehaviour)navigation.characterBehaviour;
            Rigidbody body = character.GetComponent<Rigidbody>();

            RunFrames(50);

            Assert.NotNull(character.groundQueryLogic);
            Assert.NotNull(character.lookAtLogic);
            Assert.True(character.IsGrounded);
            AssertNear(slopeNormal, character.GroundNormal, 0.02f);
            // A zero dot product means the velocity lies along the slope, with nothing into or out
            // of the ground.
            Assert.Equal(0f, Vector3.Dot(body.velocity, character.GroundNormal), 2);
            AssertNear(-character.GroundNormal, character.gravityLogic.ForceDirection);
            // Staying within 0.1 of the start shows the idle body does not slide down the slope.
            AssertNear(slopeNormal * 20.5f, character.transform.position, 0.1f);

            character.SetDirectionAndSpeedFactor(Vector3.forward, 0.5f);
            RunFrames(50);
            AssertNear(Vector3.forward, character.transform.forward, 0.05f);
            // A factor of 0.5 is expected to give a speed of 2.5, half of 5.
            Assert.Equal(2.5f, body.velocity.magnitude, 1);

            // in the air nothing is hit, and the ground alignment pauses
            character.transform.position = new Vector3(0f, 40f, 0f);
            RunFrames(1);
            Assert.False(character.IsGrounded);
            Assert.True(character.groundVelocityAlignLogic.IsUpdatePaused);
        }
    }
}
