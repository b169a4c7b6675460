/*
 * Provides the base for operations: Text is what users see and what ToString returns. Name
 * defaults to the runtime type's name and alone decides equality and hashing, so separate
 * instances of one operation compare equal.
 */
namespace BRIRETO.Filtering.Conditions
{
    public abstract class Operation
    {
        public abstract string Text { get; }
        public virtual string Name => GetType().Name;

        public override string ToString() => this.Text;
        public override bool Equals(object obj)
        {
            return this.Name == (obj as Operation)?.Name;
        }
        public override int GetHashCode()
        {
            return this.Name.GetHashCode();
        }
    }
}
