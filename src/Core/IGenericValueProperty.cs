namespace Selvevo.Core
{
    /// <summary>
    /// Generic value wrapper interface. T is the underlying data type. Provides a weak typed solution but basically will still works as a strong typed data packet.
    /// </summary>
    public interface IGenericValueProperty<T> : IValueProperty
    {
        /// <summary>
        /// Strongly typed casted weak typed object property.
        /// </summary>
        new T Value { get; set; }
    }
}
