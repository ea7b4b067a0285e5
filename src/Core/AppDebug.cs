/*
 * Static logging helpers wrap UnityEngine.Debug calls. They can prefix the message with the
 * calling method's name and, in the Obj variants, with the context object's type name in brackets.
 * The debug, verbose and warning methods carry Conditional attributes, so calls to them vanish
 * from builds where none of their symbols is defined; the two error methods have none and always
 * run. Method names come from CoreDebugUtils.GetStackMethodName using one shared static skip
 * count, which DebugAction raises while its action runs. CoreDebugSingleton gives each derived
 * logger type one static instance.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Selvevo.Core
{
    /// <summary>
    /// 
    /// AppDebug class - generic logging class via macro definitions.
    /// 
    /// You can define the macros in a Player's custom scripting define symbols section ([AppLogDebug]/[AppLogVerbose]/[AppLogWarning]).
    /// By default, all App debug statements except errors are stripped off at build time.
    /// 
    /// </summary>
    public static class AppDebug
    {
        /// <summary>
        /// A skip of 2 passes GetStackMethodName (frame 0) and the logging method itself (frame 1),
        /// so frame 2 is the code that called the log method.
        /// </summary>
        private const int kDefaultMethodStackFrameSkip = 2;
        /// <summary>
        /// Shared by every log method and changed only by DebugAction; at rest it equals 2, and
        /// each nested DebugAction level adds another 2.
        /// </summary>
        private static int methodStackFrameSkip = kDefaultMethodStackFrameSkip;

        /// <summary>
        /// Inside the action the skip is 4: the frames for GetStackMethodName, the log method, the
        /// action body and DebugAction are passed, so the reported name is the method that called
        /// DebugAction. If logCondition is false or the action is null, nothing is logged, yet the
        /// skip is still raised and then lowered.
        /// </summary>
        [Conditional("AppLogDebug")]
        public static void DebugAction(bool logCondition, Action debugAction)
        {
            // The skip count is raised around debugAction, so logs issued inside the action look 2
            // frames further up the stack. It is restored afterwards even if debugAction throws.
            methodStackFrameSkip += kDefaultMethodStackFrameSkip;

            try
            {
                if (logCondition)
                {
                    debugAction?.Invoke();
                }
            }
            finally
            {
                methodStackFrameSkip -= kDefaultMethodStackFrameSkip;
            }
        }

        /// <summary>
        /// Calls survive only when AppLogDebug is defined; otherwise the compiler drops each call
        /// together with the evaluation of its arguments, so any string building at the call site
        /// costs nothing.
        /// </summary>
        [Conditional("AppLogDebug")]
        public static void LogDebugMsg(string msg, bool embedMethodName = false, bool logCondition = true)
        {
            // Checked before the stack walk, so a false condition skips the frame lookup as well
            // as the log.
            if (!logCondition) return;

            if (embedMethodName)
            {
                string methodDetails = CoreDebugUtils.GetStackMethodName(methodStackFrameSkip);
                // An empty name leaves the message unprefixed; otherwise a caller named Update
                // produces 'Update: msg'.
                if (!string.IsNullOrEmpty(methodDetails))
                {
                    msg = methodDetails + ": " + msg;
                }
            }

            Debug.Log(msg);
        }

        /// <summary>
        /// Same flow as LogDebugMsg, then the message is prefixed with the context's runtime type
        /// name, e.g. a Rigidbody context gives '[Rigidbody] msg'.
        /// </summary>
        [Conditional("AppLogDebug")]
        public static void LogObjDebugMsg(object objContext, string msg, bool embedMethodName = false, bool logCondition = true)
        {
            if (!logCondition) return;

            if (embedMethodName)
            {
                string methodDetails = CoreDebugUtils.GetStackMethodName(methodStackFrameSkip);
                if (!string.IsNullOrEmpty(methodDetails))
                {
                    msg = methodDetails + ": " + msg;
                }
            }

            // The is test is false for null, so a null context takes the else branch and prints
            // '[<NULL>]'. A UnityEngine.Object context is also passed to Debug.Log so the console
            // can select it. Because objContext is typed object, the inner null test is a plain
            // reference check.
            if (objContext is UnityEngine.Object)
                Debug.Log(string.Format("[{0}] {1}", objContext == null ? "<NULL>" : objContext.GetType().Name, msg), objContext as UnityEngine.Object);
            else
                Debug.Log(string.Format("[{0}] {1}", objContext == null ? "<NULL>" : objContext.GetType().Name, msg));
        }

        /// <summary>
        /// Several Conditional attributes act as alternatives: defining either AppLogVerbose or
        /// AppLogDebug keeps calls to this method.
        /// </summary>
        [Conditional("AppLogVerbose")]
        [Conditional("AppLogDebug")]
        public static void LogVerbose(string msg, bool embedMethodName = false, bool logCondition = true)
        {
            if (!logCondition) return;

            if (embedMethodName)
            {
                string methodDetails = CoreDebugUtils.GetStackMethodName(methodStackFrameSkip);
                if (!string.IsNullOrEmpty(methodDetails))
                {
                    msg = methodDetails + ": " + msg;
                }
            }

            Debug.Log(msg);
        }

        /// <summary>
        /// Verbose counterpart of LogObjDebugMsg, kept under AppLogVerbose or AppLogDebug.
        /// </summary>
        [Conditional("AppLogVerbose")]
        [Conditional("AppLogDebug")]
        public static void LogObjVerbose(object objContext, string msg, bool embedMethodName = false, bool logCondition = true)
        {
            if (!logCondition) return;

            if (embedMethodName)
            {
                string methodDetails = CoreDebugUtils.GetStackMethodName(methodStackFrameSkip);
                if (!string.IsNullOrEmpty(methodDetails))
                {
                    msg = methodDetails + ": " + msg;
                }
            }

            if (objContext is UnityEngine.Object)
                Debug.Log(string.Format("[{0}] {1}", objContext == null ? "<NULL>" : objContext.GetType().Name, msg), objContext as UnityEngine.Object);
            else
                Debug.Log(string.Format("[{0}] {1}", objContext == null ? "<NULL>" : objContext.GetType().Name, msg));
        }

        /// <summary>
        /// Kept when any of AppLogWarning, AppLogVerbose or AppLogDebug is defined, so enabling a
        /// more detailed level also enables warnings.
        /// </summary>
        [Conditional("AppLogWarning")]
        [Conditional("AppLogVerbose")]
        [Conditional("AppLogDebug")]
        public static void LogWarning(string msg, bool embedMethodName = false, bool logCondition = true)
        {
            if (!logCondition) return;

            if (embedMethodName)
            {
                string methodDetails = CoreDebugUtils.GetStackMethodName(methodStackFrameSkip);
                if (!string.IsNullOrEmpty(methodDetails))
                {
                    msg = methodDetails + ": " + msg;
                }
            }

            Debug.LogWarning(msg);
        }

        /// <summary>
        /// Same formatting as LogObjDebugMsg, but routed to Debug.LogWarning under the three
        /// warning symbols.
        /// </summary>
        [Conditional("AppLogWarning")]
        [Conditional("AppLogVerbose")]
        [Conditional("AppLogDebug")]
        public static void LogObjWarning(object objContext, string msg, bool embedMethodName = false, bool logCondition = true)
        {
            if (!logCondition) return;

            if (embedMethodName)
            {
                string methodDetails = CoreDebugUtils.GetStackMethodName(methodStackFrameSkip);
                if (!string.IsNullOrEmpty(methodDetails))
                {
                    msg = methodDetails + ": " + msg;
                }
            }

            if (objContext is UnityEngine.Object)
                Debug.LogWarning(string.Format("[{0}] {1}", objContext == null ? "<NULL>" : objContext.GetType().Name, msg), objContext as UnityEngine.Object);
            else
                Debug.LogWarning(string.Format("[{0}] {1}", objContext == null ? "<NULL>" : objContext.GetType().Name, msg));
        }

        /// <summary>
        /// No Conditional attribute, so error calls stay in every build. A null exception yields
        /// text ending in ' =&gt; Exception: ' with nothing after it.
        /// </summary>
        public static void LogError(Exception ex, string msg, bool embedMethodName = false)
        {
            if (embedMethodName)
            {
                string methodDetails = CoreDebugUtils.GetStackMethodName(methodStackFrameSkip);
                if (!string.IsNullOrEmpty(methodDetails))
                {
                    msg = methodDetails + ": " + msg;
                }
            }

            Debug.LogError(string.Format("{0} => Exception: {1}", msg, ex == null ? "" : ex.Message));
        }

        /// <summary>
        /// Builds '[Type] msg =&gt; Exception: text' by concatenation; a null context gives
        /// '[&lt;NULL&gt;]' and a null exception an empty tail.
        /// </summary>
        public static void LogObjError(object objContext, Exception ex, string msg, bool embedMethodName = false)
        {
            if (embedMethodName)
            {
                string methodDetails = CoreDebugUtils.GetStackMethodName(methodStackFrameSkip);
                if (!string.IsNullOrEmpty(methodDetails))
                {
                    msg = methodDetails + ": " + msg;
                }
            }

            string objContextName = objContext == null ? "<NULL>" : objContext.GetType().Name;
            string exceptionMsg = ex == null ? "" : ex.Message;
            if (objContext is UnityEngine.Object)
                Debug.LogError("[" + objContextName + "] " + msg + " => Exception: " + exceptionMsg, objContext as UnityEngine.Object);
            else
                Debug.LogError("[" + objContextName + "] " + msg + " => Exception: " + exceptionMsg);
        }
    }

    /// <summary>
    /// 
    /// CoreDebugSingleton class - generic logger manger / logs formatter like AppDebug,
    /// minus the compiler conditionals via Define Symbols.
    /// 
    /// </summary>
    public class CoreDebugSingleton<T> : CoreDebugUtils where T : CoreDebugSingleton<T>, new()
    {
        /// <summary>
        /// Created by the static initializer once per closed generic type. The constraint requires
        /// T to subclass this type and to have a public parameterless constructor, so each such
        /// subclass gets its own instance.
        /// </summary>
        private static T s_instance = new T();

        /// <summary>
        /// Callers reach the inherited CoreDebugUtils Log methods through this instance, e.g.
        /// SomeLogger.Logger.Log(msg).
        /// </summary>
        public static T Logger => s_instance;
    }
}
