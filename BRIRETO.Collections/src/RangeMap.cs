/*
 * Maps integer keys to values by storing runs of consecutive keys that share a value as ranges,
 * kept in a list sorted by start. Add uses IndexOf to find the range holding a key. It then keeps
 * that range, overwrites it, trims or splits it, or extends a neighbour with an equal value. If
 * none of those apply, it inserts a single-key range.
 */
using System.Collections.Generic;
using System.Linq;
using LanguageExt;
using static LanguageExt.Prelude;

// ReSharper disable InconsistentNaming

namespace BRIRETO.Collections; 

public class RangeMap<T>
{
	private readonly List<Range> _ranges = new (); 

	/// <summary>
	/// Ordering compares only StartRange, so BinarySearch can locate ranges using a probe that
	/// holds just a start.
	/// </summary>
	internal class Range : System.IComparable<Range>
	{
		public int StartRange;
        public int EndRange;
        public T    Value;

        public override string ToString() {
            return $"{StartRange}-{EndRange}, {Value}";
        }

        public int CompareTo(Range other)
        {
	        return StartRange.CompareTo(other.StartRange);
        }
    }

	public void Add(int key, T value)
	{
		var index = 0;
		
		if (_ranges.Count > 0)
		{
			index = IndexOf(key);
			if (index >= 0)
			{
				var range = _ranges[index];
				if (Equals(range.Value, value))
					return;
				
				if (range.StartRange == range.EndRange)
				{
					range.Value = value;
					return;
				}

				if (key == range.StartRange)
					range.StartRange++;
				else if (key == range.EndRange)
				{
					range.EndRange--;
					// Moving index past the trimmed range makes the new single-key range land
					// after it.
					index++;
				}
				else
				{
					var endRange = range.EndRange;
					range.EndRange = key - 1;
					var newRange = new Range()
					{
						StartRange = key + 1,
						EndRange   = endRange,
						Value      = range.Value
					};
					index++;
					// The split leaves range as start..key-1 and newRange as key+1..end; the
					// single-key range for key is then inserted at this same index, which pushes
					// newRange one place to the right.
					_ranges.Insert(index, newRange);
				}
			} else
			{
				index = ~index;
				Range r;
				if (index > 0)
				{
					r = _ranges[index - 1];
					if (Equals(r.Value, value) && r.EndRange == key - 1)
					{
						// This extends the preceding range up to key when the values match and it
						// ends right before key.
						r.EndRange = key;
						return;
					}
				}

				if (index < _ranges.Count)
				{
					r = _ranges[index];
					if (Equals(r.Value, value) && r.StartRange == key + 1)
					{
						r.StartRange = key;
						return;
					}
				}
			}
		}
			
		var newRange2 = new Range()
		{
			StartRange = key,
			EndRange  = key,
			Value      = value
		};
		_ranges.Insert(index, newRange2);
	}

	/// <summary>
	/// Returns the index of the range containing key, or the complement of its insertion point.
	/// Example: with ranges 1-3 and 7-9 and key 5, the search misses with insertion point 1; range
	/// 1-3 ends before 5, so it returns ~1 and Add inserts at 1.
	/// </summary>
	private int IndexOf(int key)
	{
		var range = new Range {StartRange = key};
		var index = _ranges.BinarySearch(range);
		if (index >= 0)
			return index;
		
		index = ~index;			
		if(index > 0)
		{
			var r = _ranges[index - 1];
			if(key <= r.EndRange)
				return index - 1;
		}
		return ~index;
	}
	
	public List<T> GetValues()
	{
		return _ranges.Select(range => range.Value).ToList();
	}
	
	public bool Contains(int key) { return IndexOf(key) >= 0; }
	

	public T this[int key]
	{
		get
		{
			var index = IndexOf(key);
			if (index < 0) throw new System.IndexOutOfRangeException();
			return _ranges[index].Value;
		}
		set
		{
			Add(key, value);
		}
	}
	
	public Option<T> Lookup(int key)
	{
		var index = IndexOf(key);
		if (index < 0) return None;
		return _ranges[index].Value;
	}
	
	public override string ToString()
	{
		return string.Join("\n", _ranges.ConvertAll(x => x.ToString()).ToArray());
	}
}
