namespace Selvevo.Core
{
    /// <summary>
    /// Used to represent prioritized input system handler. Ex. events will be propagated in asscending priority like: raycast hits, click and touch down, on touch happenned etc.
    /// </summary>
    public interface IPrioritizedInputHandler
    {
        /// <summary>
        /// If disabled, no input events will be allowed to go throug.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// Readonly data used to know if an IInputHandler has been registered to PointerInputEventsSystem
        /// </summary>
        bool HasRegisteredForInputEvents { get; }

        /// <summary>
        /// Input system event processing priority. higher priority will be processed first
        /// </summary>
        int InputPriority { get; set; }

        /// <summary>
        /// Readonly calling source.
        /// </summary>
        PointerEventsSource PointerInputSource { get; }

        /// <summary>
        /// Readonly calling source (if cast was successful).
        /// </summary>
        ScenePointerEventsSource ScenePointerInputSource { get; }
    }
}
