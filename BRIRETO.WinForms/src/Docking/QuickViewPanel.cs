/*
 * Hosts a list view of type ListViewT that fills a dockable panel, and adds column setup, CSV and
 * clipboard export, font choice, automatic column width and type-to-search. Column states, sort
 * settings, auto width and the font string are written to layout XML and read back through
 * WriteState, ReadState and ListFont. Column setup and font changes can be copied to every open
 * panel of the same runtime type that ViewManager.Manager returns. Quick search starts only after
 * InitializeQuickSearching hooks the key events. Typed text then builds up in _sSearch, is shown
 * in SearchBar and is cleared when timerSearch fires.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.WinForms.Docking
{
	public class QuickViewPanel<ListViewT> : BasePanel, IColumnSetupListViewContainer
		where ListViewT : ListView, IColumnSetupSupport, IListViewExport, IColumnAutoWidthSupport, new()
	{
		[XmlSerializable]
		public string ListFont;

		private IContainer components;
		public ActionList.Action actColumnSetup;
		public ActionList.ActionGroup groupGeneral;
		private ActionList.Action actExportCSV;
		private Label SearchBar;
		private Timer timerSearch;
		private ActionList.Action actFont;
		protected Dialogs.FontDialogEx fontDialog;
		private ActionList.Action actExportToClipboard;
		private ActionList.Action actExport;
		private ActionList.Action actEnableAutoWidth;

		public QuickViewPanel()
		{
			// Layout is suspended while the list view is created and attached, and the finally
			// makes sure ResumeLayout runs even if construction throws.
			SuspendLayout();
			try
			{
				InitializeComponent();

				ListViewT listView = new ListViewT();
				listView.Parent = this;
				listView.Dock = DockStyle.Fill;
				listView.HideSelection = false;
				ListView = listView;
				// WinForms docks controls from the back of the z-order to the front, so bringing
				// the Fill view to the front lets other docked controls take their space first.
				ListView.BringToFront();
			}
			finally
			{
				ResumeLayout();
			}

			HeaderText = Category;
			// The export cases are set here because the actions only exist after
			// InitializeComponent; AddExportCase later replaces this array.
			actExport.Cases = new[] { actExportCSV, actExportToClipboard };
		}

		protected override void OnLoad(EventArgs e)
		{
			if (!DesignMode)
			{
				// ListFont holds the font as the string written by SetFont; when it is empty, the
				// list view keeps its own font.
				if (!string.IsNullOrEmpty(ListFont))
				{
					// Any failure while parsing or applying the stored font is swallowed, so a bad
					// string leaves the current font in place.
					try
					{
						Font font = new InvariantFontConverter().ConvertFromString(ListFont) as Font;
						ListView.Font = font;
						if (ListView.Font.ToString() != font.ToString())
						{
							ListView.ResetView();
						}
					}
					catch
					{
						// ignored
					}
				}

				ListViewOptimizations.SetBackgroundOpaque(Handle);
			}
			base.OnLoad(e);
		}

		protected void AddExportCase(ActionList.Action exportCase)
		{
			// This replaces the cases rather than appending: they become the two built-in exports
			// plus exportCase, so a second call drops the first added case.
			actExport.Cases = new[] { actExportCSV, actExportToClipboard, exportCase };
		}

		#region Quick Searching

		private string _sSearch = "";

		protected void InitializeQuickSearching()
		{
			// Quick search is opt-in; until a derived panel calls this, keys reach the list view
			// unchanged.
			ListView.KeyPress += ListView_KeyPress;
			ListView.KeyUp += ListView_KeyUp;
		}

		private void ListView_KeyUp(object sender, KeyEventArgs e)
		{
			// This runs only while a search is in progress, and the key is marked handled so the
			// list view does not act on it as well.
			if (_sSearch != string.Empty)
			{
				e.Handled = true;
				if (e.KeyCode == Keys.Back)
				{
					// Backspace drops the last character and searches again from the current
					// selection, while Space moves on to the next match.
					_sSearch = _sSearch.Substring(0, _sSearch.Length - 1);
					RefreshToolTip();
					IncrementalSearch(false);
				}
				else
				if (e.KeyCode == Keys.Space)
				{
					IncrementalSearch(true);
				}
			}
		}

		private void ListView_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Printable characters, including a space typed while no search is in progress, extend
			// the search text; a space typed during a search is swallowed here and acts as
			// find-next in ListView_KeyUp.
			if (!char.IsControl(e.KeyChar))
			{
				e.Handled = true;
				if (e.KeyChar == ' ' && _sSearch != string.Empty) return;
				_sSearch = _sSearch + e.KeyChar;
				IncrementalSearch(false);
			}
		}

		#endregion //Quick Searching

		#region Column Setup

		[Browsable(false)]
		public ListViewT ListView { get; }

		[Browsable(false)]
		public override ContextMenuStrip ContextMenu => ListView.ContextMenuStrip;

		protected virtual void actColumnSetup_Click(object sender, EventArgs e)
		{
			ColumnSetup(this);
		}

		public static void ColumnSetup(IColumnSetupListViewContainer panel)
		{
			List<IColumnSetupListViewContainer> panels = new List<IColumnSetupListViewContainer>();
			// This collects every panel of the same runtime type, including the one being edited,
			// so copyToAll is offered only when another one exists.
			foreach (BasePanel p in ViewManager.Manager.GetPanels(panel.GetType()))
			{
				panels.Add((IColumnSetupListViewContainer)p);
			}

			var view = panel.ListView;

			if (view.Execute(((BasePanel)panel).HeaderText, panels.Count > 1, out bool copyToAll))
			{
				if (copyToAll)
				{
					foreach (IColumnSetupListViewContainer p in panels)
					{
						if (p == panel) continue;
						var v = p.ListView;
						// Each other panel gets a copy of the edited column states and is redrawn;
						// the source panel itself is skipped.
						view.ColumnStatesBase.CopyTo(v.ColumnStatesBase);
						v.ResetView();
					}
				}
			}
		}

		#endregion //Column Setup

		#region Layout

		[XmlSerializable]
		public ColumnStates ColumnStates => ListView.ColumnStatesBase;

		public override void ReadState(System.Xml.XmlElement state)
		{
			base.ReadState(state);
			
			if (ListView.ChangeAutoColumnWidthSupported)
			{
				// The optional AutoColumnWidth element is searched for from the parent of state,
				// and it is applied only when the view supports changing it, the same condition
				// WriteState uses.
				var element = state.ParentNode.SelectSingleNode("descendant::AutoColumnWidth") as System.Xml.XmlElement;
				if (element != null)
				{
					ListView.AutoColumnWidth = bool.Parse(element.InnerText);
				}
			}

			ColumnStates.ReadState(state);
			// The view is reset after the column states load and before the sort settings are
			// applied.
			ListView.ResetView();

			// Sort column and direction are both optional; a missing Reverse attribute leaves
			// SortReverse unchanged, which matches WriteState writing it only when true.
			var xmlSort = state.ParentNode.SelectSingleNode("descendant::Sort") as System.Xml.XmlElement;
			if (xmlSort != null)
			{
				if (xmlSort.Attributes["Column"] != null)
				{
					ListView.SortColumn = xmlSort.Attributes["Column"].Value;
				}
				if (xmlSort.Attributes["Reverse"] != null)
				{
					ListView.SortReverse = bool.Parse(xmlSort.Attributes["Reverse"].Value);
				}
			}
		}

		public override void WriteState(System.Xml.XmlWriter state)
		{
			base.WriteState(state);

			if (ListView.ChangeAutoColumnWidthSupported)
			{
				state.WriteElementString("AutoColumnWidth", ListView.AutoColumnWidth.ToString());
			}

			ColumnStates.WriteState(state);

			// The Sort element is always written, possibly with no attributes, and the finally
			// closes it so the XML stays well nested even if writing an attribute throws.
			state.WriteStartElement("Sort");
			try
			{
				if (!string.IsNullOrEmpty(ListView.SortColumn))
				{
					state.WriteAttributeString("Column", ListView.SortColumn);
				}
				if (ListView.SortReverse)
				{
					state.WriteAttributeString("Reverse", ListView.SortReverse.ToString());
				}
			}
			finally
			{
				state.WriteEndElement();
			}
		}

		protected internal override void CopyConfiguration(BasePanel source)
		{
			// Settings are copied only from a panel of exactly the same runtime type; for any
			// other source nothing changes. After copying, the default template is set and the
			// view is redrawn.
			if (source != null && source.GetType() == GetType())
			{
				var view = source as QuickViewPanel<ListViewT>;
				view.ColumnStates.CopyTo(ColumnStates);
				ColumnStates.SetDefaultTemplate();
				ListView.ResetView();
			}
		}

		#endregion //Layout

		#region Export

		protected virtual void actExportCSV_Click(object sender, EventArgs e)
		{
			ListView.ExportToCsvFile();
		}

		#endregion //Export

		#region Quick search

		protected virtual int SearchText(int currentIndex, string text)
		{
			// The scan starts at the item after currentIndex, so -1 starts at item 0. A match is a
			// case-insensitive substring, so "ab" matches "CAB", and items shorter than the text
			// are skipped. The result is -1 when nothing matches.
			for (int i = currentIndex + 1; i < ItemsCount && i >= 0; i++)
			{
				ListViewItem lvi = ListView.Items[i];
				if ((lvi.Text.Length >= text.Length) && (lvi.Text.ToUpper().IndexOf(text.ToUpper()) > -1))
				{
					return i;
				}
			}
			return -1;
		}

		protected virtual int ItemsCount => ListView.VirtualListSize;

		private bool IncrementalSearch(int currentIndex)
		{
			// On a match the item is selected and scrolled into view; on no match this returns
			// false and leaves the selection alone.
			var findedRow = SearchText(currentIndex, _sSearch);
			if (findedRow >= 0)
			{
				EnsureVisible(findedRow);
				return true;
			}
			return false;
		}

		protected virtual void EnsureVisible(int index)
		{
			// Clearing first leaves only the match selected, which IncrementalSearch then reads
			// back through SelectedIndices[0].
			ListView.SelectedIndices.Clear();

			ListViewItem item = ListView.Items[index];
			item.Selected = true;
			item.Focused = true;
			item.EnsureVisible();
		}

		private void IncrementalSearch(bool fromNext)
		{
			if (ItemsCount == 0) return;
			if (ListView.SelectedIndices.Count == 0)
			{
				// With no selection, the first item is selected so that the start index below is
				// defined.
				ListView.Items[0].Selected = true;
			}

			// When fromNext is false, the search starts at the selected item itself (index minus
			// 1, then plus 1 in SearchText), so the current item stays selected while it still
			// matches; when true, it starts after it. For example, with item 4 selected, typing
			// scans from 4 and Space scans from 5.
			var index = ListView.SelectedIndices[0] + (fromNext ? 0 : -1);

			bool found = IncrementalSearch(index);
			if (!found)
			{
				// If the forward scan fails, it wraps around once from item 0, unless the scan
				// already started there.
				if (index > -1)
					found = IncrementalSearch(-1);
			}

			if (!found)
			{
				ListView.SelectedIndices.Clear();
			}

			var searchNotFound = ListView.SelectedIndices.Count == 0;
			if (searchNotFound)
			{
				BRIRETO.WinForms.Classes.Tools.MessageBeep(Classes.Tools.MessageBeepType.Error);
				// When no item ends up selected, a beep sounds, the last typed character is
				// removed from the search text, and SearchBar turns MistyRose.
				_sSearch = _sSearch.Substring(0, _sSearch.Length - 1);
				SearchBar.BackColor = Color.MistyRose;
			}
			else
			{
				SearchBar.BackColor = Color.FromKnownColor(KnownColor.Info);
			}

			RefreshToolTip();
		}

		private void RefreshToolTip()
		{
			if (_sSearch != string.Empty)
			{
				string text = Classes.Resources.Localize("Search: {0}", _sSearch);

				if (ListView.SelectedIndices.Count > 0)
				{
					// The find-next hint is added only while a match is selected.
					text += Classes.Resources.Localize(". Press Space to find next", new object[0]);
				}

				SearchBar.Text = text;
				SearchBar.Visible = true;
				// Stop followed by Start restarts the countdown, so the search resets only after a
				// full timer interval passes with no refresh.
				timerSearch.Stop();
				timerSearch.Start();
			}

			else
			{
				SearchBar.Visible = false;
				SearchBar.BackColor = Color.FromKnownColor(KnownColor.Info);
			}
		}

		private void timerSearch_Tick(object sender, EventArgs e)
		{
			// When the pause ends, the search text is cleared, and RefreshToolTip hides SearchBar
			// and restores its color.
			timerSearch.Enabled = false;
			_sSearch = string.Empty;
			RefreshToolTip();
		}

		#endregion //Quick search

		#region Font

		protected virtual void actFont_Click(object sender, EventArgs e)
		{
			// The dialog opens showing the current list font.
			fontDialog.Font = PanelFont;

			if (fontDialog.ShowDialog() == DialogResult.OK)
			{
				SetFont(this, fontDialog.Font);

				List<QuickViewPanel<ListViewT>> panels = new List<QuickViewPanel<ListViewT>>();
				foreach (var p in ViewManager.Manager.GetPanels(GetType()))
				{
					panels.Add(p as QuickViewPanel<ListViewT>);
				}

				// The user is asked about all windows only when another panel of the same type is
				// open; this panel already has the new font.
				if (panels.Count > 1 && MessageDialog.Confirm(
					FindForm(), Classes.Resources.Localize("Do you want to apply the setting to all windows?", new object[0]), Classes.Resources.Localize("Apply to All", new object[0])))
				{
					foreach (QuickViewPanel<ListViewT> panel in panels)
					{
						if (panel == this) continue;
						SetFont(panel, fontDialog.Font);
					}
				}
			}
		}

		protected static void SetFont(QuickViewPanel<ListViewT> panel, Font font)
		{
			Classes.InvariantFontConverter converter = new InvariantFontConverter();
			// The font is stored as an invariant string in ListFont, which OnLoad parses back, and
			// each panel gets its own clone of the font.
			panel.ListFont = converter.ConvertToString(font);
			panel.PanelFont = font.Clone() as Font;
			panel.ListView.ResetView();
		}

		protected virtual Font PanelFont
		{
			get => ListView.Font;
			set => ListView.Font = value;
		}

		#endregion //Font

		protected virtual void actExportToClipboard_Click(object sender, EventArgs e)
		{
			ListView.ExportToCsvClipboard();
		}

		public override void HideInaccessible()
		{
			base.HideInaccessible();
			// The view is reset after the base call so the list reflects what the base changed.
			ListView.ResetView();
		}

		protected virtual void actEnableAutoWidth_Click(object sender, EventArgs e)
		{
			ListView.AutoColumnWidth = !ListView.AutoColumnWidth;
		}

		private void actEnableAutoWidth_Update(object sender, EventArgs e)
		{
			// The toggle is hidden when the view cannot change auto width, and its check mark
			// follows the current value.
			actEnableAutoWidth.Visible = ListView.ChangeAutoColumnWidthSupported;
			actEnableAutoWidth.Checked = ListView.AutoColumnWidth;
		}

		IColumnSetupSupport IColumnSetupListViewContainer.ListView => ListView;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The list view is disposed here along with components.
				ListView.Dispose();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new Container();
			ComponentResourceManager resources = new ComResManagerForGenerics(typeof(QuickViewPanel<ListViewT>), "QuickViewPanel");
			groupGeneral = new ActionList.ActionGroup();
			actEnableAutoWidth = new ActionList.Action();
			actColumnSetup = new ActionList.Action();
			actExportCSV = new ActionList.Action();
			actExportToClipboard = new ActionList.Action();
			actFont = new ActionList.Action();
			actExport = new ActionList.Action();
			SearchBar = new Label();
			timerSearch = new Timer(components);
			fontDialog = new Dialogs.FontDialogEx();
			((ISupportInitialize)actionList).BeginInit();
			SuspendLayout();
			// 
			// actionList
			// 
			actionList.ActionGroups.Add(groupGeneral);
			// 
			// groupGeneral
			// 
			groupGeneral.Actions.AddRange(new ActionList.Action[] { actEnableAutoWidth, actColumnSetup, actExportCSV, actExportToClipboard, actFont, actExport });
			groupGeneral.Name = "groupGeneral";
			resources.ApplyResources(groupGeneral, "groupGeneral");
			// 
			// actEnableAutoWidth
			// 
			actEnableAutoWidth.AutoUsing = false;
			actEnableAutoWidth.IntroductionDate = new DateTime(2010, 3, 31, 11, 7, 46, 234);
			actEnableAutoWidth.Name = "actEnableAutoWidth";
			resources.ApplyResources(actEnableAutoWidth, "actEnableAutoWidth");
			actEnableAutoWidth.Click += actEnableAutoWidth_Click;
			actEnableAutoWidth.Update += actEnableAutoWidth_Update;
			// 
			// actColumnSetup
			// 
			actColumnSetup.Image = Properties.Resources.Window_Edit;
			actColumnSetup.Name = "actColumnSetup";
			resources.ApplyResources(actColumnSetup, "actColumnSetup");
			actColumnSetup.Click += actColumnSetup_Click;
			// 
			// actExportCSV
			// 
			actExportCSV.AutoUsing = false;
			actExportCSV.Image = Properties.Resources.csv;
			actExportCSV.Name = "actExportCSV";
			resources.ApplyResources(actExportCSV, "actExportCSV");
			actExportCSV.Click += actExportCSV_Click;
			// 
			// actExportToClipboard
			// 
			actExportToClipboard.AutoUsing = false;
			actExportToClipboard.Image = Properties.Resources.Copy;
			actExportToClipboard.IsLocal = true;
			actExportToClipboard.Name = "actExportToClipboard";
			actExportToClipboard.Shortcut = Keys.Control | Keys.C;
			resources.ApplyResources(actExportToClipboard, "actExportToClipboard");
			actExportToClipboard.Click += actExportToClipboard_Click;
			// 
			// actFont
			// 
			actFont.Image = Properties.Resources.FontDialogHS;
			actFont.Name = "actFont";
			resources.ApplyResources(actFont, "actFont");
			actFont.Click += actFont_Click;
			// 
			// actExport
			// 
			actExport.HasCases = true;
			actExport.Image = Properties.Resources.Save_As;
			actExport.Name = "actExport";
			resources.ApplyResources(actExport, "actExport");
			// 
			// SearchBar
			// 
			SearchBar.BackColor = SystemColors.Info;
			resources.ApplyResources(SearchBar, "SearchBar");
			SearchBar.ForeColor = SystemColors.InfoText;
			SearchBar.Name = "SearchBar";
			// 
			// timerSearch
			// 
			timerSearch.Interval = 3000;
			timerSearch.Tick += timerSearch_Tick;
			// 
			// QuickViewPanel
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(SearchBar);
			MinimumSize = new Size(100, 70);
			Name = "QuickViewPanel";
			((ISupportInitialize)actionList).EndInit();
			ResumeLayout(false);
		}
	}
}
