/*
 * Covers value references and overrides, transform-backed vector references, scriptable primitive
 * value objects, the debug logging helpers that prefix the caller's name, the Vector3 extension
 * methods, and an empty UI graphic. Logging output is captured from the console with CaptureLog
 * and compared line by line.
 */
using System;
using System.Runtime.CompilerServices;
using Selvevo.Core;
using Selvevo.Extensions;
using Selvevo.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Selvevo.Tests
{
    public class ValueTests : SceneTest
    {
        /// <summary>
        /// An empty subclass whose only purpose is to provide a Logger through CoreDebugSingleton.
        /// </summary>
        private class TestLogger : CoreDebugSingleton<TestLogger>
        {
        }

        /// <summary>
        /// Reads go through the getter when there is one. A write stores whatever the setter
        /// returns: with the getter cleared, writing 50 stores Math.Min(50, 10) = 10, and writing
        /// true through the negating setter stores false. When a getter is present, it wins over a
        /// stored value.
        /// </summary>
        [Fact]
        public void OverridesReadThroughTheGetterAndStoreWhatTheSetterReturns()
        {
            float source = 2f;
            FloatReferenceValueOverride clamped = new FloatReferenceValueOverride(() => source, value => Math.Min(value, 10f));
            Assert.Equal(2f, clamped.Value);
            clamped.ValueGetter = null;
            clamped.Value = 50f;
            Assert.Equal(10f, clamped.Value);

            BoolReferenceValueOverride negated = new BoolReferenceValueOverride(null, value => !value) { Value = true };
            Assert.False(negated.Value);
            Vector3ReferenceValueOverride vector = new Vector3ReferenceValueOverride(() => Vector3.up);
            vector.Value = Vector3.right;
            Assert.Equal(Vector3.up, vector.Value);
        }

        /// <summary>
        /// Writing (0, 0, -2) to the forward reference turns the transform to face -z, so its y
        /// angle becomes 180. Reading it back gives the unit vector (0, 0, -1), not the length 2
        /// that was written.
        /// </summary>
        [Fact]
        public void TransformReferencesReadAndWriteTheTransform()
        {
            Transform transform = new GameObject().transform;
            TransformVector3Reference position = new TransformVector3Reference(transform, TransformVectorType.Position);
            TransformVector3Reference forward = new TransformVector3Reference(transform, TransformVectorType.Forward);

            position.Value = new Vector3(1f, 2f, 3f);
            forward.Value = new Vector3(0f, 0f, -2f);

            Assert.Equal(new Vector3(1f, 2f, 3f), transform.position);
            AssertNear(Vector3.forward * -1f, forward.Value);
            AssertNear(new Vector3(0f, 180f, 0f), transform.eulerAngles);

            // Until useTransformVector is set, the params read the plain reference. Once it is
            // set, writes go through the transform position reference.
            TransformVector3Params parameters = new TransformVector3Params(new Vector3Reference(Vector3.one), position);
            Assert.Equal(Vector3.one, parameters.Value);
            parameters.useTransformVector = true;
            parameters.Value = Vector3.zero;
            Assert.Equal(Vector3.zero, transform.position);
            // Assigning a plain Vector3Reference to Reference is expected to throw.
            Assert.Throws<InvalidCastException>(() => parameters.Reference = new Vector3Reference());
        }

        [Fact]
        public void PrimitiveObjectsStartFromTheirInitialValue()
        {
            FloatObject speed = ScriptableObject.CreateInstance<FloatObject>();
            speed.initialValue = 4f;
            // Called directly, as Unity would after loading, to copy initialValue into Value.
            speed.OnAfterDeserialize();
            Assert.Equal(4f, speed.Value);

            IValueProperty untyped = ScriptableObject.CreateInstance<Vector3Object>();
            untyped.Value = Vector3.up;
            Assert.Equal(Vector3.up, untyped.Value);
            // Through the untyped interface, a float written to a Vector3 object throws.
            Assert.Throws<InvalidCastException>(() => untyped.Value = 1f);
        }

        [Fact]
        public void AppDebugNamesTheCallingMethod()
        {
            string log = CaptureLog(LogThroughAppDebug);

            // The trailing "" makes the log end with a newline. The verbose call with false
            // produces nothing, and the last call, with a null object and a null exception,
            // carries no method name.
            Assert.Equal(string.Join(Environment.NewLine, "LogThroughAppDebug: debug", "LogThroughAppDebug: in action", "Warning: [GameObject] LogThroughAppDebug: warning",
                "Error: LogThroughAppDebug: failed => Exception: boom", "Error: [<NULL>] no context => Exception: ", ""), log);
        }

        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so the helpers find
        /// LogThroughAppDebug as the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LogThroughAppDebug()
        {
            AppDebug.LogDebugMsg("debug", true);
            AppDebug.LogVerbose("not logged", true, false);
            AppDebug.DebugAction(true, () => AppDebug.LogVerbose("in action", true));
            AppDebug.LogObjWarning(new GameObject(), "warning", true);
            AppDebug.LogError(new Exception("boom"), "failed", true);
            AppDebug.LogObjError(null, null, "no context");
        }

        [Fact]
        public void CoreDebugUtilsNamesTheCaller()
        {
            string log = CaptureLog(LogThroughCoreDebugUtils);

            Assert.Equal(string.Join(Environment.NewLine, "LogThroughCoreDebugUtils: hi", "Warning: [GameObject] LogThroughCoreDebugUtils: context", "LogThroughCoreDebugUtils: x", ""), log);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void LogThroughCoreDebugUtils()
        {
            TestLogger.Logger.Log("hi", null, true);
            // Passing Debug.LogWarning as the log function gives the "Warning:" line with the
            // object's name in brackets.
            TestLogger.Logger.Log(new GameObject(), "context", Debug.LogWarning, true);
            Debug.Log(CoreDebugUtils.EmbedCallerMethodName("x"));
        }

        /// <summary>
        /// Worked on v = (3, 4, 5). Mask (0, 1, 1) keeps y and z. ScaledTo multiplies component by
        /// component, giving (6, 4, 0). A mask is valid only when every component is 0 or 1. (3, 0,
        /// 4) splits into length 5 and direction (0.6, 0, 0.8). SetVectorByAxesMask changes v
        /// itself, copying x and z from (7, 8, 9).
        /// </summary>
        [Fact]
        public void Vector3ExtensionsTrimMaskAndSplit()
        {
            Vector3 v = new Vector3(3f, 4f, 5f);

            Assert.Equal(new Vector3(3f, 0f, 0f), v.TrimmedToX());
            Assert.Equal(new Vector3(0f, 4f, 0f), v.TrimmedToY());
            Assert.Equal(new Vector3(0f, 0f, 5f), v.TrimmedToZ());
            Assert.Equal(new Vector3(3f, 0f, 5f), v.TrimmedToXZ());
            Assert.Equal(new Vector3(0f, 4f, 5f), v.TrimmedToAxesMask(new Vector3(0f, 1f, 1f)));
            Assert.Equal(new Vector3(6f, 4f, 0f), v.ScaledTo(new Vector3(2f, 1f, 0f)));
            Assert.True(new Vector3(1f, 0f, 1f).IsValidVectorMask());
            Assert.False(new Vector3(1f, 0.5f, 1f).IsValidVectorMask());

            new Vector3(3f, 0f, 4f).ToDirectionAndLength(out Vector3 direction, out float length);
            Assert.Equal(5f, length);
            Assert.Equal(new Vector3(0.6f, 0f, 0.8f), direction);

            v.SetVectorByAxesMask(new Vector3(7f, 8f, 9f), new Vector3(1f, 0f, 1f));
            Assert.Equal(new Vector3(7f, 4f, 9f), v);
        }

        /// <summary>
        /// After a frame, the plain Graphic is expected to build a 4-vertex quad, while
        /// UIEmptyGraphic builds no vertices.
        /// </summary>
        [Fact]
        public void EmptyGraphicDrawsNoMesh()
        {
            GameObject canvas = new GameObject();
            Graphic quad = canvas.AddComponent<Graphic>();
            UIEmptyGraphic empty = canvas.AddComponent<UIEmptyGraphic>();

            RunFrames(1);

            Assert.Equal(4, quad.vertexCount);
            Assert.Equal(0, empty.vertexCount);
        }
    }
}
