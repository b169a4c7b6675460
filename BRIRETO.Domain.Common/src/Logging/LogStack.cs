/*
 * A stack of context values where Push returns a disposable frame. Disposing a frame pops
 * everything pushed at or above its depth, so nested using blocks restore the earlier context even
 * if inner frames were never disposed.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.Common.Logging
{
    public class LogStack
    {
        private readonly Stack<StackFrame> _items = new Stack<StackFrame>();

        /// <summary>
        /// Records the stack depth before pushing itself, so Dispose knows which level to return
        /// to.
        /// </summary>
        private struct StackFrame : System.IDisposable
        {
            public readonly object Item;
            private readonly Stack<StackFrame> _stack;
            private readonly int _depth;
            internal StackFrame(Stack<StackFrame> stack, object item)
            {
                Item = item;
                _stack = stack;
                _depth = stack.Count;
                stack.Push(this);
            }
            public void Dispose()
            {
                // Pops down to the recorded depth. Disposing twice, or after an explicit Pop,
                // removes nothing extra, and disposing an outer frame also discards the frames
                // inside it.
                while (_stack.Count > _depth)
                {
                    _stack.Pop();
                }                
            }
        }

        public System.IDisposable Push(object val)
        {
            return new StackFrame(_items, val);
        }

        /// <summary>
        /// Returns null on an empty stack instead of throwing.
        /// </summary>
        public object Pop()
        {
            return _items.Any() ? _items.Pop().Item : null;
        }

        public object Peek()
        {            
            return _items.Count > 0 ? _items.Peek().Item : null;
        }

        /// <summary>
        /// Shows '&lt;NULL&gt;' when the stack is empty, or when its top value or that value's
        /// ToString is null.
        /// </summary>
        public override string ToString()
        {
            return Peek()?.ToString() ?? "<NULL>";
        }
    }
}
