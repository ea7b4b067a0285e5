using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene for the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selvevo.Tests
{
    /// <summary>
    /// Base of the tests: each ends the play session, destroying what it built.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        public void Dispose() => Application.Quit();

        protected static void RunFrames(int count, float deltaTime = 0.02f)
        {
            for (int i = 0; i < count; i++)
                Application.RunFrame(deltaTime);
        }

        protected static string CaptureLog(Action action)
        {
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);

            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }

            return log.ToString();
        }

        protected static void AssertNear(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
        {
            Assert.True((expected - actual).magnitude <= tolerance, $"expected {expected}, got {actual}");
        }
    }
}
