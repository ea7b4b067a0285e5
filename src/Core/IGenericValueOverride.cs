namespace Selvevo.Core
{
    /// <summary>
    /// Data type overrider. Allows to override a parameter via explicit custom getter/setter functions.
    /// </summary>
    public interface IGenericValueOverride<T>
    {
        /// <summary>
        /// Strong typed generic value getter function.
        /// </summary>
        GetterFunc<T> ValueGetter { get; set; }

        /// <summary>
        /// Strong typed generic value setter function.
        /// </summary>
        SetterFunc<T> ValueSetter { get; set; }
    }
}
