/*
 * Menu and status-bar handlers for the main form, most of which pass straight through to shared
 * singletons: workspace file operations go to WorkspaceHandlers.Instance, panels open through
 * NewPanel or ViewManager.Manager, and toggles write to GlobalConfig. The current-workspace label
 * is rebuilt from WorkspaceHandlers state whenever that singleton raises its change event, and its
 * tooltip is set on hover and cleared when the mouse leaves. Some handlers forward to other
 * actions through Execute instead of repeating their logic.
 */
using BRIRETO.Api.Options;
using BRIRETO.Clients.Charts.Custom.Migration;
using BRIRETO.Clients.Trader.Classes;
using BRIRETO.Clients.Trader.Dialogs;
using BRIRETO.Clients.Trader.Panels;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Panels.AccountSummary;
using BRIRETO.Clients.WinForms.Panels.HeatMap;
using BRIRETO.Clients.WinForms.Web_References.AutochartistService;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Dialogs.Startup;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Action = BRIRETO.WinForms.ActionList.Action;
using LanguageExt;

namespace BRIRETO.Clients.Trader
{
	public partial class MainForm : Form, IUpdateMinSize
	{
		#region MainForm - Actions
        
		private void actOpenWorkspace_Click(object sender, EventArgs e)
        {
			WorkspaceHandlers.Instance.OpenWorkspace();
		}

		private void actSaveWorkspace_Click(object sender, EventArgs e)
        {
			WorkspaceHandlers.Instance.SaveWorkspace(true);
		}

		private void actSaveWorkspaceAs_Click(object sender, EventArgs e)
        {
            WorkspaceHandlers.Instance.SaveAsWorkspace();
		}

		private void actRestoreDefaultLayout_Click(object sender, EventArgs e)
        {
		    WorkspaceHandlers.Instance.RestoreDefaultWorkspace();
		}

		private void actDownloadWorkspace_Click(object sender, EventArgs e)
        {
			WorkspaceHandlers.Instance.DownloadFromTORLAFEN();
		}

		private void actSendWorkspace_Click(object sender, EventArgs e)
        {
			WorkspaceHandlers.Instance.SendTo();
		}

		private void actActivateSnippingTool_Click(object sender, EventArgs e)
        {
            // Any exception from resolving or starting the executable is swallowed, so the user
            // sees the same fallback alert whether the file is missing or failed to launch.
            try
            {
                var path = System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.System),
                    @"SnippingTool.exe");
                if (System.IO.File.Exists(path))
                {
                    // Returning here is the only way to skip the alert below.
                    Process.Start(path);
                    return;
                }
            }
            catch { }
            MessageDialog.AlertLocalized(this.FindForm(), 
							"Your operating system does not support the Snipping Tool, please use Print Screen functionality.");
		}

		private void actEconomicCalendar_Click(object sender, EventArgs e)
        {
			ViewManager.Manager.CreateNewView(
                typeof(WinForms.Panels.EconomicCalendarPanel), true);
		}

        private void actAutochartist_Click(object sender, EventArgs e)
        {
            // The request type comes from the Tag of the Action that raised the click, so every
            // Action wired to this handler must carry an AutochartistRequestType tag or the cast
            // throws.
            AutochartistPanel.CreatePopup(
                (AutochartistRequestType)((Action)sender).Tag, 10);
        }
        #endregion

		#region MainForm - Actions YAC

		/// <summary>
		/// These three handlers run other actions through Execute, so any enabled-state or handler
		/// logic on those actions also applies here.
		/// </summary>
		private void actLoadSettings_Click(object sender, EventArgs e)
        {
			actImportXML.Execute();
		}

		private void actSaveSettings_Click(object sender, EventArgs e)
        {
			actSaveConfig.Execute();
		}

		private void actSaveSettingsAs_Click(object sender, EventArgs e)
        {
			actBackupSettings.Execute();
		}

		private void actConfirmAndNotify_Click(object sender, EventArgs e)
        {
			WinForms.Dialogs.ConfirmAndNotifyDialog.Execute();
		}

		private void actGlobalCrosshair_Click(object sender, EventArgs e)
        {
			GlobalConfig.ForceGlobalCrosshair = true;
		}

		private void actSelectCrosshair_Click(object sender, EventArgs e)
        {
			GlobalConfig.ForceGlobalCrosshair = false;
		}
		#endregion

		#region MainForm - OnClicks

		private void actNewWindow_Click(object sender, EventArgs e)
        {
            // The panel type is read from the Tag of the parent menu item that owns the clicked
            // item; if the owner is not a ToolStripMenuItem, nothing opens.
            ToolStripMenuItem menuItem = GetExecuteOwner<ToolStripMenuItem>(sender);
			if (menuItem != null)
                NewPanel(menuItem.OwnerItem.Tag as Type, true);
		}

		private void actNewTab_Click(object sender, EventArgs e)
        {
            // Identical to the new-window handler except for the false flag passed to NewPanel.
            ToolStripMenuItem menuItem = GetExecuteOwner<ToolStripMenuItem>(sender);
            if (menuItem != null)
                NewPanel(menuItem.OwnerItem.Tag as Type, false);
		}

        static T GetExecuteOwner<T>(object sender)
            where T: class
        {
            // Yields null when the sender is not an Action or its execute owner is not a T, which
            // callers treat as "do nothing".
            return (sender as Action)?.GetExecuteOwner() as T;
        }

        private void actNewChart_Click(object sender, EventArgs e)
        {
			actNewCharts.Execute();
		}

		private void actNewQuoteBoard_Click(object sender, EventArgs e)
        {
			NewPanel(typeof(WinForms.Panels.QuoteListPanel), false);
		}

		private void actSaveAtClose_Click(object sender, EventArgs e)
        {
			// Stores the inverse of the action's Checked value as it reads at the moment this
			// handler runs.
			GlobalConfig.WorkspacesSaveAtClose = !actSaveAtClose.Checked;
		}

		private void actClick_NewPanel(object sender, EventArgs e)
        {
            // The pattern match skips actions whose Tag is missing or is not a Type.
            if ((sender as Action)?.Tag is Type tag)
			    NewPanel(tag, true);
		}

		private void actFinancialNews_Click(object sender, EventArgs e)
        {
			WinForms.Panels.News.CreateView();
		}

		private void actAccountPLSummary_Click(object sender, EventArgs e)
        {
            ViewManager.Manager.Activate<AccountSummaryPanel>();
        }

		private void actDataFeedEntitlement_Click(object sender, EventArgs e)
        {
		    Global.ShowMarketDataPage();
		}
		private void lbCurrentWorkspace_DoubleClick(object sender, EventArgs e)
        {
		    var filepath = WorkspaceHandlers.Instance.CurrentFilename;
		    // Clipboard.SetText throws on a null or empty string, so the copy happens only when a
		    // workspace file is known.
		    if (!string.IsNullOrEmpty(filepath)) {
		        Clipboard.SetText(filepath);
		    }
		}

        private void Instance_WorkspaceChanged(object sender, EventArgs e)
        {
            OnWorkspaceChanged();
        }

        void OnWorkspaceChanged()
        {
            // For example, with a non-default workspace at C:\ws\trading.wsp the label becomes the
            // prefix followed by "trading.wsp"; a default workspace shows the localized word
            // "Default" instead of a file name.
            lbCurrentWorkspace.Text = _CurrentWorkspacePrefix
                + (WorkspaceHandlers.Instance.IsDefault
                       ? Resources.Localize("Default")
                       : Path.GetFileName(WorkspaceHandlers.Instance.CurrentFilename));
        }

        private void lbCurrentWorkspace_MouseEnter(object sender, EventArgs e)
        {
            // The tooltip belongs to the whole status strip, so it is cleared again on mouse
            // leave; the default workspace gets a null tooltip, and other workspaces get a path
            // shortened with a limit of 80 plus the hint text.
            toolTip1.SetToolTip(statusStrip1,
                WorkspaceHandlers.Instance.IsDefault
                ? null
                : BRIRETO.WinForms.Classes.Tools.ShortenPath(WorkspaceHandlers.Instance.CurrentFilename, 80) + _CurrentWorkspaceHint);
        }

        private void lbCurrentWorkspace_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(statusStrip1, null);
        }

        private void saveChartTemplateOnCloseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            GlobalConfig.Alerts.ConfirmationSaveChartTemplate = 
                !GlobalConfig.Alerts.ConfirmationSaveChartTemplate;
        }

        private void tradingToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            // The check runs each time the Trading menu opens, not once at startup.
            HidePerformanceAnalyzeIfUnavailable();
        }

        void HidePerformanceAnalyzeIfUnavailable()
        {
            // The item is only ever hidden here and never made visible again.
            if (IsChartsPluginAvailable())
                return;

            var analyzeMenuItem = GetPerformanceAnalyzeMenuItem();
            analyzeMenuItem.IfSome(item => item.Visible = false);
        }

        private Option<ToolStripMenuItem> GetPerformanceAnalyzeMenuItem()
        {
           // Find returns None when no drop-down item has that name, and IfSome then does nothing.
           return tradingToolStripMenuItem.DropDownItems
                .Cast<ToolStripMenuItem>()
                .Find(item => item.Name == nameof(performanceAnalyzeToolStripMenuItem));
        }

        bool IsChartsPluginAvailable()
        {
            // The charts plugin counts as present when its chart-creation delegate has been
            // assigned.
            return BRIRETO.Clients.WinForms.Classes.Global.ChartStub.CreateNewPresentationChart != null;
        }

        private void actHeatMap_Click(object sender, EventArgs e)
        {
            ViewManager.Manager.Activate<HeatMapPanel>();
        }

        private void actCustomIndicatorsMigrationNotes_Click(object sender, EventArgs e)
        {
            ShowMigrationNotes.Show();
        }

        private void actApiExamples_Click(object sender, EventArgs e)
        {
            ShowWebPage.Show("https://code.example/api-examples/", 
                ((Action)sender).LocalizedText);
        }
        #endregion

        private void actClientSideVolatility_Click(object sender, EventArgs e)
        {
            // The two volatility-source handlers set a fixed value rather than toggling, so
            // clicking either one again leaves the setting unchanged.
            GlobalConfig.OptionVolatilitySource = OptionVolatilitySource.Client;
        }

        private void actServerSideVolatility_Click(object sender, EventArgs e)
        {
            GlobalConfig.OptionVolatilitySource = OptionVolatilitySource.Server;
        }

        private void actUseInterpolatedVolatility_Click(object sender, EventArgs e)
        {
            // Unlike the source selection above, this setting flips on every click.
            GlobalConfig.UseInterpolatedVolatility = !GlobalConfig.UseInterpolatedVolatility;
        }

        protected override void Dispose(bool disposing)
        {
            // Managed members are disposed only on an explicit Dispose call; finalizer-driven
            // calls skip straight to the base.
            if (disposing)
            {
                // The event manager is disposed before the designer components, and the base form
                // is disposed last in both paths.
                _simpleEventManager.Dispose();
            if (components != null)
                components.Dispose();
            }
            base.Dispose(disposing);
        }
	}
}
