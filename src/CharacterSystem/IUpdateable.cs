namespace Selvevo.CharacterSystem
{
    /// <summary>
    /// Allows update operations on a type. Controls the way an update is called (AutoUpdateMode), enabled or paused status.
    /// </summary>
    public interface IUpdateable
    {
        /// <summary>
        /// Forces the update loop to run the logic regardless of the way the update is being done.
        /// </summary>
        bool IsEnabled { get; set; }

        /// <summary>
        /// If this is true, the logic will not be updated at all.
        /// </summary>
        bool IsUpdatePaused { get; set; }
        /// <summary>
        /// Set while the update loop is active for this logic.
        /// </summary>
        bool IsLogicUpdateRunning { get; set; }

        /// <summary>
        /// Automatically calls the update loop method in the specified mode. Use the LogicUpdateMode enum for more info about the update modes.
        /// </summary>
        LogicUpdateMode AutoUpdateMode { get; set; }

        /// <summary>
        /// If this is true, the logic will attempt update the logic no matter if the AutoUpdateMode is active.
        /// </summary>
        bool IsManuallyUpdated { get; set; }

        /// <summary>
        /// Runs the logic once; IsEnabled, IsUpdatePaused and AutoUpdateMode control when it is
        /// called.
        /// </summary>
        void UpdateLogic();
    }
}
