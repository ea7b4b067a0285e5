namespace Selvevo.Core
{
    /// <summary>
    /// The transform vector or property to read from.
    /// </summary>
    public enum TransformVectorType
    {
        /// <summary>
        /// None leaves the vector undetermined by a transform.
        /// </summary>
        None, Up, Forward, Right, Position, LocalPosition, EulerAngles, LocalEulerAngles, LocalScale
    }
}
