namespace Selvevo.Core
{
    /// <summary>
    /// A weak/general reference/value holder.
    /// </summary>
    public interface IValueProperty
    {
        /// <summary>
        /// Weakly typed data object.
        /// </summary>
        object Value { get; set; }
    }
}
