/*
 * Handles the main window's menu actions, status-bar labels and clock timer. Most handlers flip a
 * flag in GlobalConfig or another settings object, open a modal dialog, or create or activate a
 * docked panel through ViewManager.Manager. Export and import share the sfdExportXML and
 * ofdImportXml dialogs: each caller sets the dialog Title first, then ExportSettings or
 * ImportSettings shows it and does the work. The status-bar traffic light keeps the last icon name
 * in _lastColor, so the image changes only when the state colour changes. PrepareToolboxLinks
 * builds menu items and actions at run time from the configured toolbox links and inserts them
 * into the Help and Tools menus.
 */
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Internal;
using BRIRETO.Clients.DdeApi.Classes;
using BRIRETO.Clients.Trader;
using BRIRETO.Clients.Trader.Classes;
using BRIRETO.Clients.Trader.Dialogs;
using BRIRETO.Clients.Trader.Panels;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Strategy.Management;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Dialogs.ContinuousContractRules;
using BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit;
using BRIRETO.Clients.WinForms.Dialogs.LoggedInUsers;
using BRIRETO.Clients.WinForms.Dialogs.Messages;
using BRIRETO.Clients.WinForms.Dialogs.PeriodicMailNotification;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Dialogs.TaskManager;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Panels.Dom;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.Clients.WinForms.Panels.Positions;
using BRIRETO.Clients.WinForms.Panels.Turbo;
using BRIRETO.Clients.WinForms.Web_References.AutochartistService;
using BRIRETO.Common;
using BRIRETO.Domain.Common;
using BRIRETO.Filtering.Filters;
using BRIRETO.SimpleInjector;
using BRIRETO.WinForms;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using SimpleInjector;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Config = BRIRETO.Clients.Trader.Classes.Config;

namespace BRIRETO.Clients.Trader
{
   using Hub = BRIRETO.Clients.WinForms.Classes.Hub;
   using Tools = BRIRETO.WinForms.Classes.Tools;
   using Action = BRIRETO.WinForms.ActionList.Action;

   using ShowWebPage = BRIRETO.Clients.Trader.Dialogs.ShowWebPage;
   using System.Runtime.InteropServices;

   public partial class MainForm : Form, IUpdateMinSize
   {
      #region Multiasset account 

      /// <summary>
      /// Builds a comma-separated list of display names. For each asset class in the fixed order
      /// equity/futures, crypto, forex, the first matching account is listed, and any remaining
      /// accounts follow in their original order. Example: [Forex A, Equity B, Crypto C, Equity D]
      /// gives "B, C, A, D".
      /// </summary>
      private string MultiassetAccountToString(IMultiAssetAccountOrBlock value)
      {
         var orderingProperty = new[]
         {
            AssetClasses.EquityAndFutures,
            AssetClasses.Crypto,
            AssetClasses.Forex
         };

         // Works on a copy, so the removals below leave value.AccountOrBlocks untouched.
         var list = new List<IAccountOrBlock>(value.AccountOrBlocks);
         var ordered = new List<string>();
         foreach (var ac in orderingProperty)
         {
            // Find takes only the first match for the class. A second account of the same class
            // stays in the list and goes to the tail.
            var aob = list.Find(aob => aob.GetAssetClass() == ac);
            if (aob != null)
            {
               ordered.Add(aob.DisplayName);
               list.Remove(aob);
            }
         }

         // Leftovers keep their original relative order.
         list.ForEach(aob => ordered.Add(aob.DisplayName));

         return string.Join(", ", ordered);
      }

      #endregion


      //Action handlers
      #region 

      private static void UpdateCheckMark<TPanelType>(Action action) where TPanelType : BasePanel
      {
         // Looks only at the first visible panel of the type. The action is checked only if that
         // panel exists, is on screen and is Visible.
         var visiblePanel = ViewManager.Manager.GetFirstVisible<TPanelType>();
         action.Checked = visiblePanel != null && ViewManager.IsOnScreen(visiblePanel) && visiblePanel.Visible;
      }

      void actClearAfterSubmit_Click(object sender, EventArgs e)
      {
         GlobalConfig.ClearOrder = !GlobalConfig.ClearOrder;
      }

      void actConfNewOrder_Click(object sender, EventArgs e)
      {
         GlobalConfig.Alerts.ConfirmationOrder = !GlobalConfig.Alerts.ConfirmationOrder;
      }

      void actConfCancelOrder_Click(object sender, EventArgs e)
      {
         GlobalConfig.Alerts.CancelOrder = !GlobalConfig.Alerts.CancelOrder;
      }

      void actConfExitAtMkt_Click(object sender, EventArgs e)
      {
         GlobalConfig.Alerts.ExitAtMkt = !GlobalConfig.Alerts.ExitAtMkt;
      }

      void actConfClearTurbo_Click(object sender, EventArgs e)
      {
         GlobalConfig.Alerts.ConfirmationClearTurbo = !GlobalConfig.Alerts.ConfirmationClearTurbo;
      }

      void actNotifyNewFill_Click(object sender, EventArgs e)
      {
         var presentation = GlobalConfig.AlertPresentations[EventType.FillReceived];
         // Toggles between popup and no presentation. Any other current level, such as a sound
         // level, becomes PopupMessage.
         presentation.Level = presentation.Level == PresentationLevel.PopupMessage ? PresentationLevel.NoPresentation : PresentationLevel.PopupMessage;
      }

      void actNotifyCmdFailed_Click(object sender, EventArgs e)
      {
         var modifyFailedPresentation = GlobalConfig.AlertPresentations[EventType.ModifyFailed];
         modifyFailedPresentation.Level = modifyFailedPresentation.Level == PresentationLevel.PopupMessage ? PresentationLevel.NoPresentation : PresentationLevel.PopupMessage;
         // One menu item drives both events: CancelFailed is overwritten with the new ModifyFailed
         // level, even if it differed before.
         GlobalConfig.AlertPresentations[EventType.CancelFailed].Level = modifyFailedPresentation.Level;
      }

      private void actOrderDefaults_Click(object sender, EventArgs e)
      {
         // The dialog gets GlobalConfig.OrderDefaults directly and returns no result here. Any
         // changes are whatever the dialog applies to that object.
         using var dialog = new DefaultOrderDialog(GlobalConfig.OrderDefaults);
         dialog.ShowDialog();
      }

      void actPositions_Click(object sender, EventArgs e)
      {
         ViewManager.Manager.Activate<PositionsPanel>();
      }

      void actSoundAlerts_Click(object sender, EventArgs e)
      {
         var filter = new BasicAlertFilter();
         var requiredLevels = new[] { PresentationLevel.NoPresentation, PresentationLevel.PopupMessage };
         // The filter and the two required levels are passed to the manager along with the mail
         // settings used for notifications.
         using var dialog = new SoundAlertsManager(GlobalConfig.AlertPresentations, filter, requiredLevels, Config.Instance.MailSettings);
         dialog.ShowDialog();
      }

      void actTurboOrder_Click(object sender, EventArgs e)
      {
         ViewManager.Manager.Activate<TurboOrderPanel>();
      }

      void actQuickStart_Click(object sender, EventArgs e)
      {
         using var dialog = new QuickStartDialog(GlobalConfig.OpenQuickStart_3_5_12);
         dialog.ShowDialog();
         // The dialog's choice is written back however the dialog was closed.
         GlobalConfig.OpenQuickStart_3_5_12 = dialog.OpenQuickStart;
      }

      void actContactUs_Click(object sender, EventArgs e)
      {
         Tools.OpenLink(Labeling.ContactUsUrl);
      }

      void actAbout_Click(object sender, EventArgs e)
      {
         using var dialog = new AboutDialog();
         dialog.ShowDialog();
      }

      /// <summary>
      /// Each of these three properties returns the first visible panel of its type, or null when
      /// none is shown, which is why callers use ?.
      /// </summary>
      CompletedOrderListPanel CompletedOrderListPanel
      {
         get
         {
            return ViewManager.Manager.GetFirstVisible<CompletedOrderListPanel>();
         }
      }

      OpenedOrderListPanel OpenedOrderListPanel
      {
         get
         {
            return ViewManager.Manager.GetFirstVisible<OpenedOrderListPanel>();
         }
      }

      PositionsPanel PositionsPanel
      {
         get
         {
            return ViewManager.Manager.GetFirstVisible<PositionsPanel>();
         }
      }

      void actShowCancelled_Click(object sender, EventArgs e)
      {
         // Does nothing when no completed-orders panel is visible.
         CompletedOrderListPanel?.actCancelledOrders.Execute();
      }

      void actShowRejected_Click(object sender, EventArgs e)
      {
         CompletedOrderListPanel?.actRejectedOrders.Execute();
      }

      void showAccountsToolStripMenuItem_Click(object sender, EventArgs e)
      {
         // Shows the account submenu as a popup at the mouse cursor. OwnerItem is detached while
         // it opens and reattached afterwards, so the menu hierarchy stays intact.
         var dropDownMenu = selectAccountToolStripMenuItem.DropDown as ToolStripDropDownMenu;
         var ownerItem = dropDownMenu.OwnerItem;
         dropDownMenu.OwnerItem = null;
         dropDownMenu.Show(Control.MousePosition);
         dropDownMenu.OwnerItem = ownerItem;
      }

      void actShortcuts_Click(object sender, EventArgs e)
      {
         ShortcutManagerForm.Execute(actionList);
      }

      #endregion

      #region IUpdateMinSize

      public void UpdateMinSize()
      {
         // The minimum size is the window's non-client border plus the workspace minimum, and for
         // height also the menu and status strips. Example: Width 1000, client width 984,
         // workspace minimum 400 gives 416. Math.Max keeps the result from going negative.
         MinimumSize = new Size(
            Math.Max(0, Width - ClientRectangle.Width + workspaceContainer.MinimumSize.Width),
            Math.Max(0, Height - ClientRectangle.Height + menuStrip1.Height + statusStrip1.Height + workspaceContainer.MinimumSize.Height));
      }

      #endregion

      void timerClock_Tick(object sender, EventArgs e)
      {
         // "G" shows the date and long time, "T" shows the long time only, both in the current
         // culture.
         lbClock.Text = DateTime.Now.ToString(ShouldShowFullDate ? "G" : "T");
         // The replay label appears only while connected and with market replay enabled.
         lbMarketReplay.Visible = ConnectionApi.IsConnected && MarketReplayEnabled;
         UpdateChatStatusImage();
      }

      void actExportXML_Click(object sender, EventArgs e)
      {
         sfdExportXML.Title = Resources.Localize("Export Settings");
         ExportSettings();
      }

      void ExportSettings()
      {
         if (sfdExportXML.ShowDialogOnTop() == DialogResult.OK)
         {
            // Blanks the last login name during the save, which keeps it out of the exported file.
            // The finally block restores it even when the save throws.
            string restoreLogin = LoginSettings.LastUserName;
            LoginSettings.LastUserName = string.Empty;
            try
            {
               SaveConfiguration(sfdExportXML.FileName);
            }
            catch (Exception ex)
            {
               // Save errors are shown to the user, not rethrown.
               MessageDialog.AlertLocalized(FindForm(), "Cannot save configuration file: {0}", ex.Message);
            }
            finally
            {
               LoginSettings.LastUserName = restoreLogin;
            }
         }
      }

      void actImportXML_Click(object sender, EventArgs e)
      {
         ofdImportXml.Title = Resources.Localize("Import Settings");
         ImportSettings();
      }

      void ImportSettings()
      {
         if (ofdImportXml.ShowDialogOnTop() == DialogResult.OK)
         {
            try
            {
               // A layout file goes to ImportLayout. Any other file is loaded as a full
               // configuration, and the import-layout suggestion is turned off.
               if (LayoutFile.IsLayoutFile(ofdImportXml.FileName))
               {
                  ViewManager.Manager.ImportLayout(ofdImportXml.FileName);
               }
               else
               {
                  LoadConfiguration(ofdImportXml.FileName, isStartupLoad: false);
                  GlobalConfig.SuggestImportLayout = false;
               }

               // Runs after either branch succeeds. It is skipped if loading throws.
               ViewManager.Manager.ShowAllWindows();
            }
            catch (Exception ex)
            {
               MessageDialog.AlertLocalized(FindForm(), "Cannot load configuration file: {0}", ex.Message);
            }
         }
      }

      void actAllowDDE_Click(object sender, EventArgs e)
      {
         // Flips the stored flag, then applies it to the DDE server and the menu check, so all
         // three agree.
         Storage.Get<DDEConfig>().AllowDDE = !Storage.Get<DDEConfig>().AllowDDE;
         _dde.Enabled = Storage.Get<DDEConfig>().AllowDDE;
         actAllowDDE.Checked = _dde.Enabled;
      }

      void actAllocBlockManager_Click(object sender, EventArgs e)
      {
         using (var form = new AllocationBlocksDialog())
            form.ShowDialog();
      }

      void actExportABs_Click(object sender, EventArgs e)
      {
         var blocks = MultiplyABSelectionDialog.Execute(out string pattern);
         // A null selection or an empty file pattern means the dialog was cancelled, so nothing is
         // exported.
         if (blocks != null && !string.IsNullOrEmpty(pattern))
         {
            AllocationBlocksStorage.Export(pattern, blocks.ToArray());
         }
      }

      void actImportABs_Click(object sender, EventArgs e)
      {
         // The filter string is localized, while the file types stay xml and csv.
         using var dialog = new OpenFileDialog() { DefaultExt = "xml", Filter = "Xml files (*.xml)|*.xml|CSV files (*.csv)|*.csv".Localize() };
         if (dialog.ShowDialogOnTop() == DialogResult.OK)
         {
            AllocationBlocksStorage.Import(dialog.FileName);
         }
      }

      void CheckTSStatus()
      {
         // Red is the default for every state other than Connecting (yellow) and Connected
         // (green).
         string ico = "red";
         switch (AutoXStub.State.Value)
         {
            case AutoXStub.StateAutoX.Connecting:
               ico = "yellow";
               break;
            case AutoXStub.StateAutoX.Connected:
               ico = "green";
               break;
         }
         SetPanelIcon(lbAutoX, ico);
      }

      private void TS_ActivationChanged(AutoXStub.StateAutoX state)
      {
         CheckTSStatus();
      }

      /// <summary>
      /// Holds the last icon name applied. It starts empty, so the first call always sets an image.
      /// </summary>
      private string _lastColor = string.Empty;
      void SetPanelIcon(ToolStripStatusLabel tssl, string iconname)
      {
         // _lastColor is updated before the image lookup, so a name with no image in the list is
         // not looked up again until a different name is set.
         if (_lastColor != iconname)
         {
            _lastColor = iconname;
            var img = imgTrafficLights.Images[iconname];
            if (img != null)
            {
               // The label gets its own Bitmap copy instead of the image list's instance.
               var bmp = img.Clone() as Bitmap;
               tssl.Image = bmp;
            }
         }
      }

      private void tsslTradeStation_DoubleClick(object sender, EventArgs e)
      {
         // Double-click: Disabled or Disconnected enables; Connected disables; Connecting and
         // Enabled are ignored.
         switch (AutoXStub.State.Value)
         {
            case AutoXStub.StateAutoX.Disabled:
            case AutoXStub.StateAutoX.Disconnected:
               AutoXStub.State.Value = AutoXStub.StateAutoX.Enabled;
               break;
            case AutoXStub.StateAutoX.Connected:
               AutoXStub.State.Value = AutoXStub.StateAutoX.Disabled;
               break;
         }
      }

      #region Order entry tickets

      private void actOCOOrder_Click(object sender, EventArgs e)
      {
         this.ActivateOrderEntry(sender, UITicketType.OCO);
      }

      private void actOSOOrder_Click(object sender, EventArgs e)
      {
         this.ActivateOrderEntry(sender, UITicketType.OSO);
      }

      private void actAbbrOrder_Click(object sender, EventArgs e)
      {
         this.ActivateOrderEntry(sender, UITicketType.Standard);
      }

      private void actCompoundOrder_Click(object sender, EventArgs e)
      {
         this.ActivateOrderEntry(sender, UITicketType.Complex);
      }

      private void actOptionsOrder_Click(object sender, EventArgs e)
      {
         this.ActivateOrderEntry(sender, UITicketType.UDS);
      }

      /// <summary>
      /// Finds which top-level menu the clicked item came from. Items under the File menu open a
      /// new OrderEntry panel; anything else, including a sender that is not an Action, activates
      /// one through the view manager.
      /// </summary>
      private void ActivateOrderEntry(object sender, UITicketType uITicketType)
      {
         var action = sender as global::BRIRETO.WinForms.ActionList.Action;
         var drpdownItem = action?.GetExecuteOwner() as ToolStripItem;
         var topMenuItem = MainForm.GetTopMenuItem(drpdownItem);

         bool isCreateNewPanel = topMenuItem == this.fileToolStripMenuItem;

         var panel = isCreateNewPanel ? NewPanel<OrderEntry>() : ViewManager.Manager.Activate<OrderEntry>();

         // Either path can yield null, for example when the view created is not an OrderEntry;
         // then no ticket is set.
         if (panel == null)
         {
            return;
         }

         panel.SetActiveTicket(uITicketType);
      }

      /// <summary>
      /// Walks OwnerItem links up to the item with no owner. A null input returns null.
      /// </summary>
      private static ToolStripItem GetTopMenuItem(ToolStripItem mi)
      {
         if (mi?.OwnerItem == null)
         {
            return mi;
         }

         return MainForm.GetTopMenuItem(mi.OwnerItem);
      }

      #endregion

      void PrepareTutorials()
      {
         // Any non-zero brand hides the tutorials menu and all actions beneath it.
         if (Config.Instance.Labeling.BrandID != 0)
         {
            tutorialsToolStripMenuItem.Visible = false;
            HideActions(tutorialsToolStripMenuItem);
         }
      }

      void PrepareResearchAndIdeas()
      {
         // The Tag carries the request type for the shared research action handler.
         actAutochartistCompletedPatterns.Tag = AutochartistRequestType.CompletedPatterns;
         actAutochartistEmergingPatterns.Tag = AutochartistRequestType.EmergingPatterns;
         actAutochartistTradeIdeas.Tag = AutochartistRequestType.TradeIdeas;
      }

      /// <summary>
      /// Hides the action bound to the item, then recurses into its children. Every drop-down item
      /// must be a ToolStripMenuItem, because the foreach casts each one.
      /// </summary>
      void HideActions(ToolStripMenuItem parentItem)
      {
         var action = actionList.Find(actionList.GetAction(parentItem));
         if (action != null)
            action.Visible = false;
         foreach (ToolStripMenuItem subItem in parentItem.DropDownItems)
            HideActions(subItem);
      }

      void actTutorialAction_Click(object sender, EventArgs e)
      {
         ShowWebPage.Show(url: "https://tutorials.example/video-tutorials", caption: ((Action)sender).LocalizedText);
      }

      void actRemoteAssistance_Click(object sender, EventArgs e)
      {
         // A non-empty support address without "@" is treated as a link and opened instead of
         // starting built-in remote assistance.
         if (!string.IsNullOrEmpty(Config.Instance.Labeling.RemoteSupportEmail)
         && !Config.Instance.Labeling.RemoteSupportEmail.Contains("@"))
         {
            Tools.OpenLink(Config.Instance.Labeling.RemoteSupportEmail);
            return;
         }

         // Any failure, whether from the dialog or from starting the process, ends in the same
         // message.
         try
         {
            if (RemoteAssistanceDialog.ShowRemoteAssistance())
            {
               Process.Start(Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\rcimlby.exe", "-LaunchRA");
            }
         }
         catch
         {
            MessageBox.Show(this, Resources.Localize("Remote assistance is not available"));
         }
      }

      void actPositionTasks_Click(object sender, EventArgs e)
      {
         TaskManager.ShowManager();
      }

      void actAlertsManager_Click(object sender, EventArgs e)
      {
         PriceAlertsManagerPanel.ShowAlerts();
      }

      void actNotifyMail_Click(object sender, EventArgs e)
      {
         MailNotificationScheduler.ShowEditorDialog();
      }

      void actVisibleOrdersOnly_Click(object sender, EventArgs e)
      {
         var s = GlobalConfig.Alerts;
         s.VisibleOrdersOnlyNotification = !s.VisibleOrdersOnlyNotification;
      }

      #region New links

      void actReleaseNotes_Click(object sender, EventArgs e)
      {
         Tools.OpenLink(TraderLabeling.Instance.ReleaseNotesUrl);
      }

      void actNewFeatures_Click(object sender, EventArgs e)
      {
         Tools.OpenLink(TraderLabeling.Instance.NewFeaturesUrl);
      }

      #endregion

      private void actDailyLossLimit_Click(object _, EventArgs __)
      {
         // Follows the selected multi-asset account, its first account, then its Account.
         // ValueUnsafe yields null when any step is missing, so the form may receive null.
         DailyLossManager.Instance.ShowDailyLossForm(
             Prelude.Optional(Hub.Accounts.SelectedMultiAssetAob.Value)
             .Bind(maAob => maAob.First)
             .Bind(aob => Prelude.Optional(aob.Account))
             .ValueUnsafe());
      }

     

      /// <summary>
      /// Backed by the menu item's check state, so the timer's clock format follows the menu.
      /// </summary>
      bool ShouldShowFullDate
      {
         get
         {
            return showFullDateToolStripMenuItem.Checked;
         }
         set
         {
            showFullDateToolStripMenuItem.Checked = value;
         }
      }

      void actSelectAccount_CaseDetails(Action sender, ActionCaseDetails details)
      {
         // Checked when a multi-asset account is selected and its Test accepts this case's
         // account. With nothing selected, the item is unchecked.
         details.Checked = Prelude.Optional(Hub.Accounts.SelectedMultiAssetAob.Value)
             .Where(maAob => maAob.Test(details.Case as IAccountOrBlock))
             .IsSome;
      }

      void PrepareToolboxLinks()
      {
         // Both insertion points sit one past their anchor items. If an anchor is missing, IndexOf
         // returns -1 and the index becomes 0.
         int helpAppendIdx = helpToolStripMenuItem.DropDownItems.IndexOf(toolStripMenuItemAfterVideo) + 1;
         int toolsAppendIdx = toolsToolStripMenuItem.DropDownItems.IndexOf(emailNotificationsToolStripMenuItem) + 1;

         int helpIndex = helpAppendIdx;
         int toolsIndex = toolsAppendIdx;

         foreach (ToolboxLink link in Config.Instance.Labeling.ToolBoxLinks)
         {
            // Skips links whose address is empty or whitespace, and links marked not accessible.
            if (string.IsNullOrEmpty(link.Link.Trim()) || !link.Accessible)
            {
               continue;
            }

            var action = new Action()
            {
               Name = link.Key.Trim(),
               Text = link.Title,
               Tag = link
            };
            var mi = new ToolStripMenuItem(action.LocalizedText);

            // The action's Tag holds the link, which ToolboxLinkClick reads back.
            action.Click += new EventHandler(ToolboxLinkClick);
            if (link.ToolsItem)
            {
               groupTools.Actions.Add(action);
               actionList.SetAction(mi, action.Name);
               // Pre-increment: the first tools link lands at toolsAppendIdx + 1. Example: anchor
               // at 5 gives toolsAppendIdx 6 and a first insert at 7, so toolsIndex always holds
               // the last inserted position.
               toolsToolStripMenuItem.DropDownItems.Insert(++toolsIndex, mi);
            }
            else
            {
               groupHelp.Actions.Add(action);
               actionList.SetAction(mi, action.Name);
               // Post-increment: the first help link lands at helpAppendIdx itself. Example:
               // anchor at 3 gives inserts at 4, 5, …, so helpIndex ends one past the last link.
               helpToolStripMenuItem.DropDownItems.Insert(helpIndex++, mi);
            }
         }

         // A separator is added only if at least one link went in. Placed at helpIndex, it follows
         // the last help link.
         if (helpIndex > helpAppendIdx)
            helpToolStripMenuItem.DropDownItems.Insert(helpIndex, new ToolStripSeparator()); 
         
         // ++toolsIndex moves one past the last tools link, so this separator also lands directly
         // after the inserted links.
         if (toolsIndex > toolsAppendIdx)
            toolsToolStripMenuItem.DropDownItems.Insert(++toolsIndex, new ToolStripSeparator());
      }

      static void ToolboxLinkClick(object sender, EventArgs e)
      {
         // The Tag was set to the ToolboxLink when the action was built.
         var link = (ToolboxLink)((Action)sender).Tag;
         // Each link chooses between the in-app browser dialog and the default external opener.
         if (link.UseInternalBrowser)
         {
            BRIRETO.WinForms.Dialogs.WebBrowserDialog.ViewLink(link.Link, link.Title, true);
         }
         else
         {
            Tools.OpenLink(link.Link);
         }
      }

      #region Historical quotes

      void actHistQuotes_Click(object sender, EventArgs e)
      {
         // Passes the selected contract as is, which may be null.
         HistoricalQuotesDialog.Execute(Hub.Instance.SelectedContract.Value);
      }
      
      #endregion

      void actNewQuotes_Click(object sender, EventArgs e)
      {
         NewPanel(typeof(QuoteListPanel));
      }

      void actNewDOM_Click(object sender, EventArgs e)
      {
         NewPanel(typeof(DOMPanel));
      }

      void actNewCharts_Click(object sender, EventArgs e)
      {
         ChartStub.CreateNewChart(null, false);
      }

      void actNewOptionChain_Click(object sender, EventArgs e)
      {
         var curContract = Hub.Instance.SelectedContract.Value;
         // Without a selected contract, an empty options-chain panel is docked. Otherwise a popup
         // opens for that contract.
         if (curContract == null)
         {
            NewPanel(typeof(OptionsChainPanel));
         }
         else
         {
            OptionsChainPanel.CreatePopup(curContract);
         }
      }

      void actNewTickStream_Click(object sender, EventArgs e)
      {
         var curContract = Hub.Instance.SelectedContract.Value;
         if (curContract == null)
         {
            // Same rule as the option chain: an empty panel without a contract, otherwise a stream
            // for the selected one.
            NewPanel(typeof(TickStreamPanel));
         }
         else
         {
            TickStreamPanel.Execute(curContract);
         }
      }

      /// <summary>
      /// A null type is ignored. New views open separately unless the caller says otherwise.
      /// </summary>
      static void NewPanel(Type panelType, bool separately = true)
      {
         if (panelType != null)
            ViewManager.Manager.CreateNewView(panelType, separately);
      }

      /// <summary>
      /// Returns null when the created view is not a T.
      /// </summary>
      static T NewPanel<T>() where T : BasePanel => ViewManager.Manager.CreateNewView(typeof(T), true) as T;

      void actSymbolLookup_Click(object sender, EventArgs e)
      {
         var contract = SymbolLookupForm.LookupSymbol();
         // A null result means the lookup produced no contract, so no order is filled in.
         if (contract != null)
         {
            OrderEntry.PopulateOrder(contract);
         }
      }

      void actResendABOrders_Click(object sender, EventArgs e)
      {
         GlobalConfig.SuggestToRecreateBlock = !GlobalConfig.SuggestToRecreateBlock;
      }

      void actCurSessions_Click(object sender, EventArgs e)
      {
         LoggedInUsersDialog.ShowLoggedUsers();
      }

      private void actSaveConfig_Click(object sender, EventArgs e)
      {
         SaveConfiguration(false);
      }

      void actRollback_Click(object sender, EventArgs e)
      {
         // Rollback runs only when Disconnect reports success.
         if (Disconnect()) _rollback.Execute();
      }

      void actConfModifyOrder_Click(object sender, EventArgs e)
      {
         GlobalConfig.Alerts.ConfirmationModify = !GlobalConfig.Alerts.ConfirmationModify;
      }

      void actRollConfig_Click(object sender, EventArgs e)
      {
         RollSettings.Execute();
      }

      private void actChangePassword_Click(object sender, EventArgs e)
      {
         PasswordExpiration.ShowChangePasswordPage(CurrentUser);
      }

      private void lbServerStrategies_Click(object sender, EventArgs e)
      {
         StrategyManager.Instance.ConfirmStrategiesExecution(false);
      }

      private void StrategyManagerExecutionSideConfirmed(object sender, EventArgs e)
      {
         RefreshStrategiesDisclaimer();
      }

      private void RefreshStrategiesDisclaimer()
      {
         // The disclaimer shows only while connected, when the server defines the
         // "ServerStrategies" property, and while strategy execution has not been confirmed.
         lbServerStrategies.Visible =
            ConnectionApi.IsConnected &&
            Client.Properties.IsDefined("ServerStrategies") &&
            !GlobalConfig.StrategySettings.ConfirmExecution;

         // The text follows ExecuteOnServer whether or not the label is visible.
         lbServerStrategies.Text = GlobalConfig.StrategySettings.ExecuteOnServer ? "Strategies: server-side" : "Strategies: client-side";
      }

      void actContinuousContractRules_Click(object sender, EventArgs e)
      {
         ShowContinuousContractRules.Show();
      }

      private void actBackupSettings_Click(object sender, EventArgs e)
      {
         try
         {
            // Layout saving is switched on only for this export, so a backup includes layouts. The
            // finally block switches it off even if the export throws.
            ViewManager.Manager.ShouldSaveLayouts = true;
            sfdExportXML.Title = Resources.Localize("Backup Settings");
            ExportSettings();
         }
         finally
         {
            ViewManager.Manager.ShouldSaveLayouts = false;
         }
      }

      private void actRestoreSettings_Click(object sender, EventArgs e)
      {
         // Restore is the same import path as Import Settings, only with a different dialog title.
         ofdImportXml.Title = Resources.Localize("Restore Settings");
         ImportSettings();
      }

      private void actNewWorkspace_Click(object sender, EventArgs e)
      {
         WorkspaceHandlers.Instance.NewWorkspace();
      }
   }
}
