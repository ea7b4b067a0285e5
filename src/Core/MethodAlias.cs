namespace Selvevo.Core
{
    /// <summary>
    /// Handles a raised game event.
    /// </summary>
    public delegate void GameEventHandler();

    /// <summary>
    /// Generic value getter function.
    /// </summary>
    public delegate T GetterFunc<T>();

    /// <summary>
    /// Generic value setter function.
    /// </summary>
    public delegate T SetterFunc<T>(T newValue);
}
