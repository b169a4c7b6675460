/*
 * A lazily computed value whose trait type defines a "not a number" sentinel. Value calls the
 * function while nothing is cached or while the trait reports the cached value as NaN.
 * LazyValueDouble therefore recomputes on every read until the function returns a real number. The
 * generic LazyValue never treats a value as NaN, so it computes once until Reset.
 */
using System;

namespace BRIRETO.Domain.Common.Structures
{
	public class LazyValue<T, TLazyValueTypeTrait> where TLazyValueTypeTrait : ILazyValueTypeTrait<T>, new()
	{
		/// <summary>
		/// One trait instance is shared by every LazyValue of the same closed type.
		/// </summary>
		private static readonly TLazyValueTypeTrait LazyValueTypeTrait = new TLazyValueTypeTrait();
		public readonly T NaN;
		private readonly Func<T> _func;
		private bool _isCreated;
		private T _value;

		public LazyValue(Func<T> func, T NaN)
		{
			_func = func;
			this.NaN = NaN;
			Reset();
		}

		public T Value
		{
			get
			{
				// When a LazyValueDouble function returns double.NaN, every read calls the
				// function again.
				if (!_isCreated || LazyValueTypeTrait.IsNaN(_value))
				{
					_value = _func();
					_isCreated = true;
				}

				return _value;
			}
		}

		public void Reset()
		{
			// The trait puts the sentinel back into _value, and clearing the flag makes the next
			// read recompute.
			LazyValueTypeTrait.SetNaN(ref _value);
			_isCreated = false;
		}
	}

	public class LazyValueDoubleTrait : ILazyValueTypeTrait<double>
	{
		public bool IsNaN(double value) => double.IsNaN(value);

		public void SetNaN(ref double value) => value = double.NaN;
	}

	public class LazyValueDouble : LazyValue<double, LazyValueDoubleTrait>
	{
		public LazyValueDouble(Func<double> func) : base(func, double.NaN)
		{
		}
	}

	public class LazyValueNoNanTrait<T> : ILazyValueTypeTrait<T>
	{
		public bool IsNaN(T value) => false;

		public void SetNaN(ref T value) => value = default(T);
	}

	public class LazyValue<T> : LazyValue<T, LazyValueNoNanTrait<T>>
	{
		public LazyValue(Func<T> func) : base(func, default(T))
		{
		}
	}
}
