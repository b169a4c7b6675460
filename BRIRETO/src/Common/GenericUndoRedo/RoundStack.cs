namespace BRIRETO.Common.GenericUndoRedo
{
    using System;
	using System.ComponentModel;

	/// <summary>
	/// This generic class is relatively rare in that it provides a means for exceeding
	/// the array size declared in code.  (The array size for a statically declared is
	/// actually capacity-1 because one slot is always empty.)  If the user attempts to
	/// Push a new item when the stack is full, the oldest element will be bumped to 
	/// make room.  This works nicely for keeping track of things with an unknown max
	/// size such as an undo command stack.
	/// </summary>
	[Serializable]
    [LicenseProvider(typeof(CustomLicenseProvider))]
	public class RoundStack<T>
	{
		// fixed-sized generic array for storing objects
		private T[] items;

		// operation pointers
		private int top, bottom;

		/// <summary>
		/// Whether or not the stack is currently full.
		/// </summary>
		public bool IsFull
		{
			get { return top == bottom; }
		}

		/// <summary>
		/// Number of elements currently stored in the stack.
		/// </summary>
		public int Count
		{
			get
			{
				int count;
				count = top - bottom - 1;
				if (count < 0) count += items.Length;
				return count;
			}
		}

		/// <summary>
		/// Maximum size of the stack.
		/// </summary>
		public int Capacity
		{
			get { return items.Length - 1; }
		}

		/// <summary>
		/// RoundStack constructor
		/// </summary>
		/// <param name="capacity">This is one less than the actual number of items stored.</param>
		public RoundStack(int capacity)
		{
			LicenseManager.Validate(typeof(RoundStack<T>));

			// Top is initialized to 1 because it will always remain one move ahead of the values in use.
			top = 1;

			if (capacity < 1) throw
				new ArgumentOutOfRangeException("Capacity must be 1 or greater.");

			// create an internal array with an extra element for the base value
			items = new T[capacity + 1];
		}

		/// <summary>
		/// Removes the element at the top of the stack.
		/// </summary>
		public T Pop()
		{
			if (Count > 0)
			{
				T item = items[top];
				items[top--] = default(T);
				if (top < 0) top += items.Length;
				return item;
			}
			else throw new InvalidOperationException("No items in the stack to pop.");
		}

		/// <summary>
		/// Adds an item to the internal array.  Leaves bottom items if max size is exceeded.
		/// </summary>
		/// <param name="item"></param>
		public void Push(T item)
		{
			// check for the physical limit and if there, shift the bottom one index up
			if (IsFull)
			{
				bottom++;
				if (bottom >= items.Length) bottom -= items.Length;
			}

            // move pointer up one

            if (++top >= items.Length) top -= items.Length;

			// store value in the array
			items[top] = item;
		}

		/// <summary>
		/// Read without removing.
		/// </summary>
		public T Peek()
		{
			return items[top];
		}

		/// <summary>
		/// Remove all items in the stack.
		/// </summary>
		public void Clear()
		{
			// stack must be non-empty to work
			if (Count > 0)
			{
				for (int i = 0; i < items.Length; i++) items[i] = default(T);
				top = 1;
				bottom = 0;
			}
		}
	}
}
