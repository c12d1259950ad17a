namespace DWLManager.Configuration.ComponentModel
{
    /// <summary>
    /// Exposes a method for validation of values.
    /// </summary>
    public interface IValidationFunction
    {
        /// <summary>
        /// Validates the given value object.
        /// </summary>
        /// <param name="value">The value to be validated.</param>
        /// <returns></returns>
        bool Validate(object value);
    }
}
