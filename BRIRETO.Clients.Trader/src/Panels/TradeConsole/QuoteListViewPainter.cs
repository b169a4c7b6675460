/*
 * Owner-draws list view subitems for the trade console from the quote display settings. It paints
 * the row background (the selection colour or rotating stripes), colours the Ask, Bid and Last
 * cells from each row's PositionState tracker, and draws aligned text and grid lines.
 * OnDrawSubItem is the entry point and receives a fallback painter for cases where no custom look
 * is configured. The grid pens are built once in the constructor, so assigning new DisplaySettings
 * later does not recolour the grid lines. Every row's Tag must be a PositionState for the
 * highlight lookup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.Trader.Panels.TradeConsole {
	internal class QuoteListViewPainter {
		private readonly ListView _listView;
		private Pen _horizontalGridPen;
		private Pen _verticalGridPen;

		public QuoteListViewPainter(ListView listView, QuotesDisplayConfig displaySettings) {
			_listView = listView;
			DisplaySettings = displaySettings;
			AllocateResources();
		}

		public QuotesDisplayConfig DisplaySettings {
			get;
			set;
		}

		public bool InWmPaintMsg {
			get;
			set;
		}

		/// <summary>
		/// Any existing pen is disposed before it is replaced, so only one pen of each kind is held
		/// at a time.
		/// </summary>
		private void AllocateResources() {
			if (_verticalGridPen != null) {
				_verticalGridPen.Dispose();
			}
			_verticalGridPen = new Pen(DisplaySettings.VerticalGridColor.Color);

			if (_horizontalGridPen != null) {
				_horizontalGridPen.Dispose();
			}
			_horizontalGridPen = new Pen(DisplaySettings.HorizontalGridColor.Color);
		}

		public void OnDrawSubItem(DrawListViewSubItemEventArgs e, Action<DrawListViewSubItemEventArgs> defaultPainter) {
			// On Windows NT platforms, cells are drawn only while the owner has set InWmPaintMsg,
			// so draw events raised outside a paint message are ignored. On other platforms every
			// call draws.
			if (!InWmPaintMsg && Environment.OSVersion.Platform == PlatformID.Win32NT) {
				return;
			}

			string colname = _listView.Columns[e.ColumnIndex].Name;

			var highlight = (colname == "Ask") || (colname == "Bid") || (colname == "Last");
			highlight = highlight && DisplaySettings.HighlightMethod != HighlightMethod.None;

			// The default painter is used only when nothing custom would show: the selection
			// colour is the system highlight, the column is not highlighted, and both grids are
			// off.
			if (DisplaySettings.SelectedRowColor.Color == SystemColors.Highlight && !highlight && 
			    !DisplaySettings.ShowVerticalGrid && !DisplaySettings.ShowHorizontalGrid) {
				defaultPainter(e);
			} else {
				var selected = e.Item.Selected;

				Color bc = GetCellColor(e.ItemIndex, colname, selected);
				Color hc = GetHighlightCellColor(e.ItemIndex, colname, selected);

				// With the Cell method, a highlight fills the whole cell, so painting the
				// background first would be wasted. With outlining, the background is still needed
				// underneath.
				if (hc == Color.Transparent ||
					DisplaySettings.HighlightMethod != HighlightMethod.Cell) {
					FillCell(e, bc);
				}

				HighlightCell(e.Graphics, e.Bounds, hc);

				ColumnHeader colHdr = _listView.Columns[e.ColumnIndex];
				// The header's alignment picks the text flags. WordEllipsis trims long text, and
				// NoPrefix keeps '&' literal instead of underlining the next character.
				TextFormatFlags flags = (colHdr.TextAlign == HorizontalAlignment.Left) ? TextFormatFlags.Left :
					((colHdr.TextAlign == HorizontalAlignment.Center) ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Right);

				flags |= TextFormatFlags.WordEllipsis;
				flags |= TextFormatFlags.NoPrefix;
				flags |= TextFormatFlags.VerticalCenter;

				// The default font colour is used only on an unselected row with a visible
				// highlight. Otherwise the subitem's own colour or the selection text colour is
				// used.
				Color foreColor = (hc == Color.Transparent || hc == Color.Empty) || selected ?
					GetHighlightTextColor(e.ItemIndex, colname, e.SubItem, selected) :
					DisplaySettings.DefaultFontColor.Color;

				TextRenderer.DrawText(e.Graphics, e.SubItem.Text, DisplaySettings.DefaultFont, e.Bounds, foreColor, flags);

				DrawGridLines(e.Graphics, e.Bounds);
			}
		}

		public Color GetHighlightTextColor(int rowindex, string colname, ListViewItem.ListViewSubItem subitem, bool selected) {
			Color colorRes;
			if (!selected) {
				colorRes = subitem.ForeColor;
			} else {
				// This matches GetCellColor: a custom selection background gets the default font
				// colour, and the system highlight background gets the system highlight text
				// colour.
				if (DisplaySettings.SelectedRowColor.Color != SystemColors.Highlight) {
					colorRes = DisplaySettings.DefaultFontColor.Color;
				} else {
					colorRes = SystemColors.HighlightText;
				}
			}

			return colorRes;
		}

		public void DrawGridLines(Graphics g, Rectangle r) {
			// When both grids are shown in the same colour, one rectangle draws all four edges.
			// Otherwise each enabled direction draws its own two edges.
			if (DisplaySettings.ShowVerticalGrid && DisplaySettings.ShowHorizontalGrid &&
				_verticalGridPen.Color == _horizontalGridPen.Color) {
				g.DrawRectangle(_horizontalGridPen, r);

				return;
			}

			if (DisplaySettings.ShowHorizontalGrid) {
				g.DrawLine(_horizontalGridPen, r.Left, r.Top, r.Right, r.Top);
				g.DrawLine(_horizontalGridPen, r.Left, r.Bottom, r.Right, r.Bottom);
			}

			if (DisplaySettings.ShowVerticalGrid) {
				g.DrawLine(_verticalGridPen, r.Left, r.Top, r.Left, r.Bottom);
				g.DrawLine(_verticalGridPen, r.Right, r.Top, r.Right, r.Bottom);
			}
		}

		public void FillCell(DrawListViewSubItemEventArgs e, Color c) {
			FillCell(e.Graphics, e.Bounds, c);
		}

		public void FillCell(Graphics g, Rectangle r, Color c) {
			using (Brush b = new SolidBrush(c)) {
				g.FillRectangle(b, r);
			}
		}

		public void HighlightCell(Graphics g, Rectangle r, Color c) {
			HighlightMethod method = DisplaySettings.HighlightMethod;
			if (c != Color.Transparent && method != HighlightMethod.None) {
				if (method == HighlightMethod.Outlining) {
					// The outline is inset so the 2-pixel pen stays inside the cell. For example,
					// a cell at (0,0) sized 100x20 becomes (3,3) sized 96x16.
					using (Pen p = new Pen(c, 2.0f)) {
						Rectangle r1 = new Rectangle(r.Location, r.Size);
						r1.Offset(1, 1);
						r1.Inflate(-2, -2);
						g.DrawRectangle(p, r1);
					}
				} else if (method == HighlightMethod.Cell) {
					FillCell(g, r, c);
				}
			}
		}

		public Color GetCellColor(int rowindex, string colname, bool selected) {
			// A selection colour of Color.Empty turns selection colouring off, and the row keeps
			// its stripe colour.
			if (selected && DisplaySettings.SelectedRowColor.Color != Color.Empty) {
				return DisplaySettings.SelectedRowColor.Color;
			} else {
				return GetRotateColor(rowindex);
			}
		}

		/// <summary>
		/// Up ticks are checked before down ticks, and a new high before a new low. Transparent
		/// means the cell has no highlight.
		/// </summary>
		public Color GetHighlightCellColor(int rowindex, string colname, bool selected) {
			var ps = _listView.Items[rowindex].Tag as PositionState;
			if (colname == "Ask") {
				if (ps.Tracker.IsUpAsk) {
					return DisplaySettings.UpTickColor.Color;
				} else if (ps.Tracker.IsDownAsk) {
					return DisplaySettings.DownTickColor.Color;
				}
			} else if (colname == "Bid") {
				if (ps.Tracker.IsUpBid) {
					return DisplaySettings.UpTickColor.Color;
				} else if (ps.Tracker.IsDownBid) {
					return DisplaySettings.DownTickColor.Color;
				}
			} else if (colname == "Last") {
				if (ps.Tracker.IsNewHigh) {
					return DisplaySettings.NewHighColor.Color;
				} else if (ps.Tracker.IsNewLow) {
					return DisplaySettings.NewLowColor.Color;
				}
			}

			return Color.Transparent;
		}

		public Color GetRotateColor(int rowindex) {
			// Rows are grouped into bands of RowsToRotateEvenRowColor, and odd-numbered bands get
			// the even-row colour. With 3 rows per band, rows 0-2 use the odd colour, 3-5 the even
			// colour and 6-8 the odd colour again.
			if (!DisplaySettings.RotateEvenRowColor ||
				rowindex / DisplaySettings.RowsToRotateEvenRowColor % 2 != 1) {
				return DisplaySettings.OddRowColor.Color;
			} else {
				return DisplaySettings.EvenRowColor.Color;
			}
		}
	}
}
