/*
 * Checks a trigger zone made of a trigger box collider, an enter/exit proxy and a state query, all
 * on one object. The constructor routes the proxy's enter and exit events and the query's state
 * changes into one shared list, so the assertions check order as well as content. Bodies are
 * rigidbody spheres, either pushed by velocity or moved by setting their position, and RunFrames
 * lets physics report the overlaps.
 */
using System.Collections.Generic;
using Selvevo.CharacterSystem;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Selvevo.Tests
{
    public class TriggerTests : SceneTest
    {
        /// <summary>
        /// A single log shared by every handler, so entries from the proxy and the query interleave
        /// in the order they fire.
        /// </summary>
        private readonly List<string> events = new List<string>();
        private readonly OnTriggerEnterExitEventsProxy proxy;
        private readonly TriggerStateQuery query;

        public TriggerTests()
        {
            GameObject zone = new GameObject("Zone");
            zone.AddComponent<BoxCollider>().isTrigger = true;
            this.proxy = zone.AddComponent<OnTriggerEnterExitEventsProxy>();
            this.query = zone.AddComponent<TriggerStateQuery>();
            this.proxy.onTriggerEnterEvent += other => this.events.Add("enter " + other.name);
            this.proxy.onTriggerExitEvent += other => this.events.Add("exit " + other.name);
            this.query.onTriggerStateChanged += isTriggered => this.events.Add("triggered " + isTriggered);
        }

        /// <summary>
        /// Gives each body a Rigidbody because Unity reports trigger contacts only when one of the
        /// two colliders has one.
        /// </summary>
        private static Collider AddBody(string name, float x)
        {
            GameObject body = new GameObject(name);
            body.transform.position = new Vector3(x, 0f, 0f);
            body.AddComponent<Rigidbody>();
            return body.AddComponent<SphereCollider>();
        }

        /// <summary>
        /// The walker starts at x = -3 moving at 5 m/s, so 30 frames of 0.02 s carry it about 3 m
        /// along x, into the zone, and the next 30 carry it about 3 m further.
        /// </summary>
        [Fact]
        public void BodyWalkingThroughTheZoneRaisesEnterExitAndState()
        {
            int unityEnters = 0, unityExits = 0;
            this.proxy.unityEvents.enabled = true;
            this.proxy.unityEvents.onTriggerEnter = new UnityEvent();
            this.proxy.unityEvents.onTriggerEnter.AddListener(() => unityEnters++);
            this.proxy.unityEvents.onTriggerExitWithParam = new PhyicsTriggerUnityEvent();
            this.proxy.unityEvents.onTriggerExitWithParam.AddListener(other => unityExits++);
            this.query.unityEvents.enabled = true;
            this.query.unityEvents.onTriggerStateChanged = new PhysicsTriggerStateUnityEvent();
            this.query.unityEvents.onTriggerStateChanged.AddListener(isTriggered => this.events.Add("unity " + isTriggered));
            AddBody("Walker", -3f).GetComponent<Rigidbody>().velocity = new Vector3(5f, 0f, 0f);

            RunFrames(30);
            Assert.True(this.query.IsTriggered);
            RunFrames(30);

            // On both entry and exit, the query's UnityEvent and then its C# event fire before the
            // proxy's own enter or exit handler.
            Assert.Equal(new[] { "unity True", "triggered True", "enter Walker", "unity False", "triggered False", "exit Walker" }, this.events);
            // The proxy's UnityEvents fire only because unityEvents.enabled was switched on above.
            Assert.Equal(1, unityEnters);
            Assert.Equal(1, unityExits);
            Assert.False(this.query.IsTriggered);
        }

        /// <summary>
        /// Two bodies inside give a count of 2 but only one state change. Moving A out leaves the
        /// zone still triggered, and only B's exit turns the state off.
        /// </summary>
        [Fact]
        public void OverlappingBodiesChangeTheStateOnce()
        {
            this.proxy.unityEvents.onTriggerEnter = new UnityEvent(); // not raised: unityEvents.enabled is off
            this.proxy.unityEvents.onTriggerEnter.AddListener(() => this.events.Add("unity"));
            // B at x = 0.2 overlaps the zone together with A.
            Collider first = AddBody("A", 0f), second = AddBody("B", 0.2f);
            RunFrames(1);
            Assert.Equal(2, this.query.NumTriggerCount);

            first.transform.position = new Vector3(5f, 0f, 0f);
            RunFrames(1);
            Assert.True(this.query.IsTriggered);
            second.transform.position = new Vector3(5f, 0f, 0f);
            RunFrames(1);

            Assert.Equal(new[] { "triggered True", "enter A", "enter B", "exit A", "triggered False", "exit B" }, this.events);

            // a reset clears the count without raising a change
            second.transform.position = Vector3.zero;
            RunFrames(1);
            this.query.ResetState();
            Assert.Equal(0, this.query.NumTriggerCount);
            // The total of 8 is the six entries checked above plus "triggered True" and "enter B"
            // from B's re-entry. ResetState adds no entry.
            Assert.Equal(8, this.events.Count);
        }

        /// <summary>
        /// The query is rebound to a second zone at x = 10. A body in the first zone then leaves
        /// the query untriggered, moving into the second zone triggers it, and setting the listener
        /// to null clears the count.
        /// </summary>
        [Fact]
        public void RebindingTheQueryFollowsTheNewProxy()
        {
            GameObject otherZone = new GameObject("Other zone");
            otherZone.transform.position = new Vector3(10f, 0f, 0f);
            otherZone.AddComponent<BoxCollider>().isTrigger = true;
            this.query.TriggerEventsListener = otherZone.AddComponent<OnTriggerEnterExitEventsProxy>();

            Collider body = AddBody("Body", 0f);
            RunFrames(1);
            Assert.False(this.query.IsTriggered);
            body.transform.position = otherZone.transform.position;
            RunFrames(1);
            Assert.True(this.query.IsTriggered);

            this.query.TriggerEventsListener = null;
            Assert.Equal(0, this.query.NumTriggerCount);
        }

        /// <summary>
        /// A collider in ignoreCollidersList sends no events. Disabling the proxy is expected to
        /// disable its cached collider, so no contacts are reported at all.
        /// </summary>
        [Fact]
        public void IgnoredOrDisabledColliderSendsNothing()
        {
            Collider ignored = AddBody("Ignored", 0f);
            this.proxy.ignoreCollidersList = new List<Collider> { ignored };
            RunFrames(1);
            Assert.Empty(this.events);

            this.proxy.enabled = false;
            Assert.False(this.proxy.cachedCollider.enabled);
            AddBody("Other", 0f);
            RunFrames(1);
            Assert.Empty(this.events);

            this.proxy.enabled = true;
            RunFrames(1);
            // When the proxy is re-enabled, Other enters, while Ignored, still overlapping, stays
            // ignored.
            Assert.Equal(new[] { "triggered True", "enter Other" }, this.events);
        }
    }
}
