/*
 * Sorts compound legs by a single key in either direction. Implementation supplies the key through
 * GetKey and hands ordering to an execution type, Asc or Desc, obtained through
 * Singleton<TExecution>.Instance. Each execution checks whether its input is already an
 * IOrderedEnumerable: if it is, the new key is added as a tie-breaker; otherwise a fresh sort
 * starts. This lets chained policies build a multi-key ordering.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRIRETO.Domain.Strategies
{
	internal class ByPropertyBase
	{
		internal interface ISortExecution<in TKey>
		{
			IEnumerable<T> Sort<T>(IEnumerable<T> source, Func<T, TKey> keySelector);
		}

		internal abstract class Implementation<TExecution, TKey> : ISortPolicy
			where TExecution : ISortExecution<TKey>, new()
		{
			protected abstract TKey GetKey<T>(T leg) where T : ICompoundLeg;

			public IEnumerable<T> Sort<T>(IEnumerable<T> source) where T : ICompoundLeg
			{
				var strategy = Singleton<TExecution>.Instance;
				return strategy.Sort(source, GetKey);
			}
		}

		internal class Asc<TKey> : ISortExecution<TKey>
		{
			public IEnumerable<T> Sort<T>(IEnumerable<T> source, Func<T, TKey> keySelector)
			{
				// When the input is already ordered, the earlier sort stays primary. For example,
				// sorting by strike ascending and then by side descending orders legs by strike
				// first and uses side only within equal strikes.
				return (source as IOrderedEnumerable<T>)?.ThenBy(keySelector)
						?? source.OrderBy(keySelector);
			}
		}

		internal class Desc<TKey> : ISortExecution<TKey>
		{
			public IEnumerable<T> Sort<T>(IEnumerable<T> source, Func<T, TKey> keySelector)
			{
				return (source as IOrderedEnumerable<T>)?.ThenByDescending(keySelector)
						?? source.OrderByDescending(keySelector);
			}
		}
	}
}
