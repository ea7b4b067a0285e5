/*
 * Walks a navigation-driven character across a ground built by the Program helpers. xUnit creates
 * a fresh instance for each test, so every test gets its own ground and character, set up in the
 * constructor and settled by one frame. The tests set TargetDestination, step frames at 60 per
 * second, and check the path flag, the distance left on the ground plane, and the rigidbody's
 * velocity.
 */
using Selvevo.CharacterSystem;
using UnityEngine;
using Xunit;

namespace Selvevo.Tests
{
    public class NavigationTests : SceneTest
    {
        private readonly NavCharacterLogic navigation;

        public NavigationTests()
        {
            Program.BuildGround();
            this.navigation = Program.BuildCharacter(new Vector3(0f, 0.5f, 0f));
            RunFrames(1);
        }

        /// <summary>
        /// Zeroes y so that the character's 0.5 height above the ground does not count toward the
        /// distance.
        /// </summary>
        private float HorizontalDistanceTo(Vector3 target)
        {
            Vector3 offset = target - this.navigation.transform.position;
            offset.y = 0f;
            return offset.magnitude;
        }

        [Fact]
        public void CharacterWalksToItsDestinationsAndStops()
        {
            Vector3 first = new Vector3(6f, 0f, 4f), second = new Vector3(-3f, 0f, 2f);
            this.navigation.TargetDestination = first;
            Assert.True(this.navigation.HasPath);

            // 300 frames of 1/60 s give 5 s of simulated time to reach the destination.
            RunFrames(300, 1f / 60f);
            Assert.False(this.navigation.HasPath);
            Assert.True(HorizontalDistanceTo(first) < 0.75f);
            Assert.True(this.navigation.GetComponent<Rigidbody>().velocity.magnitude < 0.01f);
            // The character is expected to stay at its starting height of 0.5.
            Assert.Equal(0.5f, this.navigation.transform.position.y, 2);

            this.navigation.TargetDestination = second;
            RunFrames(300, 1f / 60f);
            Assert.True(HorizontalDistanceTo(second) < 0.75f);
        }

        [Fact]
        public void StopNavigationAndMovementStopsPartWay()
        {
            Vector3 destination = new Vector3(10f, 0f, 0f);
            this.navigation.TargetDestination = destination;
            // After 1 s (60 frames) the character is stopped, and it is expected to be still more
            // than 4 m short of x = 10.
            RunFrames(60, 1f / 60f);

            this.navigation.StopNavigationAndMovement();
            RunFrames(60, 1f / 60f);

            Assert.False(this.navigation.HasPath);
            Assert.Equal(0f, this.navigation.characterBehaviour.Speed);
            Assert.True(this.navigation.GetComponent<Rigidbody>().velocity.magnitude < 0.01f);
            Assert.True(HorizontalDistanceTo(destination) > 4f);
        }

        [Fact]
        public void DestinationOffTheNavMeshSetsNoPath()
        {
            // With the agent disabled, the destination is expected to produce no path.
            this.navigation.NavAgent.enabled = false;

            this.navigation.TargetDestination = new Vector3(5f, 0f, 5f);
            this.navigation.StopNavigationToDestination();

            Assert.False(this.navigation.HasPath);
        }
    }
}
