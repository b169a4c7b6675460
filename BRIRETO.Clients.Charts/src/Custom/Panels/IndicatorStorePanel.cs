/*
 * Shows a list of custom indicator packages from a web service and lets the user install, open the
 * link of, email, refresh and delete them. The packages sit in a shared store that is fetched on
 * first show when empty, and again after each login completed while the panel is shown. Installing
 * downloads the selected package, loads it, compiles it, refreshes the list and then checks the
 * entitlement date. An action list update handler enables each action from the current selection
 * and the service state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Utils;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Dialogs.Messages;
using ListView=System.Windows.Forms.ListView;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using Action = BRIRETO.WinForms.ActionList.Action;
using ActionGroup = BRIRETO.WinForms.ActionList.ActionGroup;
using LicenseManager = BRIRETO.Clients.Charts.Custom.Utils.LicenseManager;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    [BusinessPanel("Indicator Store",
    MultipleMode = MultipleMode.Single,
    SuperCategory = "Custom Indicators",
    ReleaseAutoShow = false,
    DefaultShowTools = true)]
    public class IndicatorStorePanel : QuickViewPanel<PackageInfoExtListView>
    {
        //-------------------------------------------------------------------------------
        //* Fields
        //-----------------------------------------------------------------------------
        private readonly ICompilePackage _compilePackage = BRIRETO.Clients.Charts.Composition.StaticAccess.CompilePackage;
        private readonly ILoadPackage _loadPackage = BRIRETO.Clients.Charts.Composition.StaticAccess.LoadPackage;
        /// <summary>
        /// The store comes from StaticAccess, so its Packages outlive this panel. OnShow relies on
        /// that to skip fetching when the store already holds packages.
        /// </summary>
        private readonly PackageInfoStore _packageInfoStore = StaticAccess.PackageInfoStore;
        private readonly CIWebServiceHelper _ciWebServiceHelper = StaticAccess.CIWebServiceHelper;
        /// <summary>
        /// LoadPackages is queued through this control's BeginInvoke rather than run inline.
        /// Requests from the login event, Refresh and Delete therefore run after their caller
        /// returns.
        /// </summary>
        private readonly InvokeControl _invokeControl = new InvokeControl();
        private IContainer components;
        private ActionGroup groupService;
        private Action actInstall;
        private Action actOpenURL;
        private Action actSendEmail;
        private Action actRefresh;
        private Action actDelete;

        //-----------------------------------------------------------------------------
        //* Constructors
        //-----------------------------------------------------------------------------
        public IndicatorStorePanel()
        {
            // Creates and wires the actions that actionList_Update later reads, so it must run
            // before the panel is shown.
            InitializeComponent();
        }

        //-----------------------------------------------------------------------------
        //* Properties
        //-----------------------------------------------------------------------------
        private ITalriTia Client
        {
            // May be null. Every use in this panel checks for null first.
            get { return Global.Client; }
        }

        //-------------------------------------------------------------
        //! <summary>OnShow.</summary>
        //*------------------------------------------------------------
        protected override void OnShow()
        {
            // After the base show, packages are fetched only when the shared store is empty, so
            // reopening the panel does not fetch again. Later fetches come from login and Refresh.
            base.OnShow();

            //--- Load list only on startup to avoid conflicts with Autolog
            if (_packageInfoStore.Packages.Count == 0) LoadPackages();

            // The handler is attached here and detached in OnHide, so only a shown panel reacts to
            // logins. If there is no client at show time, logins cause no reload until the panel
            // is shown again.
            if (Client != null)
            {
                Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
            }
            
            // Runs whether or not a fetch happened, so the list shows whatever the store holds.
            ListView.List.Reload();
        }

        //-------------------------------------------------------------
        //*------------------------------------------------------------
        protected override void OnHide()
        {
            if (Client != null)
            {
                Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
            }
        }

        //-------------------------------------------------------------
        //-------------------------------------------------------------
        private void TalriTia_OnLoginCompleted(ITalriTia client, LoginCompleteEventArgs _)
        {
            // The event arguments are not used. Every completed login simply queues a fresh fetch.
            BeginLoadPackages();
        }

        //-------------------------------------------------------------
        //! <summary>Removes all the current items from the IndicatorStore
        //!          and then populates it from the WebService.</summary>
        //-------------------------------------------------------------
        public void BeginLoadPackages()
        {
            _invokeControl.BeginInvoke(new System.Action(LoadPackages));
        }

        //-------------------------------------------------------------
        //! <summary>Removes all the current items from the IndicatorStore
        //!          and then populates it from the WebService.</summary>
        //-------------------------------------------------------------
        public void LoadPackages()
        {
            // When CanFetch is false nothing happens and the list is left as it is. A failed Fetch
            // is written to the chart log and not shown to the user.
            if (_packageInfoStore.CanFetch)
            {
                try
                {
                    _packageInfoStore.Fetch();
                }
                catch (Exception ex)
                {
                    StaticAccess.FileChartLogStorage.Add(new Logs.LogMessage(ex, "Indicator Store", null));
                }
            } 
        }

        //-------------------------------------------------------------
        //! <summary>actDownload_Click
        //*------------------------------------------------------------
        private void actDownload_Click(object sender, EventArgs e)
        {
                // The inner finally restores the cursor before the outer catch shows any alert, so
                // the error dialog appears with the normal cursor.
                Cursor oldCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    try
                    {
                        // actInstall is enabled only when something is selected, so under the
                        // update handler this is not null.
                        var packageInfo = ListView.SelectedObject;
                        // Each step feeds the next: download, then load, then compile. A failure
                        // at any step stops the rest and is reported as "Cannot download package",
                        // even when it happened in load or compile.
                        var package = _ciWebServiceHelper.Download(packageInfo);
                        var loadedPackage = _loadPackage.Load(package);
                        _compilePackage.CompileAll(loadedPackage);
				
                        // The list is refreshed after compiling so it reflects the newly installed
                        // package.
                        ListView.RefreshList();

                        //--- Check entitlement for this indicator
                        if (LicenseManager.Instance.Check(packageInfo.UserName, packageInfo.Name) < DateTime.Now)
                        {
                            // Reached when Check returns a date earlier than now for this user and
                            // package name. The package is already installed and compiled here, so
                            // only the prompt follows.
                            MessageDialog.AlertLocalized(this.FindForm(), "Please re-login to update the entitlement");
                        }
                    }
                    finally
                    {
                        this.Cursor = oldCursor;
                    }
                }
                catch (Exception ex)
                {
                    MessageDialog.AlertLocalized(this.FindForm(), "Cannot download package: {0}", ex.Message);
                }
        }

        //-------------------------------------------------------------
        //* Selected Properties
        //*------------------------------------------------------------
        private PackageInfo Selected
        {
            // Same as SelectedObject. It is null when no row is selected.
            get { return ListView.SelectedObject; }
        }

        //-------------------------------------------------------------
        //*------------------------------------------------------------
        private void actionList_Update(object sender, EventArgs e)
        {
            var packageInfo = Selected;
            actInstall.Enabled = packageInfo != null;
            actOpenURL.Enabled = packageInfo != null && !string.IsNullOrEmpty(packageInfo.URL);
            actSendEmail.Enabled = packageInfo != null && !string.IsNullOrEmpty(packageInfo.ContactEmail);
            // Refresh depends only on the static IsReady, not on the selection.
            actRefresh.Enabled = CIWebServiceHelper.IsReady;
            // Delete needs a selected package whose Alias equals the helper's DBAlias, and either
            // its UserName equals the current Username or the client defines "AutoLiqRules". For
            // example, a matching alias with another user's name and no client leaves Delete
            // disabled.
            actDelete.Enabled = packageInfo != null && packageInfo.Alias == _ciWebServiceHelper.DBAlias
                                && (packageInfo.UserName == CIWebServiceHelper.Username 
                                   || (Client != null && Client.Properties.IsDefined("AutoLiqRules")));
        }

        //-------------------------------------------------------------
        //*------------------------------------------------------------
        private void actOpenURL_Click(object sender, EventArgs e)
        {
            // Runs only when the action is enabled, which requires a selection with a non-empty
            // URL.
            Tools.OpenLink(ListView.SelectedObject.URL);
        }

        //-------------------------------------------------------------
        //*------------------------------------------------------------
        private void actSendEmail_Click(object sender, EventArgs e)
        {
            var package = Selected;
            // UrlEncode turns spaces into "+", which are replaced with "%20". For a name of "My
            // Pack" the subject becomes "CustomIndicators%20Package%20My%20Pack".
            Tools.OpenLink("mailto:" + package.ContactEmail +
                "?subject=CustomIndicators%20Package%20" +
                System.Web.HttpUtility.UrlEncode(package.Name).Replace("+", "%20")
            );
        }

        //-------------------------------------------------------------
        //*------------------------------------------------------------
        private void actRefresh_Click(object sender, EventArgs e)
        {
            // Uses the queued load, so CanFetch still decides whether anything is fetched.
            BeginLoadPackages();
        }

        //-------------------------------------------------------------
        //*------------------------------------------------------------
        private void actDelete_Click(object sender, EventArgs e)
        {
            var package = Selected;
            // Nothing is removed unless the user confirms.
            if (MessageDialog.Confirm(this.FindForm(),
                                      Resources.Localize("Are you sure you want to delete package {0} from the Store?", package.Name),
                                      Resources.Localize("Delete"),
                                      true))
            {
                try
                {
                    // The list is reloaded only after Remove returns. If Remove throws, no reload
                    // is queued and the error is shown instead.
                    _ciWebServiceHelper.Remove(package);
                    // Just reread the complete list again.
                    BeginLoadPackages();
                }
                catch (Exception ex)
                {
                    MessageDialog.AlertLocalized(this.FindForm(), "Cannot remove the package: {0}", ex.Message);
                }
            }
        }

        //-------------------------------------------------------------
        //* Component Designer generated code
        //*------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            // Frees the designer container's components, then lets the base panel dispose its own.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the five actions and puts them in groupService in the order install, open link,
        /// email, refresh, delete, then wires their Click handlers, with actInstall going to
        /// actDownload_Click. actionList and imageList are not declared here, so they belong to the
        /// base panel. The list is set to single selection, which the handlers rely on when they
        /// read one SelectedObject.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(IndicatorStorePanel));
            this.groupService = new ActionGroup();
            this.actInstall = new Action();
            this.actOpenURL = new Action();
            this.actSendEmail = new Action();
            this.actRefresh = new Action();
            this.actDelete = new Action();
            ((ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            this.ListView.MultiSelect = false;
            this.ListView.SmallImageList = imageList;
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupService);
            this.actionList.Update += actionList_Update;
            // 
            // imageList
            // 
            this.imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream"));
            this.imageList.Images.SetKeyName(0, "Symbol Check.png");
            this.imageList.Images.SetKeyName(1, "Symbol Refresh.png");
            // 
            // groupService
            // 
            this.groupService.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actInstall,
            this.actOpenURL,
            this.actSendEmail,
            this.actRefresh,
            this.actDelete});
            this.groupService.Name = "groupService";
            resources.ApplyResources(this.groupService, "groupService");
            // 
            // actInstall
            // 
            this.actInstall.Image = ((System.Drawing.Image)(resources.GetObject("actInstall.Image")));
            this.actInstall.IntroductionDate = new System.DateTime(2008, 9, 5, 10, 2, 51, 546);
            this.actInstall.Name = "actInstall";
            resources.ApplyResources(this.actInstall, "actInstall");
            this.actInstall.Click += this.actDownload_Click;
            // 
            // actOpenURL
            // 
            this.actOpenURL.Image = ((System.Drawing.Image)(resources.GetObject("actOpenURL.Image")));
            this.actOpenURL.IntroductionDate = new System.DateTime(2008, 9, 5, 11, 34, 18, 921);
            this.actOpenURL.Name = "actOpenURL";
            resources.ApplyResources(this.actOpenURL, "actOpenURL");
            this.actOpenURL.Click += this.actOpenURL_Click;
            // 
            // actSendEmail
            // 
            this.actSendEmail.Image = ((System.Drawing.Image)(resources.GetObject("actSendEmail.Image")));
            this.actSendEmail.IntroductionDate = new System.DateTime(2008, 9, 5, 11, 35, 21, 265);
            this.actSendEmail.Name = "actSendEmail";
            resources.ApplyResources(this.actSendEmail, "actSendEmail");
            this.actSendEmail.Click += this.actSendEmail_Click;
            // 
            // actRefresh
            // 
            this.actRefresh.Image = ((System.Drawing.Image)(resources.GetObject("actRefresh.Image")));
            this.actRefresh.IntroductionDate = new System.DateTime(2008, 9, 5, 11, 59, 13, 703);
            this.actRefresh.Name = "actRefresh";
            resources.ApplyResources(this.actRefresh, "actRefresh");
            this.actRefresh.Click += this.actRefresh_Click;
            // 
            // actDelete
            // 
            this.actDelete.Image = ((System.Drawing.Image)(resources.GetObject("actDelete.Image")));
            this.actDelete.IntroductionDate = new System.DateTime(2008, 9, 5, 13, 52, 5, 15);
            this.actDelete.Name = "actDelete";
            resources.ApplyResources(this.actDelete, "actDelete");
            this.actDelete.Click += this.actDelete_Click;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "IndicatorStorePanel";
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
