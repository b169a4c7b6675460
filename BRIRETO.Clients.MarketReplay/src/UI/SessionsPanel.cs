/*
 * Lets the user remove, import and export recorded session folders shown in a list view. Init must
 * run first: it stores the config that removal and the reload after import use, and fills the list
 * from the config's sessions. Removal deletes each selected session, takes it out of the list and
 * tells the config. Import finds folders whose names parse as session timestamps and copies their
 * files into the price storage path, asking once about overwrites, then reloads the list. Export
 * copies the selected sessions' files into a new, uniquely numbered Export folder under a folder
 * the user picks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.MarketReplay.UI
{
  public class SessionsPanel : UserControl
  {
    /// <summary>
    /// Set only by Init, so Init must run before the Remove or Import buttons are used.
    /// </summary>
    MarketReplayConfig _config;

    public SessionsPanel()
    {
      InitializeComponent();
    }

    public void Init(MarketReplayConfig config)
    {
      _config = config;
      sessionsListView.List.Load(config.Sessions);
    }

    void btnRemove_Click(object sender, EventArgs e)
    {
      if ( MessageDialog.Confirm(this.FindForm(), Resources.Localize("Are you sure you want to remove selected sessions?"), Resources.Localize("Confirmation"), true ) )
      {
        RemoveSessions();
        // Called directly so that the Remove and Export buttons match the selection that is left
        // after removal.
        sessionsListView_OnSelectedObjectsChanged(this, EventArgs.Empty);
      }
    }

    void RemoveSessions()
    {
      // The selection is copied first, so removing items from the list inside the loop does not
      // change the collection being enumerated.
      var sel = new List<SessionDescription>();
      sel.AddRange(sessionsListView.SelectedObjects);

      foreach (var session in sel)
      {
        // Each session is handled on its own: if Remove throws, that session stays in the list,
        // the config is not told, and the loop goes on to the next one.
        try
        {
          session.Remove();
          sessionsListView.List.Remove(session);
          _config.FireSessionRemoved(session);
        }
        catch(Exception x)
        {
          MessageDialog.AlertLocalized(this.FindForm(), "Cannot remove session {0} : {1}", session, x.Message);
        }
      }      
    }

    void sessionsListView_OnSelectedObjectsChanged(object sender, EventArgs e)
    {
      btnRemove.Enabled = btExport.Enabled = (sessionsListView.SelectedObjects.Count > 0);
    }

    void btImport_Click(object sender, EventArgs e)
    {
      try
      {
        Import();
      }
      catch (UnauthorizedAccessException x)
      {
        MessageDialog.AlertLocalized(this.FindForm(), "Unauthorized access error during import: {0}", x.Message);
        return;
      }
      catch (IOException x)
      {
        MessageDialog.AlertLocalized(this.FindForm(), "IO error during import: {0}", x.Message);
        return;
      }
      // Reached whenever Import throws neither caught exception, including when the dialog was
      // cancelled, and the list is then reloaded from the config.
      Init(_config);
    }

    void Import()
    {
      var folderBrowserDialog = new FolderBrowserDialog();
      folderBrowserDialog.Description = "Select source folder";
      using (var dlg = folderBrowserDialog)
      {
        if (dlg.ShowDialog() == DialogResult.OK)
        {
          var d = new DirectoryInfo(dlg.SelectedPath);
          var imported = 0;
          // The overwrite question is asked at most once, at the first destination that already
          // exists, and that answer applies to every later clash in the same import.
          var needOverwriteConfirm = true;
          var overwrite = false;

          foreach (var subdir in GetImportFolders(d))
          {
            var destDir = Path.Combine(PriceStorage.StoragePath, subdir.Name);
            if (Directory.Exists(destDir))
            {
              if (needOverwriteConfirm)
              {
                needOverwriteConfirm = false;
                overwrite = MessageDialog.ConfirmLocalized(this.FindForm(), "Overwrite existing sessions?", "Confirmation", true, false);
              }
              if (overwrite)
                Directory.Delete(destDir, true);
              else
                continue;
            }
            // Only the files directly inside each session folder are copied, because subfolders
            // are not followed.
            DirectoryCopy(subdir.FullName, destDir, false);
            imported++;
          }
          // The count is also zero when every matching folder already existed and overwriting was
          // declined.
          if (imported == 0)
          {
            MessageDialog.AlertLocalized(this.FindForm(), "No sessions found in this folder");
            return;
          }
          MessageDialog.AlertLocalized(this.FindForm(), "{0} sessions imported", imported);          
        }
      }
    }

    IEnumerable<DirectoryInfo> GetImportFolders(DirectoryInfo dir)
    {
      var subdirs = dir.GetDirectories();
      // A folder with no subfolders is treated as one session. Otherwise only its direct children
      // are checked, one level deep, and the folder itself is not.
      if (subdirs.Length == 0)
      {
        // dir is session folder - root selected
        if (IsValidSessionFolderName(dir.Name))
          yield return dir;
      }
      else
      {
        // dir is storage folder
        foreach (var subdir in subdirs)
        {
          if (IsValidSessionFolderName(subdir.Name))
            yield return subdir;
        }
      }
    }

    bool IsValidSessionFolderName(string folderName)
    {
      DateTime dt;
      // The name must match the twelve-character pattern exactly under the invariant culture, so
      // extra characters or an impossible date or time make it invalid.
      return DateTime.TryParseExact(folderName, "yyddMMHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt);
    }

    void btExport_Click(object sender, EventArgs e)
    {
      if (sessionsListView.SelectedObjects.Count <= 0)
        return;
      try
      {
        Export(new List<SessionDescription>(sessionsListView.SelectedObjects));
      }
      catch (UnauthorizedAccessException x)
      {
        MessageDialog.AlertLocalized(this.FindForm(), "Unauthorized access error during export: {0}", x.Message);
      }
      catch (IOException x)
      {
        MessageDialog.AlertLocalized(this.FindForm(), "IO error during export: {0}", x.Message);
      }
    }

    static void Export(List<SessionDescription> selection)
    {            
      var folderBrowserDialog = new FolderBrowserDialog();
      folderBrowserDialog.Description = "Select target folder";
      using (var dlg = folderBrowserDialog)
      {
        if (dlg.ShowDialog() != DialogResult.OK)
          return;

        // If Export already exists, the first free numbered name is used: with Export and Export1
        // present, n ends at 2 and the path becomes Export2.
        string expPath = dlg.SelectedPath + @"\Export";
        if (Directory.Exists(expPath))
        {
          int n = 1;
          while (Directory.Exists(expPath + n.ToString()))
            n++;
          expPath += n.ToString();
        }

        // Each session goes into a subfolder named by its Folder value, and sessions copied before
        // a failure stay in place.
        foreach (var s in selection)
          DirectoryCopy(s.FullPath, Path.Combine(expPath, s.Folder), false);
      }
    }

    static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
    {
      // Get the subdirectories for the specified directory.
      var dir = new DirectoryInfo(sourceDirName);
      var dirs = dir.GetDirectories();

      if (!dir.Exists)
      {
        throw new DirectoryNotFoundException(
            "Source directory does not exist or could not be found: "
            + sourceDirName);
      }

      // If the destination directory doesn't exist, create it.
      if (!Directory.Exists(destDirName))
      {
        Directory.CreateDirectory(destDirName);
      }

      // Get the files in the directory and copy them to the new location.
      var files = dir.GetFiles();
      foreach (var file in files)
      {
        string tempPath = Path.Combine(destDirName, file.Name);
        // Overwrite is false, so an existing file at the target makes CopyTo throw IOException,
        // which the import and export handlers catch.
        file.CopyTo(tempPath, false);
      }

      // If copying subdirectories, copy them and their contents to new location.
      if (copySubDirs)
      {
        foreach (var subdir in dirs)
        {
          string tempPath = Path.Combine(destDirName, subdir.Name);
          DirectoryCopy(subdir.FullName, tempPath, copySubDirs);
        }
      }
    }

    /// <summary>
    /// Disposes the designer container that holds the panel's components before the base control
    /// cleans up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new Container();
      var resources = new ComponentResourceManager(typeof(SessionsPanel));
      var sessionView1 = new SessionView();
      this.panelBottom = new Panel();
      this.btImport = new Button();
      this.btExport = new Button();
      this.sessionsListView = new SessionListView();
      this.btnRemove = new Button();
      this.panelBottom.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelBottom
      // 
      this.panelBottom.Controls.Add(this.btImport);
      this.panelBottom.Controls.Add(this.btExport);
      this.panelBottom.Controls.Add(this.btnRemove);
      resources.ApplyResources(this.panelBottom, "panelBottom");
      this.panelBottom.Name = "panelBottom";
      // 
      // btImport
      // 
      resources.ApplyResources(this.btImport, "btImport");
      this.btImport.Name = "btImport";
      this.btImport.UseVisualStyleBackColor = true;
      this.btImport.Click += new EventHandler(btImport_Click);
      // 
      // btExport
      // 
      resources.ApplyResources(this.btExport, "btExport");
      this.btExport.Name = "btExport";
      this.btExport.UseVisualStyleBackColor = true;
      this.btExport.Enabled = false;
      this.btExport.Click += new EventHandler(btExport_Click);
      // 
      // btnRemove
      // 
      resources.ApplyResources(this.btnRemove, "btnRemove");
      this.btnRemove.Name = "btnRemove";
      this.btnRemove.UseVisualStyleBackColor = true;
      this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
      // 
      // sessionsListView
      // 
      this.sessionsListView.AllowColumnReorder = true;
      this.sessionsListView.ColumnView = sessionView1;
      this.sessionsListView.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
      resources.ApplyResources(this.sessionsListView, "sessionsListView");
      this.sessionsListView.FullRowSelect = true;
      this.sessionsListView.HideSelection = false;
      this.sessionsListView.Name = "sessionsListView";
      this.sessionsListView.SelectedObject = null;
      this.sessionsListView.SortColumn = "SessionDescription";
      this.sessionsListView.SortReverse = false;
      this.sessionsListView.UseCompatibleStateImageBehavior = false;
      this.sessionsListView.View = View.Details;
      this.sessionsListView.VirtualMode = true;
      this.sessionsListView.SelectedObjectsChanged += new EventHandler(this.sessionsListView_OnSelectedObjectsChanged);
      // 
      // SessionsPanel
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = AutoScaleMode.Font;      
      this.Controls.Add(this.sessionsListView);
      this.Controls.Add(this.panelBottom);
      this.Name = "SessionsPanel";
      this.panelBottom.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    #endregion

    private IContainer components;
    private SessionListView sessionsListView;
    private Panel panelBottom;
    private Button btnRemove;
    private Button btImport;
    private Button btExport;
  }
}
