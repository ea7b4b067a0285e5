/*
 * Checks how logic components schedule their own updates and how UpdateablesController takes them
 * over. A Vector3ProjectToPlaneLogic serves as a probe: its input is an override whose getter
 * appends a label to runs, so each run of the logic leaves one entry. The tests cover self-update
 * by mode, pausing, disabling and manual mode, then the controller marking updateables as manually
 * updated, ticking them in list order, skipping empty slots, running its physics delegates, and
 * handing updateables back.
 */
using System.Collections.Generic;
using Selvevo.CharacterSystem;
using Selvevo.Core;
using UnityEngine;
using Xunit;

namespace Selvevo.Tests
{
    public class UpdateableTests : SceneTest
    {
        /// <summary>
        /// One object per test instance holds every logic and the controller, so the controller can
        /// collect them from it.
        /// </summary>
        private readonly GameObject gameObject = new GameObject();
        private readonly List<string> runs = new List<string>();

        /// <summary>
        /// A real logic whose every run reads its input once, and so shows in <see cref="runs"/>.
        /// </summary>
        private Vector3ProjectToPlaneLogic AddLogic(string label, LogicUpdateMode mode)
        {
            // Each call adds another component to the same object.
            Vector3ProjectToPlaneLogic logic = this.gameObject.AddComponent<Vector3ProjectToPlaneLogic>();
            logic.inVector3Reference = new Vector3ReferenceValueOverride(() => { this.runs.Add(label); return Vector3.one; });
            logic.AutoUpdateMode = mode;
            return logic;
        }

        /// <summary>
        /// Ten frames of 0.025 s give 0.25 s in total. Normal and end-of-frame modes run once per
        /// frame (10 runs). Physics mode runs once per 0.02 s fixed step, and 0.25 / 0.02 = 12.5
        /// gives 12 runs. Mode None never runs.
        /// </summary>
        [Theory]
        [InlineData(LogicUpdateMode.NormalUpdate, 10)]
        [InlineData(LogicUpdateMode.PhysicsUpdate, 12)] // fixed steps of 0.02 s
        [InlineData(LogicUpdateMode.WaitForEndOfFrame, 10)]
        [InlineData(LogicUpdateMode.WaitForSeconds, 2)]
        [InlineData(LogicUpdateMode.None, 0)]
        public void LogicUpdatesItselfInItsMode(LogicUpdateMode mode, int expectedRuns)
        {
            AddLogic("a", mode);

            RunFrames(10, 0.025f);

            Assert.Equal(expectedRuns, this.runs.Count);
        }

        [Fact]
        public void PauseDisableAndManualModeStopTheOwnUpdate()
        {
            bool paused = true;
            Vector3ProjectToPlaneLogic logic = AddLogic("a", LogicUpdateMode.WaitForEndOfFrame);
            // The paused flag is read through the override, so changing the local variable pauses
            // or resumes the logic.
            logic.IsUpdatePausedReference = new BoolReferenceValueOverride(() => paused);
            RunFrames(3);
            Assert.Empty(this.runs);

            paused = false;
            // While disabled, the logic's own update loop is expected to stop running, not merely
            // to skip its work.
            logic.IsEnabled = false;
            RunFrames(3);
            Assert.Empty(this.runs);
            Assert.False(logic.IsLogicUpdateRunning);

            logic.IsEnabled = true;
            RunFrames(3);
            Assert.Equal(3, this.runs.Count);

            // In manual mode frames no longer run the logic, and only a direct UpdateLogic call
            // adds a run.
            logic.IsManuallyUpdated = true;
            RunFrames(3);
            Assert.Equal(3, this.runs.Count);
            logic.UpdateLogic();
            Assert.Equal(4, this.runs.Count);
        }

        [Fact]
        public void ControllerTicksItsUpdateablesInListOrder()
        {
            Vector3ProjectToPlaneLogic a = AddLogic("a", LogicUpdateMode.NormalUpdate), b = AddLogic("b", LogicUpdateMode.NormalUpdate);
            UpdateablesController controller = this.gameObject.AddComponent<UpdateablesController>();

            // Collects the object's updateables and marks each one as manually updated, so only
            // the controller ticks them.
            controller.InitWithGameObjectUpdateables();
            Assert.True(a.IsManuallyUpdated && b.IsManuallyUpdated);
            RunFrames(2);
            Assert.Equal(new[] { "a", "b", "a", "b" }, this.runs);

            this.runs.Clear();
            controller.RemoveUpdateable(a);
            // Removing a and inserting it at index 1 reverses the tick order to b, a.
            controller.InsertUpdateableAt(1, a);
            RunFrames(1);
            Assert.Equal(new[] { "b", "a" }, this.runs);

            this.runs.Clear();
            // The index counts within the normal-update list, where b is at 0 after the reorder.
            controller.RemoveUpdateableAt(0, LogicUpdateMode.NormalUpdate);
            RunFrames(1);
            Assert.Equal(new[] { "a" }, this.runs);

            // handing the updateables back: they update themselves again
            this.runs.Clear();
            // Handing the updateables back clears their manual flag, so both resume updating
            // themselves.
            controller.RemoveAllUpdateables();
            Assert.False(a.IsManuallyUpdated);
            RunFrames(1);
            Assert.Equal(new[] { "a", "b" }, this.runs);
        }

        /// <summary>
        /// The destroyed logic is gone after one frame, and the object is kept inactive so
        /// updateableComponents is set before the controller wakes. The controller is expected to
        /// keep only a, skipping both the null slot and the destroyed one.
        /// </summary>
        [Fact]
        public void ControllerAwakeSkipsEmptyAndDestroyedSlots()
        {
            Vector3ProjectToPlaneLogic destroyed = AddLogic("destroyed", LogicUpdateMode.NormalUpdate);
            Object.Destroy(destroyed);
            RunFrames(1);
            Vector3ProjectToPlaneLogic a = AddLogic("a", LogicUpdateMode.NormalUpdate);
            this.runs.Clear();
            this.gameObject.SetActive(false);
            UpdateablesController controller = this.gameObject.AddComponent<UpdateablesController>();
            controller.updateableComponents = new Component[] { null, destroyed, a };

            this.gameObject.SetActive(true);
            Assert.Equal(1, controller.NumNormalUpdateItems);
            RunFrames(1);
            Assert.Equal(new[] { "a" }, this.runs);
        }

        /// <summary>
        /// The before-delegate returns true only on even ticks, so of 4 physics ticks only ticks 2
        /// and 4 run the logic and the after-delegate. With an empty list the delegates are not
        /// called, so ticks stays at 4. A disabled controller does not tick, and re-enabling it
        /// adds ticks 5 and 6.
        /// </summary>
        [Fact]
        public void ControllerRunsDelegatesAndStopsWithAnEmptyList()
        {
            Vector3ProjectToPlaneLogic logic = AddLogic("a", LogicUpdateMode.PhysicsUpdate);
            UpdateablesController controller = this.gameObject.AddComponent<UpdateablesController>();
            controller.AddUpdateable(logic);
            int ticks = 0, afterTicks = 0;
            controller.onBeforePhysicsUpdate = c => ++ticks % 2 == 0; // skips every other tick
            controller.onAfterPhysicsUpdate = c => afterTicks++;

            RunFrames(4);
            Assert.Equal(4, ticks);
            Assert.Equal(2, afterTicks);
            Assert.Equal(2, this.runs.Count);

            Assert.True(controller.RemoveUpdateable(logic));
            // Removing an updateable that is no longer in the list returns false.
            Assert.False(controller.RemoveUpdateable(logic));
            RunFrames(2);
            Assert.Equal(4, ticks);

            controller.AddUpdateable(logic);
            controller.enabled = false;
            RunFrames(2);
            Assert.Equal(4, ticks);
            controller.enabled = true;
            RunFrames(2);
            Assert.Equal(6, ticks);
        }

        [Fact]
        public void ControllerTicksEndOfFrameUpdateables()
        {
            UpdateablesController controller = this.gameObject.AddComponent<UpdateablesController>();
            controller.AddUpdateable(AddLogic("a", LogicUpdateMode.WaitForEndOfFrame));
            // A logic in WaitForEndOfFrame mode goes into the controller's end-of-frame list and
            // runs once per frame.
            Assert.Equal(1, controller.NumEndOfFrameUpdateItems);

            RunFrames(3);

            Assert.Equal(3, this.runs.Count);
        }
    }
}
