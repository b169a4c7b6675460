/*
 * Editable combo box whose drop-down lists the items of a filtered list that match the typed text.
 * Each user edit goes to FindText, which stores the text as the search text and rebuilds the
 * values through FillItems; in prefix mode it then completes the text with the first match and
 * highlights the added tail. FillItems combines a string search on the whole-item column with the
 * list's own filter, caps the count and reloads the items. Closing the drop-down settles on the
 * selected value or on an item whose text equals the typed text, then clears the search text.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

using BRIRETO.Filtering;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.WinForms.Filtering;

namespace BRIRETO.WinForms.ExtCombo
{
	/// <summary>
	///  Combo, based on a FilteredExtList
	/// </summary>
	[Browsable(false)]
	public class ExtListCombo<T, ListT>: ExtCombo<T> where ListT: FilteredExtList<T>, new()
	{
		/// <summary> Filtered list of values </summary>
		protected ListT m_List;
		/// <summary> Column, that represents all list item as whole </summary>
		protected ThisColumn<T> m_Column;
		/// <summary> Whether to search word not only in the beginning </summary>
		protected bool m_Anywhere = false;
		/// <summary>
		/// True when the combo created the list itself, in which case Dispose also disposes the
		/// list; a list passed in is left to its caller.
		/// </summary>
		private readonly bool _listOwned;
		
		public ExtListCombo(): this(new ListT(), DefaultFormatter, true)
		{
		}
		
		public ExtListCombo(Formatter<T> formatter): this(new ListT(), formatter, true)
		{ 
		}

		public ExtListCombo(ListT list): this(list, DefaultFormatter)
		{}
		
		public ExtListCombo(ListT list, Formatter<T> formatter): this(list, formatter, false)
		{}

		/// <summary> Text that is being searched for </summary>
		protected string m_SearchText = "";
		/// <summary> Maximum number of items to show </summary>
		protected int m_MaxItems = 1000000;

		
		public ExtListCombo(ListT list, Formatter<T> formatter, bool listOwned): base(list, formatter)
		{
			m_List = list;
			// The search column is built from the same formatter that is passed to the base combo.
			m_Column = new ThisColumn<T>(formatter);
			
			DropDownStyle = ComboBoxStyle.DropDown;
			_listOwned = listOwned;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _listOwned)
				m_List.Dispose();
			
			base.Dispose(disposing);
		}

		/// <summary> Refresh items</summary>
		protected override void OnDropDown(EventArgs e)
		{
			base.OnDropDown(e);
			// Rebuilds the values with the current search text each time the list opens.
			FillItems();
		}


		/// <summary>Selects an active item</summary>
		protected override void OnDropDownClosed(EventArgs e)
		{
			base.OnDropDownClosed(e);
				
			//if the typing returns valid item
			if (SelectedValue != null)
			{
				// Copies the selected value's text into the edit box and raises the value change
				// only when the box shows something else.
				string str = string.Empty;
				str = SelectedValue.ToString();

				if (str != Text)
				{
		          	Text = str;
		          	OnSelectedValueChanged(EventArgs.Empty);
		          	
				}
		        
			}
			else
			{
				// With no selection, the first value whose ToString equals the typed text exactly
				// becomes the selected value.
				foreach (T o in m_Values)
				{
					
	        		if (o.ToString() == Text)
		        	{
		        		SelectedValue = o;
		            	break;
		        	}
				}
			}
			
			m_SearchText = "";
		}



		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			m_SearchText = "";
		}
		
		protected override void OnTextUpdate(EventArgs e)
		{
			
			base.OnTextUpdate(e);
			
			FindText(Text);
		}
		
		
		private void FindText(string value)
		{
			
			m_SearchText = value;
			FillItems();
			
			// Prefix autocompletion: typing "ab" with first match "abcde" sets the text to "abcde"
			// and selects 3 characters from position 2, so further typing overwrites the suggested
			// tail.
			if (!m_Anywhere && m_Values.Count > 0 && !string.IsNullOrEmpty(value))
			{
				Text = m_Values[0].ToString();
				// Stored again after Text is set, since OnSelectedIndexChanged clears it if a
				// selection change happens meanwhile.
				m_SearchText = value;
				Select(value.Length, Math.Max(0, Text.Length - value.Length));
			}
			else
			{
				if (Text != value)
					Text = value;

				// Otherwise nothing is selected in the list and the caret sits after the typed
				// text with no highlight.
				SelectedIndex = -1;
				Select(value.Length, 0);
			}
			
			
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			try
			{
				
				// The first printable key while the list is closed clears the text and opens the
				// drop-down; the key then still reaches the base handler.
				if(!DroppedDown && !char.IsControl(e.KeyChar))
				{
					Text = "";
					DroppedDown = true;
				}
				else
				{
					// Backspace drops the character before the selection start and searches again;
					// with "abcde" and the selection starting at 3, the search becomes "ab".
					if (e.KeyChar == 8)
					{
						if (SelectionStart > 0)
						{
							FindText(Text.Substring(0, SelectionStart - 1));
							e.Handled = true;
							return;
						}
					}
					else if (e.KeyChar == '\r' || e.KeyChar == (char)27)
					{
						// Enter or Escape only closes the drop-down and consumes the key.
						DroppedDown = false;
						e.Handled = true;
						return;
					}
				}

			}
			catch{ }
			
			base.OnKeyPress(e);
		}
		
		protected override void FillItems()
		{
			// Matches the search text against the whole-item column, from the start or anywhere
			// depending on m_Anywhere, and adds the list's own filter when one is set.
			Filter<T> ft = new ColumnStringFilter<T>(m_Column, new SearchFilter<string>(m_SearchText, m_Anywhere));
				
			if (m_List.Filter != null)
				ft = ft.And(m_List.Filter);
			
			// The combined test runs over the whole list and keeps at most m_MaxItems matches in
			// list order before LoadList shows them.
			m_Values = m_List.Where(ft.Test).Take(m_MaxItems).ToList();
			LoadList();
		}
	}
}
