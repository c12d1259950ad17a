namespace DWLManager.Core.Runtime
{
    /// <summary>
    /// A name with the value it stands for.
    /// </summary>
    public struct ValuePair<TName, TValue>
    {
        public ValuePair(TName name, TValue value)
            : this()
        {
            this.Name = name;
            this.Value = value;
        }

        public override string ToString()
        {
            // Returns null when Name is not a string.
            return Name as string;
        }

        public TName Name { get; private set; }

        public TValue Value { get; private set; }
    }
}
