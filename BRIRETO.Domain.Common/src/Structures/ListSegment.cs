/*
 * Presents a read-only window of count items from a List<T>, starting at offset. The indexer,
 * CopyTo and enumeration add the offset to each index and read the underlying list directly.
 * Members that would change the list throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace BRIRETO.Domain.Common.Structures
{
	public class ListSegment<T> : IList<T>
	{
		private readonly List<T> m_List;
		private readonly int m_Offset;
		private readonly int m_Count;

		/// <summary>
		/// Count is taken from the list at construction, so later growth of the list does not widen
		/// the segment.
		/// </summary>
		public ListSegment(List<T> list) : this(list, 0, list.Count)
		{
		}

		/// <summary>
		/// Offset and count are stored unchecked; out-of-range values surface as List exceptions
		/// when items are read.
		/// </summary>
		public ListSegment(List<T> list, int offset, int count)
		{
			m_List = list;
			m_Offset = offset;
			m_Count = count;
		}

		public int Count => m_Count;

		public int IndexOf(T item)
		{
			m_List.IndexOf(item, m_Offset, m_Count);
			throw new Exception("The method or operation is not implemented.");
		}

		public void Insert(int index, T item)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void RemoveAt(int index)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public T this[int index]
		{
			// Offset 5 and index 2 read list[7]; only the list's own bounds are checked, not
			// Count.
			get { return m_List[index + m_Offset]; }
			set { throw new Exception("The method or operation is not implemented."); }
		}

		public void Add(T item)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public void Clear()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool Contains(T item)
		{
			return IndexOf(item) >= 0;
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			// Copies exactly m_Count items, starting at the offset, into the array at arrayIndex.
			m_List.CopyTo(m_Offset, array, arrayIndex, m_Count);
		}

		public bool IsReadOnly => true;

		public bool Remove(T item)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public IEnumerator<T> GetEnumerator()
		{
			// Reads the list on each step, so changes made to it after construction show in the
			// values returned.
			for (int i = m_Offset; i < m_Offset + m_Count; i++)
				yield return m_List[i];
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
