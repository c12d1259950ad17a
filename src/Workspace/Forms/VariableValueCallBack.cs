namespace DWLManager.Workspace.Forms
{
    /// <summary>
    /// Represents a method that supplies a value on demand, e.g. the text of a cell at paint time.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <returns>The current value.</returns>
    public delegate T VariableValueCallBack<T>();
}
