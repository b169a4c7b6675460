/*
 * Root abstraction: runs an action for each item and reports emptiness.
 */
using System;
using LanguageExt;

namespace BRIRETO.Collections.Immutable
{
	public abstract class Traversable<T>
	{
		public abstract void ForEach(Action<T> action);

		public abstract bool IsEmpty { get; }
	}
}
