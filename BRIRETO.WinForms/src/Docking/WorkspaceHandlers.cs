using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Utils;
using BRIRETO.Utils.Windows;

namespace BRIRETO.WinForms.Docking
{
    public class WorkspaceHandlers
    {
        public static WorkspaceHandlers Instance = new WorkspaceHandlers();

        private const string NewLayoutStubName = "$new workspace$";

        public const string WorkspaceExtension = "wrk";

        private string _myTorlafenDocuments;

        public string MyTorlafenDocuments
        {
            get
            {
                if (String.IsNullOrEmpty(_myTorlafenDocuments) && UIGlobal.Labeling != null)
                {
                    _myTorlafenDocuments = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), UIGlobal.Labeling.ShortAppTitle);
                }
                return _myTorlafenDocuments;
            }
        }

        private string _CurrentFilename;

        private bool IsNewStub => NewLayoutStubName == CurrentFilename;

        public event EventHandler WorkspaceChanged;

        public bool IsDefault
        {
            get { return CurrentFilename == null || CurrentFilename == NewLayoutStubName; }
        }

        public string CurrentFilename
        {
            get { return _CurrentFilename; }
            internal set
            {
                if (_CurrentFilename != value) 
                {
                    _CurrentFilename = value;
                    var handler = WorkspaceChanged;
                    if (handler != null)
                        handler(this, EventArgs.Empty);
                }
            }
        }

        public string InitialDirectory
        {
            get 
            {
                if (!String.IsNullOrEmpty(CurrentFilename) && !IsNewStub)
                {
                    try
                    {
                        var path = Path.GetDirectoryName(CurrentFilename);
                        if (path != null && Directory.Exists(path))
                        {
                            return path;
                        }
                    }
                    catch
                    {}
                }

                return MyTorlafenDocuments;
            }
        }

        internal string DefaultLayout
        {
            get 
            {
                var layout = ViewManager.Manager.DefaultConfiguration.DocumentElement.SelectSingleNode("descendant::Layout");
                return layout == null ? "<root/>" : layout.OuterXml;
            }
        }
      
        // Saves the current layout here so it can be compared during close events.
        public string Savedlayout { get; set; }

        //Used to cancel saving a workspace when there is an unsave change.
        public bool NotSave { get; set; }

        private bool CheckSavedLayout()
        {
            // If layout not defined always return true.
            if (ViewManager.Manager.IsEmptyLayout)
                return true;

            // If we have not yet started with a default workspace, or 
            // contain no active documents, ignore
            if (String.IsNullOrEmpty(CurrentFilename))
                return true;

            bool yesSave = MessageDialog.ConfirmLocalized(OwnerStyle.LastFocused, "Would you like to save changes in workspace?", "Unsaved changes", true);
            if (yesSave)
            {
                return SaveWorkspace(true);
            }
            return true;
        }

        public void CheckChangeWorkspace(string filename, string alternativeFileName)
        {
            // Check to see if there is a change in the workspace when there is 'close' event.
            string layoutXml;
            try
            {
                if (String.IsNullOrEmpty(CurrentFilename) || !File.Exists(CurrentFilename))
                {
                    // Check to see if the startup specified filename on the command 
                    // line exists as a file. If it exists any other type of HTTP://query 
                    // entry point, it will use the alternative file.
                    if (!File.Exists(filename) && !String.IsNullOrEmpty(alternativeFileName) && File.Exists(alternativeFileName))
                    {
                        // Sets the file name to be saved as the
                        // alternativeFilename for shutdown
                        filename = alternativeFileName;
                    }
                    // checks to see if the file exist. The entry point can be set to a HTTP so that will not report the file. 
                    if (File.Exists(filename))
                    {
                        var doc = new XmlDocument();
                        doc.Load(filename);

                        var page = doc.FirstChild.SelectSingleNode(ViewManager.Manager.ViewManagerLayoutXmlNode) as XmlElement;

                        if (page != null)
                        {
                            // Save the viewmanager, so that it is not reference 
                            // to the object and can be used for comparing as a 'string'
                            layoutXml = page.OuterXml;
                            // Saves the layout so will be always up-to-date
                            Savedlayout = layoutXml;
                        }
                        else
                        {
                            return;
                        }
                    }
                    // if the file doesn't exist just return.
                    else
                    {
                        return;
                    }
                }
                // As long as we have a filename an it exists proceed to reading the workspace
                else if (File.Exists(CurrentFilename))
                {
                    // If workspace exists then read the workspace and send it to be compared to the layout. 
                    layoutXml = ReadWorkspace(Instance.CurrentFilename);
                }
                else
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            // Compares the layout with the saved layout and if it has changed ask the user if they want to save it. 
            if (layoutXml != ViewManager.Manager.Layout)
            {
                // Use 'true' instead of 'false' to include a 'cancel'  button.
                var save = MessageDialog.ConfirmLocalized(OwnerStyle.LastFocused, "Changes have been made, would you like to save them?", null, true, false, "");
                // Enables you to cancel out of closing the appliaction after set to 'cancel' on the dialog.
                NotSave = !save;
            }
        }

        public void NewWorkspace()
        {
            if (CheckSavedLayout())
            {
                ViewManager.Manager.ClearAll();
                CurrentFilename = NewLayoutStubName;
            }
        }

        public void RestoreDefaultWorkspace()
        {
            if (CheckSavedLayout())
            {
                ViewManager.Manager.Layout = DefaultLayout;
                ViewManager.Manager.Layouts.LastUsed = "Default"; // This LastUsed will be saved to the Setting.xml for restore default
                ViewManager.Manager.ShowAllWindows();

                // If a name is already passed from command line create a name so it uses the default and doesn't reuse previous setting
                if (!String.IsNullOrEmpty(CurrentFilename) && CurrentFilename != NewLayoutStubName)
                {
                    CurrentFilename = NewLayoutStubName;
                }
            }
        }

        public void OpenWorkspace()
        {
            if (CheckSavedLayout())
            {
                using (var dialog = new OpenFileDialog())
                {
                    dialog.Filter = WorkspaceOpenFileFilter + "|" + WorkspaceFileFilter;
                    dialog.Title = "Open Workspace".Localize();
                    dialog.DefaultExt = WorkspaceExtension;
                    dialog.InitialDirectory = InitialDirectory;
                    if (Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
                    {
                        try
                        {
                            var layout = new LayoutFile(dialog.FileName);
                            layout.Layout.LoadCurrent();
                            if (String.Equals(Path.GetExtension(dialog.FileName), "." + WorkspaceExtension, StringComparison.OrdinalIgnoreCase))
                            {
                                CurrentFilename = dialog.FileName;
                            }
                            else
                            {
                                CurrentFilename = NewLayoutStubName;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Cannot open workspace: {0}", ex.Message);
                        }
                    }
                }
            }
        }

        public bool SaveWorkspace(bool enforce)
        {
            // If NotSave is true (if changes were made and choose cancel not to save changes) don't save the workspace so you can exit without saving work space changes
            if (NotSave)
                return false;

            if (String.IsNullOrEmpty(CurrentFilename))
            {
                // In the case of returning from another entry point we don't want to force a prompt
                return enforce && SaveAsWorkspace();
            }
            else
            {
                return (!IsNewStub && SaveWorkspace(CurrentFilename))
                    || SaveAsWorkspace();
            }
        }

        public bool SaveAsWorkspace()
        {
            using (var dialog = new SaveFileDialog())
            {
                dialog.Filter = WorkspaceFileFilter;
                dialog.Title = "Save Workspace".Localize();
                dialog.DefaultExt = WorkspaceExtension;
                dialog.InitialDirectory = InitialDirectory;
                if (Tools.ShowDialogOnTop(dialog) == DialogResult.OK)
                {
                    return SaveWorkspace(dialog.FileName) || SaveAsWorkspace();
                }
                return false;
            }
        }

        private bool SaveWorkspace(string filename)
        {
            try
            {
                File.WriteAllText(filename, ViewManager.Manager.Layout);
                CurrentFilename = filename;
                return true;
            }
            catch (Exception ex)
            {
                MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Cannot save workspace: {0}", ex.Message);
            }
            return false;
        }

        public void DownloadFromTORLAFEN()
        {
            Tools.OpenLink(@"http://www.tradingvendor.example/trader/custom-layouts");
        }

        public string WorkspaceFileFilter
        {
            get { return "Workspace files|*.{0}|XML files|*.xml|All files|*.*".Localize(WorkspaceExtension); }
        }
        
        public string WorkspaceOpenFileFilter
        {
            get { return "Workspace and XML files|*.{0};*.xml".Localize(WorkspaceExtension); }
        }

        public bool ShouldBeSaveExternally
        {
            get 
            {
                return !String.IsNullOrEmpty(CurrentFilename)
                    && !IsNewStub;
            }
        }

        public void SendTo()
        {
            if (SaveWorkspace(true))
            {
                var fileName = CurrentFilename;
                var mailer = new MAPI();
                mailer.AddAttachment(fileName);

                mailer.SendMail(
                    UIGlobal.Labeling.AppTitle,
                    (UIGlobal.Labeling.AppTitle + " workspace file is attached.").Localize()
                );
            }
        }

        public string ReadWorkspace(string fileName)
        {

            if (File.Exists(fileName))
            {
                if (LayoutFile.IsLayoutFile(fileName)) 
                {
                    try
                    {
                        return File.ReadAllText(fileName);
                    }
                    catch
                    { }
                }
            }
            return null;
        }

        public string ReadWorkspace(Dictionary<string, string> cmdLineParameters, int index = 0)
        {
            var indexStr = index.ToString();
            if (!cmdLineParameters.ContainsKey(indexStr))
            {
                return null;
            }
            
            return ReadWorkspace(cmdLineParameters[indexStr]);

        }
    }
}
