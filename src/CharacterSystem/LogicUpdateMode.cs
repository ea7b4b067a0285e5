namespace Selvevo.CharacterSystem
{
    /// <summary>
    /// Used to represent the different ways of updating AUpdateableLogic-derived types. Ex. Internally you can raise a IUpdateable.UpdateLogic() every FixedUpdate or Update, or even WaitForSeconds before raising it.
    /// </summary>
    public enum LogicUpdateMode
    {
        /// <summary>
        /// WaitForEndOfFrame and WaitForSeconds suggest coroutine-driven updates.
        /// </summary>
        None, NormalUpdate, PhysicsUpdate, WaitForEndOfFrame, WaitForSeconds
    }
}
