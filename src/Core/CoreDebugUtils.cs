using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Selvevo.Core
{
    /// <summary>
    /// Logging helper whose calls can route to any Unity log method and optionally prefix the
    /// calling method's name.
    /// </summary>
    public class CoreDebugUtils
    {
        /// <summary>
        /// When embedCallerName is set, numStackFramesSkipToCaller counts frames above this method,
        /// so the default of 1 names whoever called Log.
        /// </summary>
        public void Log(object msg, Action<object> debugMethod = null, bool embedCallerName = false, int numStackFramesSkipToCaller = 1)
        {
            if (embedCallerName)
            {
                msg = EmbedCallerMethodName(msg, numStackFramesSkipToCaller);
            }

            // A null debugMethod falls back to Debug.Log, so callers only pass one to pick warning
            // or error output.
            if (debugMethod == null)
            {
                // defaulting to this method for now
                debugMethod = Debug.Log;
            }

            debugMethod(msg);
        }

        /// <summary>
        /// objContext tags the message with its type name, and when it is a Unity object it is also
        /// passed as the log context.
        /// </summary>
        public void Log(object objContext, object msg, Action<object, UnityEngine.Object> debugMethod = null, bool embedCallerName = false, int numStackFramesSkipToCaller = 1) 
        {
            if (embedCallerName)
            {
                msg = EmbedCallerMethodName(msg, numStackFramesSkipToCaller);
            }

            if (debugMethod == null)
            {
                // defaulting to this method for now
                debugMethod = Debug.Log;
            }

            // A destroyed Unity object still passes this type test while comparing equal to null,
            // so it logs as <NULL> but is still handed over as context.
            if (objContext is UnityEngine.Object)
            {
                debugMethod(string.Format("[{0}] {1}", objContext == null ? "<NULL>" : objContext.GetType().Name, msg), objContext as UnityEngine.Object);
            }
            else
            {
                debugMethod(string.Format("[{0}] {1}", objContext == null ? "<NULL>" : objContext.GetType().Name, msg), null);
            }
        }

        /// <summary>
        /// The +2 covers GetStackMethodName and this method, so a skip of 0 names the method that
        /// called EmbedCallerMethodName.
        /// </summary>
        public static object EmbedCallerMethodName(object msg, int numStackFramesSkipToCaller = 0)
        {
            // we skip the GetStackMethodName frame and this one; how many more need to be skipped depends on each API design
            // e.g. Log --> skip 1 frame to get its caller
            string callerMethodName = GetStackMethodName(numStackFramesSkipToCaller + 2);

            // An empty or missing name leaves the message unchanged rather than prefixing ": ".
            if (!string.IsNullOrEmpty(callerMethodName))
            {
                msg = string.Format("{0}: {1}", callerMethodName, msg);
            }

            return msg;
        }

        public static string GetStackMethodName(int skipFrames)
        {
            StackFrame stackFrame = new StackFrame(skipFrames, false);
            return stackFrame.GetMethod().Name;
        }
    }
}
