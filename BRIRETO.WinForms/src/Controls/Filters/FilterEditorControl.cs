/*
 * Lists the conditions of a FilterDescription in a three-column table, one ConditionRowControl per
 * row, and ends with an "Add..." link row. Each condition row has a delete button that is visible
 * only while that row is highlighted. Initialize rebuilds every row from the description, and
 * deleting a condition calls it again, so row indices stay aligned with _deleteIcons, which holds
 * one button per condition row in row order. Adding opens a ConditionControl in a FloatingForm
 * and, on success, replaces the Add row with the new condition row and a fresh Add row.
 */
using System.Collections.Generic;
using System.Linq;

using Drawing = System.Drawing;
using Windows = System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Filtering;

using BRIRETO.Filtering.Conditions;
using BRIRETO.Filtering.FilterDescriptions;

namespace BRIRETO.WinForms.Controls.Filters
{
	public class FilterEditorControl : Windows.TableLayoutPanel
	{
		#region Constructor and fields
		int _highlightedRow = -1;
		readonly List<Windows.Control> _deleteIcons = new List<Windows.Control>();

		public FilterEditorControl()
		{
			BackColor = Drawing.Color.FromKnownColor(Drawing.KnownColor.Window);

			DoubleBuffered = true;
			AutoScroll = true;
		}
		#endregion
		#region Public members
		/// <summary>
		/// After Initialize the Add row is always present, so fewer than two rows means there are
		/// no conditions.
		/// </summary>
		public bool IsEmpty => RowStyles.Count < 2;

        protected override void OnMouseMove(Windows.MouseEventArgs e)
		{
			base.OnMouseMove(e);

			int hl = -1;
			var heights = GetRowHeights();
			int cy = 0;
			// AutoScrollPosition.Y is zero or negative, so subtracting it gives the position
			// within the scrolled content.
			int mouseY = e.Y - AutoScrollPosition.Y;
			for (hl = 0; hl < heights.Length; hl++)
			{
				cy += heights[hl];
				if (mouseY < cy)
				{
					break;
				}
			}
			// Rows are found by summing heights. With three rows of 20, a pointer at 25 picks row
			// 1, while the last (Add) row or a point below all rows gives -1.
			if (hl >= heights.Length - 1)
				hl = -1;
			HighlightedRow = hl;
		}

		int HighlightedRow
		{
			get => _highlightedRow;
			set
			{
				if (_highlightedRow != value)
				{
					// Hides the old row's button before showing the new one; any value other than
					// -1 must index an existing entry of _deleteIcons.
					if (HighlightedRow != -1)
					{
						_deleteIcons[HighlightedRow].Visible = false;
					}
					if (value != -1)
					{
						_deleteIcons[value].Visible = true;
					}
					_highlightedRow = value;
				}
			}
		}

		public void Initialize<T>(FilterDescription<T> filterDescription, T prototype)
		{
			Dock = Windows.DockStyle.None;
			SuspendLayout();
			// Undocking lets the table take the parent's size while layout is suspended, so a
			// parent is required; Fill is restored at the end.
			Size = Parent.ClientSize;

			this.HighlightedRow = -1;
			this.RowStyles.Clear();
			this.ColumnStyles.Clear();
			this.ColumnStyles.Add(new Windows.ColumnStyle(Windows.SizeType.Absolute, 16));
			this.ColumnStyles.Add(new Windows.ColumnStyle(Windows.SizeType.Percent, 100));
			this.ColumnStyles.Add(new Windows.ColumnStyle(Windows.SizeType.Absolute, Properties.Resources.DeleteHS.Width + 10));
			var oldControls = this.Controls.Cast<Windows.Control>().ToList();
			this.Controls.Clear();
			foreach (var oldControl in oldControls)
			{
				oldControl.Dispose();
			}
			this._deleteIcons.Clear();
			int nrow = 0;
            if (filterDescription == null)
            {
                filterDescription = new FilterDescription<T>();
            }
			foreach (var condition in filterDescription.Conditions)
			{
				AddCondition(filterDescription, nrow++, condition as ICondition<T>, prototype);
			}
			// Highlights the last condition row; with no conditions this is -1 and no button is
			// shown.
			this.HighlightedRow = nrow - 1;
			AddLine(filterDescription, prototype);
			ResumeLayout();
			Dock = Windows.DockStyle.Fill;
		}
		#endregion
		#region Private members
		void AddLine<T>(FilterDescription<T> filterDescription, T prototype)
		{
			var llAdd = new FilterLinkLabel() { Text = Resources.Localize("Add...") };
			RowStyles.Add(new Windows.RowStyle(Windows.SizeType.Absolute, llAdd.Height));
			Controls.Add(llAdd);
			// The Add row sits at index Conditions.Count, just after the condition rows.
			SetCellPosition(llAdd, new Windows.TableLayoutPanelCellPosition(1, filterDescription.Conditions.Count));
			ScrollControlIntoView(llAdd);
			llAdd.LinkClicked += delegate
			{
				var f = new ConditionControl();
				var condition = new TrackedProperty<ICondition<T>>();
				f.Initialize(filterDescription, condition, prototype);
				if (FloatingForm.Show(f, this.PointToScreen(llAdd.Location)))
				{
					// Only a confirmed condition is kept: the Add row and its row style are
					// removed, the condition is appended and given its own row, and a new Add row
					// follows.
					Controls.Remove(llAdd);
					this.RowStyles.RemoveAt(this.RowStyles.Count - 1);
					filterDescription.Conditions.Add(condition.Value);
					AddCondition(filterDescription, filterDescription.Conditions.Count - 1, condition.Value, prototype);
					AddLine(filterDescription, prototype);
				}
			};
		}

		void AddCondition<T>(FilterDescription<T> filterDescription, int nrow, ICondition<T> condition, T prototype)
		{
			var lnk = new DeleteButton();

			var crc = new ConditionRowControl() { Margin = new Windows.Padding(0) };
			this.RowStyles.Add(new Windows.RowStyle(Windows.SizeType.Absolute, lnk.Height));
			crc.Initialize(filterDescription, condition, prototype);
			Controls.Add(crc);
			SetCellPosition(crc, new Windows.TableLayoutPanelCellPosition(1, nrow));

			this.Controls.Add(lnk);
			this._deleteIcons.Add(lnk);
			SetCellPosition(lnk, new Windows.TableLayoutPanelCellPosition(2, nrow));

			var currow = nrow;
			crc.MouseEnter += delegate
			{
				this.HighlightedRow = currow;
			};
			nrow++;

			lnk.Visible = false;
			lnk.Click += delegate
			{
				if (HighlightedRow == currow)
				{
					HighlightedRow = -1;
				}
				// Removing a condition shifts the later ones up, so the whole table is rebuilt to
				// renumber the rows and their handlers.
				filterDescription.Conditions.RemoveAt(currow);
				Initialize(filterDescription, prototype);
			};
		}

        protected override void OnMouseClick(Windows.MouseEventArgs e)
        {
            base.OnMouseClick(e);
            Select();
        }
        #endregion
    }

	public class FilterLinkLabel : Windows.LinkLabel
	{
		#region Constructors
		public FilterLinkLabel()
		{
			AutoSize = true;
		}
		#endregion

		public override string Text
		{
			get => base.Text;
			set
			{
				// Empty text is replaced by a localized placeholder shown in red, and Text then
				// returns that placeholder; any other text is shown in blue.
				if (string.IsNullOrEmpty(value))
				{
					value = Resources.Localize("<Empty>");
					LinkColor = Drawing.Color.Red;
				}
				else
				{
					LinkColor = Drawing.Color.Blue;
				}
				base.Text = value;
			}
		}
	}
}
