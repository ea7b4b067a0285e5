/*
 * Tests the event plumbing end to end: a scriptable game event raised with data and heard by
 * listener components, a trigger component that raises it, animation signals routed to events
 * through a proxy, an animator state behaviour that picks a random int, and pointer input
 * forwarded from UI providers and from scene raycasts. Each test builds its objects in the shared
 * scene, drives them with direct calls, SendMessage or RunFrames, then checks what recording
 * listeners collected. Objects are often kept inactive while their fields are filled, so setup
 * finishes before the components enable.
 */
using System.Collections.Generic;
using System.Reflection;
using Selvevo.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Xunit;

namespace Selvevo.Tests
{
    public class EventTests : SceneTest
    {
        /// <summary>
        /// Three raises reach the listener, but triggerOnce lets only the first one through, so
        /// each of the two UnityEvents records true once and the false raise and the trigger's
        /// raise add nothing.
        /// </summary>
        [Fact]
        public void GameEventReachesListenersWithItsData()
        {
            BoolGameEvent gameEvent = ScriptableObject.CreateInstance<BoolGameEvent>();
            GameObject doomed = new GameObject("Doomed");
            GameObject gameObject = new GameObject();
            gameObject.SetActive(false); // fields are set before OnEnable, as Unity loads them
            GameEventListener listener = gameObject.AddComponent<GameEventListener>();
            listener.gameEvent = gameEvent;
            listener.triggerParams = new GameEventListener.TriggerParams { triggerOnce = true, destroyOnTrigger = doomed };
            List<bool> received = new List<bool>();
            listener.onGameEventSettings.triggerEvent = new UnityEvent();
            // The closure reads EventData when the listener fires, so it records the data of the
            // raise that caused the call.
            listener.onGameEventSettings.triggerEvent.AddListener(() => received.Add(gameEvent.EventData));
            listener.onGameEventSettings.triggerEventWithGameEventParam = new GameUnityEvent();
            listener.onGameEventSettings.triggerEventWithGameEventParam.AddListener(e => received.Add(((BoolGameEvent)e).EventData));
            gameObject.SetActive(true);
            // The trigger sits on the listener's own object and needs only gameEvent set before
            // RaiseGameEvent is called.
            GameEventTrigger trigger = gameObject.AddComponent<GameEventTrigger>();
            trigger.gameEvent = gameEvent;

            gameEvent.Raise(true);
            gameEvent.Raise(false);
            trigger.RaiseGameEvent();
            // Object.Destroy takes effect at the end of a frame, so one frame must run before
            // doomed can read as destroyed.
            RunFrames(1);

            Assert.Equal(new[] { true, true }, received);
            Assert.True(listener.IsTriggered);
            // Unity's overloaded == compares a destroyed object as equal to null, so this checks
            // the destruction rather than a cleared reference.
            Assert.True(doomed == null);
        }

        /// <summary>
        /// While the trigger is disabled its raise is dropped, and the listener count stays 0.
        /// After it is re-enabled, its raise and the direct Raise are the two counted, and
        /// EventData keeps the Vector3.up passed to the direct Raise.
        /// </summary>
        [Fact]
        public void DisabledTriggerRaisesNothingAndResetClearsTheData()
        {
            Vector3GameEvent gameEvent = ScriptableObject.CreateInstance<Vector3GameEvent>();
            int raised = 0;
            gameEvent.onTrigger += () => raised++;
            GameEventTrigger trigger = new GameObject().AddComponent<GameEventTrigger>();
            trigger.gameEvent = gameEvent;

            trigger.enabled = false;
            trigger.RaiseGameEvent();
            Assert.Equal(0, raised);
            trigger.enabled = true;
            trigger.RaiseGameEvent();
            gameEvent.Raise(Vector3.up);
            Assert.Equal(2, raised);
            Assert.Equal(Vector3.up, gameEvent.EventData);

            gameEvent.Use();
            // Reset is expected to clear both the used flag set by Use and the data, returning the
            // data to the default Vector3.zero.
            gameEvent.Reset();
            Assert.False(gameEvent.IsUsed);
            Assert.Equal(Vector3.zero, gameEvent.EventData);
        }

        [Fact]
        public void AnimationEventSignalRaisesTheEventItNames()
        {
            SignalObject step = ScriptableObject.CreateInstance<SignalObject>(), jump = ScriptableObject.CreateInstance<SignalObject>();
            AnimationGameEvent sharedEvent = ScriptableObject.CreateInstance<AnimationGameEvent>();
            GameObject gameObject = new GameObject();
            // Kept inactive so the proxy's list is filled before the proxy enables.
            gameObject.SetActive(false);
            gameObject.AddComponent<Animator>();
            AnimationEventsProxy proxy = gameObject.AddComponent<AnimationEventsProxy>();
            // the serialized list, filled as Unity deserializes it
            List<AnimationGameEventInfo> infos = (List<AnimationGameEventInfo>)typeof(AnimationEventsProxy).GetField("animEventsInfoList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(proxy);
            // This entry names no event, so the proxy is expected to supply one of its own, which
            // stepEvent reads below.
            infos.Add(new AnimationGameEventInfo { eventSignalObject = step });
            // This entry keeps the shared event because useRuntimeGameEventInstance is false.
            infos.Add(new AnimationGameEventInfo { eventSignalObject = jump, animGameEvent = sharedEvent, useRuntimeGameEventInstance = false });
            gameObject.SetActive(true);
            List<AnimationGameEventInfo> raised = new List<AnimationGameEventInfo>();
            // Read after activation, once the proxy has set up its entries.
            AnimationGameEvent stepEvent = proxy.GetAnimEventInfo(step).animGameEvent;
            stepEvent.onTrigger += () => raised.Add(stepEvent.EventData);
            sharedEvent.onTrigger += () => raised.Add(sharedEvent.EventData);

            // SendMessage calls the proxy's AnimationEventSignal method by name with the signal,
            // the way an animation event would.
            gameObject.SendMessage("AnimationEventSignal", step);
            gameObject.SendMessage("AnimationEventSignal", jump);

            // Each event's EventData is the info entry itself, and the proxy fills in sender, so
            // the list holds both entries in signal order.
            Assert.Equal(new[] { infos[0], infos[1] }, raised);
            Assert.Same(proxy, raised[1].sender);
            Assert.NotSame(sharedEvent, stepEvent);
            // A signal that is not in the list is not found.
            Assert.False(proxy.TryGetAnimationGameEventInfo(ScriptableObject.CreateInstance<SignalObject>(), out _));
        }

        /// <summary>
        /// minIndex 2 and maxIndex 5 yield exactly {2, 3, 4}, so the upper bound is exclusive. With
        /// 200 draws, the chance of missing any one value is about (2/3)^200, which is negligible.
        /// </summary>
        [Fact]
        public void RandomIntParameterIsSetWithinItsRange()
        {
            SetRandomIntAnimParamBehaviour asset = ScriptableObject.CreateInstance<SetRandomIntAnimParamBehaviour>();
            asset.selectedStateIntParamName = "Variant";
            asset.minIndex = 2;
            asset.maxIndex = 5;
            // Instantiate clones the asset together with the three public fields set above.
            SetRandomIntAnimParamBehaviour behaviour = ScriptableObject.Instantiate(asset);
            Animator animator = new GameObject().AddComponent<Animator>();
            HashSet<int> chosen = new HashSet<int>();

            for (int i = 0; i < 200; i++)
            {
                // Passes a default AnimatorStateInfo and layer 0. The test expects only the
                // animator argument to matter.
                behaviour.OnStateEnter(animator, default, 0);
                chosen.Add(animator.GetInteger(Animator.StringToHash("Variant")));
            }

            Assert.Equal(new HashSet<int> { 2, 3, 4 }, chosen);
        }

        /// <summary>
        /// Each provider forwards only its own kind of pointer event to the shared source, in call
        /// order. A provider with no source set adds nothing to the list and is expected not to
        /// throw.
        /// </summary>
        [Fact]
        public void PointerProvidersForwardToTheirSource()
        {
            PointerEventsSource source = ScriptableObject.CreateInstance<PointerEventsSource>();
            List<string> received = new List<string>();
            source.OnPointerDownEvent += (sender, data) => received.Add("down");
            source.OnPointerDragEvent += (sender, data) => received.Add("drag");
            source.OnPointerUpEvent += (sender, data) => received.Add("up");
            GameObject gameObject = new GameObject();
            PointerDownEventsProvider down = gameObject.AddComponent<PointerDownEventsProvider>();
            PointerDragEventsProvider drag = gameObject.AddComponent<PointerDragEventsProvider>();
            PointerUpEventsProvider up = gameObject.AddComponent<PointerUpEventsProvider>();
            // The chained assignment gives all three providers the same source.
            up.pointerEventsSource = drag.pointerEventsSource = down.pointerEventsSource = source;
            PointerEventData data = new PointerEventData();

            down.OnPointerDown(data);
            drag.OnDrag(data);
            up.OnPointerUp(data);
            gameObject.AddComponent<PointerDownEventsProvider>().OnPointerDown(data); // no source

            Assert.Equal(new[] { "down", "drag", "up" }, received);
        }

        /// <summary>
        /// The camera sits at z = -10 looking along +z, and the default unit box at the origin has
        /// its front face at z = -0.5, so a hit is 10 - 0.5 = 9.5 away. The test expects screen
        /// point (960, 540) to hit the box and (0, 0) to miss. Adding the same handler twice yields
        /// one listener and one hit. After RemoveListener, the third raise records nothing.
        /// </summary>
        [Fact]
        public void ScenePointerEventsRaiseOnHitsOnly()
        {
            GameObject box = new GameObject("Box");
            box.AddComponent<BoxCollider>();
            PointerEventsSource pointerSource = ScriptableObject.CreateInstance<PointerEventsSource>();
            ScenePointerEventsSource sceneSource = ScriptableObject.CreateInstance<ScenePointerEventsSource>();
            GameObject eye = new GameObject("Camera");
            eye.transform.position = new Vector3(0f, 0f, -10f);
            // Inactive while the provider's fields are filled, so they are set before it enables.
            eye.SetActive(false);
            eye.AddComponent<Camera>();
            ScenePointerEventsProvider provider = eye.AddComponent<ScenePointerEventsProvider>();
            provider.pointerEventsSource = pointerSource;
            provider.outScenePointerEventsSource = sceneSource;
            // ~0 sets every bit, so raycasts consider all layers.
            provider.sceneInputMask = ~0;
            eye.SetActive(true);
            List<RaycastHit> hits = new List<RaycastHit>();
            ScenePointerEventHandler handler = (sender, data) => hits.Add(data.lastRayHitInfo);
            sceneSource.OnScenePointerDownEvent.AddListener(handler);
            // The second add of the same handler is expected to be ignored, as the listener count
            // of 1 in the log shows.
            sceneSource.OnScenePointerDownEvent.AddListener(handler);

            pointerSource.RaisePointerDownEvent(new PointerEventData { position = new Vector2(960f, 540f) });
            pointerSource.RaisePointerDownEvent(new PointerEventData { position = new Vector2(0f, 0f) });
            // PrintDebugInfo writes to the console, and CaptureLog collects that output as a
            // string.
            string log = CaptureLog(sceneSource.PrintDebugInfo);
            sceneSource.OnScenePointerDownEvent.RemoveListener(handler);
            pointerSource.RaisePointerDownEvent(new PointerEventData { position = new Vector2(960f, 540f) });

            Assert.Single(hits);
            Assert.Same(box.GetComponent<BoxCollider>(), hits[0].collider);
            // The last argument compares to 3 decimal places.
            Assert.Equal(9.5f, hits[0].distance, 3);
            Assert.Contains("pointer down listeners: 1, drag listeners: 0, up listeners: 0", log);
            Assert.Equal(0, sceneSource.NumPointerDownListeners);
        }
    }
}
