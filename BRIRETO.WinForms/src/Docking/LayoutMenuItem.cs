/*
 * Builds the "Layout" menu, whose drop-down lists the saved layouts plus commands to clear,
 * download, save, delete, import and export them, and passes the work to ViewManager.Manager. The
 * drop-down is rebuilt from scratch in the constructor and again each time it opens, so the list
 * follows the current LayoutFiles. Save and Delete take their name suggestions from
 * CachedLayoutFiles and prompt with an InputBox. They then update both the file on disk and the
 * in-memory Layouts list, and report file errors through MessageDialog instead of throwing.
 * Clicking a layout entry sends its text to ViewManager.Manager.Switch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.WinForms.Docking
{
	internal sealed class LayoutMenuItem : ToolStripMenuItem
	{
	  private readonly bool _isDefaultConfigAvailable;
	  private readonly bool _showDownloadLayoutItem;

	  /// <summary>
	  /// The two flags are fixed at construction and decide whether the default/clear group and the
	  /// download group appear each time the drop-down is rebuilt.
	  /// </summary>
	  public LayoutMenuItem(bool isDefaultConfigAvailable, bool showDownloadLayoutItem)
		{
			Text = Classes.Resources.Localize("Layout", new object[0]);
			_isDefaultConfigAvailable = isDefaultConfigAvailable;
		  _showDownloadLayoutItem = showDownloadLayoutItem;

			FillDropDowns();
		}

		#region Drop Down

		private void FillDropDowns()
		{
			// This method runs on every open, so clearing first keeps items from piling up as
			// duplicates.
			DropDownItems.Clear();

			if (_isDefaultConfigAvailable)
			{
				// This is inside the flag check, so the default layout item always receives true
				// here.
				DropDownItems.Add(new DefaultLayoutMenuItem(_isDefaultConfigAvailable));

				DropDownItems.Add(Classes.Resources.Localize("Clear layout", new object[0]), null, (sender, e) => ViewManager.Manager.ClearAll());
				DropDownItems.Add(new ToolStripSeparator());
			}

			// Layout files are read fresh on each rebuild, so layouts saved or deleted since the
			// last open show up.
			LayoutFileCollection files = ViewManager.Manager.LayoutFiles;

			if (files.Count > 0)
			{
				// Addition of layouts from file
				foreach (LayoutFile lf in files.List)
				{
					// The item text is the layout name, and Switch later looks the layout up by
					// that same text.
					ToolStripMenuItem lfItem = new ToolStripMenuItem(lf.Name, null, Switch);
					DropDownItems.Add(lfItem);
				}

				// The separator is added only when there is at least one layout entry, so no two
				// separators end up next to each other.
				DropDownItems.Add(new ToolStripSeparator());
			}

		  if (_showDownloadLayoutItem)
		  {
		    DropDownItems.Add(Classes.Resources.Localize("Download Layouts...", new object[0]), null, DownloadLayouts);
		    DropDownItems.Add(new ToolStripSeparator());
		  }

			// The four file commands are always present and always come last.
			DropDownItems.Add(Classes.Resources.Localize("Save...", new object[0]), null, Save);
			DropDownItems.Add(Classes.Resources.Localize("Delete...", new object[0]), null, Delete);
			DropDownItems.Add(Classes.Resources.Localize("Import...", new object[0]), null, Import);
			DropDownItems.Add(Classes.Resources.Localize("Export...", new object[0]), null, Export);
		}

		/// <summary>
		/// It uses no state of the menu item and only hands off to WorkspaceHandlers.Instance.
		/// </summary>
		private static void DownloadLayouts(object sender, EventArgs e)
		{
			WorkspaceHandlers.Instance.DownloadFromTORLAFEN();
		}

		/// <summary>
		/// The items are rebuilt before the base raises DropDownOpened, so handlers of that event
		/// see the current list.
		/// </summary>
		protected override void OnDropDownOpened(EventArgs e)
		{
			FillDropDowns();

			base.OnDropDownOpened(e);
		}

		#endregion //Drop Down

		#region Save & Load

		private void Save(object sender, EventArgs e)
		{
			List<string> names = new List<string>();

			foreach (LayoutFile lf in ViewManager.Manager.CachedLayoutFiles.List)
			{
				names.Add(lf.Name);
			}
			
			string name = Dialogs.InputBox.ExecuteLocalized("Save Layout", "Enter name of layout:", ViewManager.Manager.Layouts.LastUsed, names, false);
			// A null or empty result means the prompt was cancelled, and nothing is saved.
			if (string.IsNullOrEmpty(name))
			{
				return;
			}

			// The name is also used as the file name, so invalid file-name characters become '_';
			// for example "My:Layout" becomes "My_Layout", and that sanitized name is the one
			// matched against existing layouts.
			char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
			foreach (char c in invalidFileNameChars)
			{
				name = name.Replace(c, '_');
			}

			// An existing layout of the same name is overwritten; otherwise a new one is added to
			// the in-memory list before it is saved.
			Layout l = ViewManager.Manager.Layouts.Find(name);
			if (l == null)
			{
				l = new Layout
				    	{
				    		Name = name
				    	};
				ViewManager.Manager.Layouts.List.Add(l);
			}

			// The current arrangement is captured into the layout before it is written, so the
			// in-memory layout is updated even if the file write below fails.
			l.SaveCurrent();

			try
			{
				ViewManager.Manager.SaveLayoutToFile(l, null, true);
			}
			catch (UnauthorizedAccessException)
			{
			  // Access-denied errors get their own message; any other exception gets the generic
			  // message.
			  MessageDialog.AlertLocalized(Parent?.FindForm(),
			    "Cannot save the layout, access to file is denied");
			}
			catch
			{
				MessageDialog.AlertLocalized(Parent?.FindForm(), "Cannot save the layout");
			}
		}

		private void Delete(object sender, EventArgs e)
		{
			List<string> names = new List<string>();

			foreach (LayoutFile lf in ViewManager.Manager.CachedLayoutFiles.List)
			{
				names.Add(lf.Name);
			}
			// With no saved layouts there is nothing to choose from, so the user is told and no
			// prompt appears.
			if (names.Count == 0)
			{
			  MessageDialog.AlertLocalized(Parent?.FindForm(), "No saved layouts");
				return;
			}

			string name = Dialogs.InputBox.ExecuteLocalized("Delete Layout", "Select layout:", ViewManager.Manager.Layouts.LastUsed, names, true);
			if (string.IsNullOrEmpty(name))
			{
				return;
			}

			// The file is deleted only when a cached file matches the name; if deletion fails, the
			// method returns before touching the in-memory list, so the list and the disk stay in
			// step.
			LayoutFile layoutFile = ViewManager.Manager.CachedLayoutFiles.Find(name);
			if (layoutFile != null)
				try
				{
					File.Delete(layoutFile.FileName);
				}
				catch (UnauthorizedAccessException)
				{
				  MessageDialog.AlertLocalized(Parent?.FindForm(),
				    "Cannot delete the layout, access to file is denied");
				  return;
				}
				catch
				{
				  MessageDialog.AlertLocalized(Parent?.FindForm(), "Cannot delete the layout");
				  return;
				}

			// The in-memory layout is removed even when no file was found for the name.
			Layout l = ViewManager.Manager.Layouts.Find(name);
			if (l != null)
				ViewManager.Manager.Layouts.List.Remove(l);
		}

		private void Import(object sender, EventArgs e)
		{
			using (OpenFileDialog dialog = new OpenFileDialog())
			{
				// The filter is pairs of description and pattern separated by '|', and it is
				// localized as a whole.
				dialog.Filter = Classes.Resources.Localize("XML files|*.xml|All files|*.*", new object[0]);
				dialog.Title = Classes.Resources.Localize("Import layout", new object[0]);

				if (Classes.Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
				{
					ViewManager.Manager.ImportLayout(dialog.FileName);
				}
			}
		}

		private void Export(object sender, EventArgs e)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				dialog.Filter = Classes.Resources.Localize("XML files|*.xml|All files|*.*", new object[0]);
				dialog.Title = Classes.Resources.Localize("Export layout", new object[0]);

				if (Classes.Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
				{
					try
					{
						// Only the export is wrapped; any exception from it becomes an alert
						// instead of leaving the click handler.
						ViewManager.Manager.ExportLayout(dialog.FileName, false);
					}
					catch (UnauthorizedAccessException)
					{
					  MessageDialog.AlertLocalized(Parent?.FindForm(),
					    "Cannot export the layout, access to file is denied");
					}
					catch
					{
					  MessageDialog.AlertLocalized(Parent?.FindForm(), "Cannot export the layout");
					}
				}
			}
		}

		#endregion//Save & Load

		/// <summary>
		/// The sender is the clicked layout entry created in FillDropDowns, and its Text is the
		/// layout name.
		/// </summary>
		private void Switch(object sender, EventArgs e)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			ViewManager.Manager.Switch(item.Text);
		}
	}
}
