namespace DWLManager.Core.Runtime
{
    /// <summary>
    /// Represents an item that can be represented with a string value.
    /// </summary>
    public interface IStringComparable
    {
        /// <summary>
        /// Gets an string value representing the item.
        /// </summary>
        string StringValue { get; }
    }
}
