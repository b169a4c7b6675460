/*
 * Starts the trading application and configures it in order. It sets the culture and Windows
 * Forms, prepares the profile folders and points the shared globals at production endpoints. It
 * then builds the API client and hands control to the composed container's starter, which runs
 * MainForm. Order matters: InitProd must come before the URLs built from
 * LoginSettings._WebServerUrl, and labeling must be set before the BrandID checks and InitClient.
 * The stored culture and startup workspace are read before any window opens. The other Init
 * methods set the same globals for other environments.
 */
using BRIRETO.Clients.Trader.Classes;
using BRIRETO.Clients.Trader.Composition;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Dialogs;
using BRIRETO.Domain.Common;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Docking;
using LanguageExt;
using SimpleInjector;
using System;
using System.Threading;
using System.Windows.Forms;
using Tools = BRIRETO.Domain.Common.Tools;

namespace BRIRETO.Clients.Trader
{
	internal static class Program
	{
		[STAThread]
		private static void Main(string[] args)
		{
			// This fixed UI culture applies to everything up to SetStoredCulture, which can
			// replace it with the user's saved culture.
			Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.GetCultureInfo("en-US");
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.DoEvents();
			FolderInfo.InitializeProfileFolders(TraderLabeling.Instance.ShortAppTitle, "Prod 4.0", TraderLabeling.Instance.CompanyName);

            Global.TimeReleased = true;

			UIGlobal.SIPUrl = "https://api.tradeplatform.example/SIP/SIPService.svc";
			// A missing or unparseable "deferredEvents" setting falls back to true; for example
			// "false" gives false, while "abc" parses to nothing and gives true.
			UIGlobal.OptimizedEvents = Prelude.Optional(System.Configuration.ConfigurationManager.AppSettings["deferredEvents"]).Bind<bool>(Prelude.parseBool).IfNone(true);
			// This must run before the next two lines, because they append paths to _WebServerUrl.
			// Otherwise they would use whatever value the field held before.
			Program.InitProd();
			var cmdLineParams = Tools.CreateCommandLineParameters(args);
			// "-server host:port" points the client at another trading server (a local one for tests).
			if (cmdLineParams.TryGetValue("server", out var server))
			{
				Program.InitLocal(server);
			}
			UIGlobal.PerformanceAnalyzeServiceUrl = LoginSettings._WebServerUrl + "/PerformanceAnalyze/PerformanceAnalyzeService.svc";
			UIGlobal.AutochartistServiceUrl = LoginSettings._WebServerUrl + "/Autochartist/AutochartistService.svc";
			// The {0} placeholder is filled with the user name when the link is used.
			Classes.Config.Instance.Labeling.ChangePasswordLink = "https://myaccount.tradeplatform.example/Account/Login?username={0}&loginAction=1";
			UIGlobal.DataFeedEntitlementsUrl = "https://myaccount.tradeplatform.example/Account/MarketData";
			Global.Labeling = Classes.Config.Instance.Labeling;
			ChartStub.CopyrightEnabled = (Global.Labeling.BrandID == 0);
			if (Global.Labeling.BrandID == 0)
			{
				GlobalConfig.DefaultEntitledAssetClasses = AssetClasses.TrueMainstreamAssets;
			}
			// Because restart is required, a culture change takes full effect only after the next
			// launch.
			CultureManager.RequireRestart = true;
			CultureManager.SetStoredCulture(Classes.Config.Instance.StorageFilename);
			// The startup workspace is chosen from the parsed command-line parameters before the
			// window is created.
			UIGlobal.StartupWorkspace = WorkspaceHandlers.Instance.ReadWorkspace(cmdLineParams);
			// The client must exist in the globals before the container is composed and the form
			// starts.
			InitClient();
			var container = TraderCompositionRoot.Compose();
			// Verify throws on an invalid registration, so a misconfigured container fails here
			// rather than after the window opens.
			container.Verify();
			// An update check runs unless the command line contains the "do-not-check-update" key.
			container.GetInstance<Starter>().Run<MainForm, TraderErrorAlertHandler>(!cmdLineParams.ContainsKey("do-not-check-update"));
		}

		private static void InitProd()
		{
			LoginSettings._ServerHost = "prod.tradeplatform.example";
			LoginSettings._WebServerUrl = "https://prod.tradeplatform.example";
			UIGlobal.TradingEnvironment = "prod";
		}

		private static void InitLocal(string server)
		{
			var hostAndPort = server.Split(':');
			LoginSettings._ServerHost = hostAndPort[0];
			if (hostAndPort.Length > 1)
			{
				LoginSettings._ServerPort = int.Parse(hostAndPort[1]);
			}
			LoginSettings._WebServerUrl = "http://" + hostAndPort[0];
			DockForm.PlatformTypeHeaderAppendix = " LOCAL";
			UIGlobal.TradingEnvironment = "local";
		}

		private static void InitDemo()
		{
			LoginSettings._ServerHost = "sim.tradeplatform.example";
			LoginSettings._WebServerUrl = "https://sim.tradeplatform.example";
			DockForm.PlatformTypeHeaderAppendix = " DEMO";
			UIGlobal.TradingEnvironment = "sim";
		}

		private static void InitApiDev()
		{
			LoginSettings._ServerHost = "api.tradeplatform.example";
			LoginSettings._WebServerUrl = "https://api.tradeplatform.example";
			DockForm.PlatformTypeHeaderAppendix = " DEV";
			UIGlobal.TradingEnvironment = "api";
		}

		private static void InitDebug()
		{
			UIGlobal.SIPUrl = "http://dev-app06.internal.example:81/SIPService.svc";
			UIGlobal.PerformanceAnalyzeServiceUrl = "http://dev-app06.internal.example:83/PerformanceAnalyzeService.svc";
			UIGlobal.AutochartistServiceUrl = "http://dev-app06.internal.example:84/AutochartistService.svc";
			LoginSettings._ServerHost = "dev-app03.internal.example";
			LoginSettings._WebServerUrl = "http://dev-app06.internal.example/";
			UIGlobal.DataFeedEntitlementsUrl = "http://203.0.113.10:90/Account/MarketData";
			Classes.Config.Instance.Labeling.ChangePasswordLink = "http://203.0.113.11:82/Account/Login?username={0}&loginAction=1";
		}

		private static void InitClient()
		{
			var client = BRIRETO.Api.Internal.Impl.GFAdminApi.CreateAdminClient();

            // The lost-connection layer is added to the connection before any other client option
            // is set.
            client.Connection.AddLayer(new BRIRETO.Api.Internal.Impl.Layers.LostConnectionHandlingLayer());

            client.Logging.ReportExceptionsEnabled = true;
			client.Connection.SetBrandID(Global.Labeling.BrandID);
			client.Options.IsGreekCalculationEnabled = true;

            Global.Client = client;

            // The runner and the P&L subscriptions start only after the globals hold the client.
            new TalriTiaWinFormsRunner(Global.Client).Start();

            new PnlSubscriptionManager(client).Start();
		}
	}
}
