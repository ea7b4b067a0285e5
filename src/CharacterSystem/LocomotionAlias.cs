namespace Selvevo.CharacterSystem
{
    /// <summary>
    /// Handles a change of a locomotion property. Arg is the locomotion logic that raised it.
    /// </summary>
    public delegate void LocomotionPropertyChangedHandler(ALocomotionLogic sender);
}
