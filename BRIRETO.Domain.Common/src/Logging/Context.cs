/*
 * Keeps one LogStack per property name and reads the value on top of a stack.
 */
using BRIRETO.Collections.Dictionaries;

namespace BRIRETO.Domain.Common.Logging
{
    public class Context
    {
        public CreatingDictionary<string, LogStack> Stacks =
            new CreatingDictionary<string, LogStack>(prop => new LogStack());
        
        /// <summary>
        /// Looks up the stack by the type's short name and returns default when nothing is found. A
        /// top value that is not a T makes the cast throw.
        /// </summary>
        public T Current<T>()
        {
            return (T) (Current(typeof(T).Name) ?? default(T));
        }

        public object Current(string propName)
        {
            LogStack stack;
            return Stacks.TryGetValue(propName, out stack) ? stack.Peek() : null;
        }
    }
}
