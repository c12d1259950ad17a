namespace DWLManager.Core.Runtime
{
    /// <summary>
    /// V is the name type and K the value type, which reverses the usual key/value letters.
    /// </summary>
    public struct ValuePair<V, K>
    {
        public ValuePair(V name, K value)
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

        public V Name { get; private set; }

        public K Value { get; private set; }
    }
}
