using System;
using System.Collections.Generic;

namespace Selvevo.Core
{
    /// <summary>
    /// Keeps listeners in a list for ordered invocation alongside a set; Clear empties both so they
    /// stay in step.
    /// </summary>
    public abstract class ABaseCustomEvent<TDelegate> where TDelegate : Delegate
    {
        protected List<TDelegate> delegatesList = new List<TDelegate>();
        protected HashSet<TDelegate> delegatesMap = new HashSet<TDelegate>();

        /// <summary>
        /// Counts list entries, so it is what callers check to skip work when nothing listens.
        /// </summary>
        public int NumDelegates => delegatesList.Count;

        /// <summary>
        /// Adds a listener once; adding it again does nothing.
        /// </summary>
        public void AddListener(TDelegate listener)
        {
            if (delegatesMap.Add(listener))
                delegatesList.Add(listener);
        }

        public void RemoveListener(TDelegate listener)
        {
            if (delegatesMap.Remove(listener))
                delegatesList.Remove(listener);
        }

        public void Clear()
        {
            delegatesList.Clear();
            delegatesMap.Clear();
        }
    }

    // this class contains one abstract void method that must define how to execute a specific event type delegate along with its parameters
    // this is supposed to be used as base for specific event types created for each unique set of delegate and params 
    // event without delegate parameters
    public abstract class ACustomEvent<TDelegate> : ABaseCustomEvent<TDelegate> where TDelegate : Delegate
    {
        /// <summary>
        /// Subclasses decide how a delegate of this type is called, which keeps the invoke loop
        /// free of DynamicInvoke.
        /// </summary>
        public abstract void InvokeDelegate(TDelegate _delegate);

        public void Invoke()
        {
            // The count is read once, so listeners added during Invoke are not called until the
            // next raise.
            for (int i = 0, count = delegatesList.Count; i < count; i++)
            {
                InvokeDelegate(delegatesList[i]);
            }
        }
    }

    // event with one delegate parameter
    public abstract class ACustomEvent<TDelegate, TParam1> : ABaseCustomEvent<TDelegate> where TDelegate : Delegate
    {
        /// <summary>
        /// Parameters pass by ref only to avoid copying large structs per listener; a delegate that
        /// changes them changes what later listeners see.
        /// </summary>
        public abstract void InvokeDelegate(TDelegate _delegate, ref TParam1 param1);

        public void Invoke(TParam1 param1)
        {
            for (int i = 0, count = delegatesList.Count; i < count; i++)
            {
                InvokeDelegate(delegatesList[i], ref param1);
            }
        }
    }

    // event with two delegate parameters
    public abstract class ACustomEvent<TDelegate, TParam1, TParam2> : ABaseCustomEvent<TDelegate> where TDelegate : Delegate
    {
        public abstract void InvokeDelegate(TDelegate _delegate, ref TParam1 param1, ref TParam2 param2);

        public void Invoke(TParam1 param1, TParam2 param2)
        {
            for (int i = 0, count = delegatesList.Count; i < count; i++)
            {
                InvokeDelegate(delegatesList[i], ref param1, ref param2);
            }
        }
    }

    // event with three delegate parameters
    public abstract class ACustomEvent<TDelegate, TParam1, TParam2, TParam3> : ABaseCustomEvent<TDelegate> where TDelegate : Delegate
    {
        public abstract void InvokeDelegate(TDelegate _delegate, ref TParam1 param1, ref TParam2 param2, ref TParam3 param3);

        public void Invoke(TParam1 param1, TParam2 param2, TParam3 param3)
        {
            for (int i = 0, count = delegatesList.Count; i < count; i++)
            {
                InvokeDelegate(delegatesList[i], ref param1, ref param2, ref param3);
            }
        }
    }

    // event with four delegate parameters
    public abstract class ACustomEvent<TDelegate, TParam1, TParam2, TParam3, TParam4> : ABaseCustomEvent<TDelegate> where TDelegate : Delegate
    {
        public abstract void InvokeDelegate(TDelegate _delegate, ref TParam1 param1, ref TParam2 param2, ref TParam3 param3, ref TParam4 param4);

        public void Invoke(TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4)
        {
            for (int i = 0, count = delegatesList.Count; i < count; i++)
            {
                InvokeDelegate(delegatesList[i], ref param1, ref param2, ref param3, ref param4);
            }
        }
    }
}
