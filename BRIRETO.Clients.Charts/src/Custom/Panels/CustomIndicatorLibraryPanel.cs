/*
 * Lists custom indicator and strategy sources and lets the user create, add, edit, rename, delete,
 * import, compile and deploy them, with a filter by kind. The constructor copies each service from
 * StaticAccess into readonly fields, and the action handlers call into them. actionList_Update
 * enables or disables actions from the current selection, the list contents, the clipboard and the
 * web service state. Compiles and deletes run inside ProgressDialog.Execute, and failures are
 * gathered into lists that are reported in one alert after Execute returns. The ShowIndicators and
 * ShowStrategies flags feed the Filter setter, which ANDs the nested ScopeFilter onto the list
 * filter when either flag is off. New items start as generated starter source opened through
 * CodeEditorPanel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.Dialogs.Rapid;
using BRIRETO.Clients.Charts.Custom.Dialogs;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Custom.Logs;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.WinForms.Panels;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Collections.Lists;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.Filtering.Filters;
using BRIRETO.SimpleInjector;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Docking;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.Controls;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.Clients.Charts.Profiles;
using LanguageExt;
using LanguageExt.SomeHelp;
using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
	[BusinessPanel("Custom Indicator Library", MultipleMode = MultipleMode.Single, SuperCategory = "Custom Indicators", ReleaseAutoShow = true, DefaultShowTools = true)]
	public class CustomIndicatorLibraryPanel : FilteredListPanel<CIRef, CIRefExtList, CIRefExtListView>
	{
		#region Consts and members

		/// <summary>
		/// These strings are both the menu text of the New action's cases and the keys that
		/// actNewIndicator_CaseClick compares against, so renaming one changes both the display and
		/// the dispatch.
		/// </summary>
		private const string RapidIndicator         = "Rapid Indicator";
	    private const string CSharpIndicator        = "C# Indicator";
	    private const string ELIndicator            = "EasyLanguage (tm) Indicator";
	    private const string CSharpStrategy         = "C# Strategy";
	    private const string ELStrategy             = "EasyLanguage (tm) Strategy";
		private const string NinjaScriptIndicator   = "NinjaScript (tm) Indicator";

        /// <summary>
        /// Every service below is assigned once in the constructor from StaticAccess and is not
        /// reassigned afterwards.
        /// </summary>
        private readonly IBuildTimeSeriesAssemblyAsync      _buildTimeSeriesAsync;
        private readonly IRaiseIndicatorListChangedEvent    _raiseIndicatorListChangedEvent;
        private readonly ITransientFactory<NinjaTraderIde>  _ninjaTraderFactory;
        private readonly ICreateTSIde                       _createTsIde;
        private readonly ITransientFactory<CSharpIde>       _cSharpIdeFactory;
        private readonly IEditCiRef                         _editCiRef;
        private readonly IDeleteCiRef                       _deleteCiRef;
        private readonly ICreateCiRef                       _createCiRef;
        private readonly IGetRapidPath                      _getRapidPath;
        private readonly IGetCiImportPath                   _getCiImportPath;
        private readonly IGetCompiledCiFolderPath           _getCompiledCiFolderPath;
        private readonly IGetLibraryPath                    _getLibraryPath;
		private readonly IGetDeployPath						_getDeployPath;
		private readonly IStorePackage						_storePackage;
		private readonly ICreateDeployPackageInfo			_createDeployPackageInfo;
		private readonly PackageInfoStore					_packageInfoStore;
		private readonly CIWebServiceHelper					_ciWebServiceHelper;
	    private readonly LogWriter                          _log;

	    #endregion Consts and members

		public CustomIndicatorLibraryPanel()
		{
			InitializeComponent();

            _log = new LogWriter(StaticAccess.FileChartLogStorage, this);

            _buildTimeSeriesAsync               = StaticAccess.BuildTimeSeriesAssemblyAsync;
            _raiseIndicatorListChangedEvent     = StaticAccess.RaiseIndicatorListChangedEvent;
            _ninjaTraderFactory                 = StaticAccess.NinjaTraderIdeFactory;
            _cSharpIdeFactory                   = StaticAccess.CSharpIdeFactory;
            _createTsIde                        = StaticAccess.CreateTsIde;
            _editCiRef                          = StaticAccess.EditCiRef;
            _deleteCiRef                        = StaticAccess.DeleteCiRef;
            _createCiRef                        = StaticAccess.CreateCiRef;
            _getRapidPath                       = StaticAccess.GetRapidPath;
            _getCiImportPath                    = StaticAccess.GetCiImportPath;
            _getCompiledCiFolderPath            = StaticAccess.GetCompiledCiFolderPath;
            _getLibraryPath                     = StaticAccess.GetLibraryPath;
			_getDeployPath						= StaticAccess.GetDeployPath;
			_storePackage						= StaticAccess.StorePackage;
			_createDeployPackageInfo			= StaticAccess.CreateDeployPackageInfo;
			_packageInfoStore					= StaticAccess.PackageInfoStore;
			_ciWebServiceHelper					= StaticAccess.CIWebServiceHelper;
        }

	    /// <summary>
	    /// Read by the Filter setter and toggled by actShowIndicators_Click; both flags start true,
	    /// which means no ScopeFilter is applied.
	    /// </summary>
	    [XmlSerializable]
		public bool ShowIndicators = true;

		[XmlSerializable]
		public bool ShowStrategies = true;

        /// <summary>
        /// Supplies the New action's cases in display order. The null entry between the indicator
        /// and strategy cases is ignored by actNewIndicator_CaseClick if it is ever clicked.
        /// </summary>
        private IEnumerable<object> NewStuffList
		{
			get
			{
				yield return RapidIndicator;
				yield return CSharpIndicator;
			    yield return ELIndicator;
				yield return null;
				yield return CSharpStrategy;
				yield return ELStrategy;
			}
		}

		#region Overrides

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In the designer, the cases and the import action's visibility are left alone.
            if (DesignMode)
                return;

            actNewIndicator.Cases                       = NewStuffList.ToArray();
			// The import action for .ntcs sources is shown only when
			// ChartConfig.Instance.LastNTScript is set.
			actImportNinjaTrader.Visible				= ChartConfig.Instance.LastNTScript;
        }

		public override string ShortTitle { get { return Attribute.Category + ". " + base.ShortTitle; } }

		public override Filter<CIRef> Filter
		{
			get { return base.Filter; }
			set
			{
				// When both flags are true, the incoming filter is passed through unchanged.
				// Otherwise it is narrowed. For example, with ShowIndicators false and
				// ShowStrategies true, the result is value AND ScopeFilter(false, true).
				base.Filter = (!ShowIndicators || !ShowStrategies)
				              	? value.And(new ScopeFilter(ShowIndicators, ShowStrategies))
				              	: value;
			}
		}

		#endregion Overrides

		#region Action Event Handlers

		private void actEdit_Click(object sender, EventArgs e)
		{
			// ToList snapshots the selection before each item is handed to Edit.
			ListView.SelectedObjects.ToList().ForEach(_editCiRef.Edit);
		}

		private void actRebuildAll_Click(object sender, EventArgs e)
		{
			PerformCompile(true);
		}

		private void actBuildSelected_Click(object sender, EventArgs e)
		{
			PerformCompile(false);
		}

		/// <summary>
		/// Compiles either every indicator or only the selected ones, inside a progress dialog.
		/// Failed names are reported in a single alert once the dialog has returned.
		/// </summary>
		private void PerformCompile(bool shouldCompileAll)
		{
			// Filled by the failure callback and read only after ProgressDialog.Execute returns.
			var failedIndicators = new SafeList<string>();

			ProgressDialog.Execute(
				pd =>
				{
					var initText        = Resources.Localize("Please wait until selected file(s) will be compiled{0}...");
					var progressText    = Resources.Localize(" ({0} of {1})");
					var updateText      = Resources.Localize(". Updating");

					pd.SetProgressText(string.Format(initText, string.Empty));

					// Picks the suffix for each step. With MaxProgress 10, steps taken while
					// Progress is below 8 get the count suffix, and the last two get the updating
					// suffix.
					Func<string>    getNextText = () => string.Format(initText, pd.Progress < pd.MaxProgress - 2 ? progressText : updateText);
					Action<CIRef, Option<CICompileError>>
									updateProgressAction = (ciRef, errors) => pd.DoStep(getNextText());
					// Called for each indicator that fails to build. It records the name, logs the
					// innermost exception if there is one, and still advances the progress bar so
					// the dialog can reach its maximum.
					Action<CIRef, Exception>
									notBuildAction = (ciRef, exception) =>
									                 {
									                 	failedIndicators.Add(ciRef.Name);
														_log.Error((exception.InnerException ?? exception).ToString());
														pd.DoStep(getNextText());
													 };

				    // The build call returns the number of items it will process. That number then
				    // becomes the dialog maximum, so the maximum is set only after the builds have
				    // been started.
				    var builtTimeSeriesCount = shouldCompileAll 
                        ? _buildTimeSeriesAsync.BuildAllAsync(updateProgressAction, notBuildAction) 
                        : _buildTimeSeriesAsync.BuildAsync(ListView.SelectedObjects.ToList(), updateProgressAction, notBuildAction);

					pd.SetMaximum(builtTimeSeriesCount);
				}
				);

			if(failedIndicators.Count > 0)
			{
				MessageDialog.AlertLocalized(FindForm(),
				                             "There are problems with the following custom indicator(s). Please check the Log for more information.\r\n\r\n{0}",
				                             string.Join("\r\n", failedIndicators.ToList().ToArray())
					);
			}
		}

        /// <summary>
        /// Starts a build with null callbacks, so neither progress nor failures are reported back
        /// to the panel.
        /// </summary>
        private void BuildAsync(CIRef ciRef, bool forceRebuild)
		{
			_buildTimeSeriesAsync.BuildAsync(ciRef, forceRebuild, null, null);
		}

		private void actionList_Update(object sender, EventArgs e)
		{
			// These four actions need a selection. actRename_Click reads SelectedObject without a
			// null check and relies on this.
			actRename.Enabled =
				actDelete.Enabled =
				actEdit.Enabled =
				actBuildSelected.Enabled = ListView.SelectedObject != null;

			actRebuildAll.Enabled = ListView.List.Any();
            // Clipboard access can throw, for example while another process holds the clipboard.
            // In that case the import action is simply disabled.
            try
            {
                actImportClipboard.Enabled = Clipboard.ContainsData(DataFormats.Text);
            }
            catch
            {
                actImportClipboard.Enabled = false;
            }

			actShowStrategies.Checked = ShowStrategies;
			actShowIndicators.Checked = ShowIndicators;

			// Deploy depends on the whole list being non-empty and on the static readiness of the
			// web service. The package itself is built from the selection only.
			actDeploy.Enabled			=	ListView.List.Any() && CIWebServiceHelper.IsReady;
		}

		private void _ListView_DoubleClick(object sender, EventArgs e)
		{
			actEdit.Execute();
		}

		private void actDelete_Click(object sender, EventArgs e)
		{
			// Question
			if (!MessageDialog.Confirm(
				FindForm(),
				Resources.Localize("Are you sure you want to delete selected file(s)?"),
				Resources.Localize("Delete Indicators"),
                true)
				)
				return;

			// Delete
		    var files = new SafeList<string>();

			// BeginUpdate and EndUpdate bracket the deletions so the list-changed notification is
			// raised around the whole batch. The finally block keeps EndUpdate paired with
			// BeginUpdate even if the dialog throws.
			_raiseIndicatorListChangedEvent.BeginUpdate();
			try
			{
				ProgressDialog.Execute(
					progressDialog =>
					{
						progressDialog.SetProgressText("Please wait until selected file(s) are deleted...");
						// Copies the selection so the loop does not iterate the live
						// SelectedObjects while items are being removed.
						var ciRefList = new List<CIRef>(ListView.SelectedObjects);
						progressDialog.SetMaximum(ciRefList.Count);

						foreach (var ciRef in ciRefList)
						{
							// Each deletion is queued on the thread pool and steps the dialog when
							// it finishes. The state argument carries the same CIRef, and its
							// FilePath is recorded when Delete returns false.
							ThreadPool.QueueUserWorkItem(
								(object state) =>
								{
									var kindCIRef = (CIRef)state;
									if (!_deleteCiRef.Delete(ciRef, false, true))
									{
										files.Add(kindCIRef.FilePath);
									}

									progressDialog.DoStep();
								}
								, ciRef
								);
						}
					}
					);
			}
			finally
			{
				_raiseIndicatorListChangedEvent.EndUpdate();
			}

			// Error
		    if (files.Count != 0)
		    {
		        MessageDialog.AlertLocalized(FindForm(), "Error deleting following files:\r\n{0}", string.Join("\r\n", files.ToList().ToArray()));
		    }
		}

		private void actImportTS_Click(object sender, EventArgs e)
		{
			// Show dialog
			importDlg.DefaultExt = "el";
			importDlg.Filter = "Import files (*.el)|*.el|Text files (*.txt)|*.txt|All files|*.*";
			importDlg.FileName = "";
			if (importDlg.ShowDialog() != DialogResult.OK) return;

			// Files with an .eld extension are rejected in any letter case. The null check on
			// GetExtension keeps ToLower from failing.
			if ((Path.GetExtension(importDlg.FileName) ?? "").ToLower() == ".eld")
			{
				MessageDialog.AlertLocalized(FindForm(), "ELD format is not supported. Please use plain text files");
				return;
			}

			// The chosen file is opened through CodeEditorPanel with a fresh indicator IDE from
			// _createTsIde.
			CodeEditorPanel.EditFile(importDlg.FileName, CreateTsIndicatorIde());
		}

		private void actImportNinjaTrader_Click(object sender, EventArgs e)
		{
			// Show dialog
			importDlg.DefaultExt = ".cs";
			importDlg.Filter = "Import files (*.cs)|*.cs|All files|*.*";
			importDlg.FileName = "";
			if (importDlg.ShowDialog() != DialogResult.OK) return;

			// The whole source is read and opened as text under a new name. For example,
			// C:\x\Foo.cs is opened as C:\x\Foo.ntcs, and the chosen file itself is left
			// untouched.
			using (var sr = new StreamReader(importDlg.FileName))
			{
			    var fileName = Path.ChangeExtension(importDlg.FileName, ".ntcs");
                if (string.IsNullOrEmpty(fileName))
                {
                    MessageDialog.AlertLocalized(FindForm(), "Cannot get a file name.");
                    return;
                }
                
                CodeEditorPanel.EditText(
					sr.ReadToEnd(),
                    fileName,
					_ninjaTraderFactory.Create()
				);
			}
		}

        private void actImportClipboard_Click(object sender, EventArgs e)
        {
            CodeEditorPanel.EditClipboard(CreateTsIndicatorIde());
        }

		private void actRename_Click(object sender, EventArgs e)
		{
			var ciRef = ListView.SelectedObject;
			string oldFileName = ciRef.Name;
            // A null result from the input box ends the rename, and so does an unchanged name.
            string fileName = InputBox.ExecuteLocalized("Rename Indicator File", "Please enter new name:", oldFileName);
			if (fileName == null) return;
			if (oldFileName == fileName) return;

			// Builds the target path as directory, new name, ".ci" for Rapid sources, and then the
			// original last extension. For example, Rapid C:\R\Old.ci.xml renamed to New becomes
			// C:\R\New.ci.xml, because GetExtension returns only ".xml".
			fileName = Path.GetDirectoryName(ciRef.FilePath) + "\\" + fileName;
			if (ciRef.Kind == SourceKind.Rapid)
				fileName += ".ci";
			fileName += Path.GetExtension(ciRef.FilePath);

			// An existing target is removed only after the user confirms, and a failed removal
			// aborts the rename.
			if (File.Exists(fileName))
			{
				if (MessageDialog.Confirm(
					FindForm(),
					Resources.Localize("File '{0}' exists already. Do you want to overwrite it?", fileName),
					Resources.Localize("Rename Indicator File"),
                    true)
					)
				{
					try
					{
						File.Delete(fileName);
					}
					catch
					{
						MessageDialog.AlertLocalized(FindForm(), "Cannot remove old file");
						return;
					}
				}
				else
					return;
			}

			try
			{
				// After a successful move, the old entry is passed to Delete with both flags true,
				// which differs from the false, true used by the delete action.
				File.Move(ciRef.FilePath, fileName);
				_deleteCiRef.Delete(ciRef, true, true);
			}
			catch
			{
				MessageDialog.AlertLocalized(FindForm(), "Cannot rename file");
				return;
			}
		}

		/// <summary>
		/// Copies each chosen file into the home folder for its kind and then builds the copy.
		/// </summary>
		private void actAddFile_Click(object sender, EventArgs e)
		{
			if (addFileDlg.ShowDialog() != DialogResult.OK) return;
			foreach (var filename in addFileDlg.FileNames)
			{
			    var ciRef = _createCiRef.Create(filename);
			    // Files that create a SourceKind.None reference are reported and skipped. Kinds
			    // for which GetHomeDir returns None are skipped without a message.
			    if (ciRef.Kind == SourceKind.None)
                {
                    MessageDialog.AlertLocalized(FindForm(), "Unsupported type: {0}", filename);
                    continue;
                }

			    GetHomeDir(ciRef).IfSome(homeDir =>
                {
                    // The home path and the file name are joined by plain concatenation, so this
                    // only works when the home path ends with a separator.
                    var newFilename = homeDir + Path.GetFileName(ciRef.FilePath);
                    if (File.Exists(newFilename))
                    {
                        // When the file already sits at its destination (compared
                        // case-insensitively), nothing is copied or rebuilt.
                        if (newFilename.ToLower() == filename.ToLower())
                            return;
                        if (!MessageDialog.Confirm(
                            FindForm(),
                            Resources.Localize("A file with the same name exists already. Do you want to overwrite it?"),
                            ciRef.Name,
                            true))
                            return;
                        try
                        {
                            File.Delete(newFilename);
                        }
                        catch
                        {
                            MessageDialog.AlertLocalized(FindForm(), "Cannot remove old file: {0}", newFilename);
                            return;
                        }
                    }
                    
                    try
                    {
                        File.Copy(ciRef.FilePath, newFilename, true);
                    }
                    catch
                    {
                        MessageDialog.AlertLocalized(FindForm(), "Cannot copy file to {0}", homeDir);
                        return;
                    }

                    var newCiRef = _createCiRef.Create(newFilename);
                    // Compiled modules are copied as they are. Every other kind is rebuilt with
                    // forceRebuild set.
                    if (newCiRef.Kind == SourceKind.Binary)
                        return; 
                    BuildAsync(newCiRef, true);
                });
            }
		}

        /// <summary>
        /// Maps a source kind to the folder it is kept in. DotNetCode and Package share the library
        /// path, and both ELImport kinds share the import path. Any other kind yields None.
        /// </summary>
        private Option<string> GetHomeDir(CIRef ciRef)
        {
            switch (ciRef.Kind)
            {
                case SourceKind.Rapid:
                    return _getRapidPath.Get().ToSome();

                case SourceKind.Binary:
                    return _getCompiledCiFolderPath.Get().ToSome();

                case SourceKind.DotNetCode:
                    return _getLibraryPath.Get().ToSome();

                case SourceKind.ELImport:
                case SourceKind.ELImportStrategy:
                    return _getCiImportPath.Get().ToSome();

                case SourceKind.Package:
                    return _getLibraryPath.Get().ToSome();

                default:
                    return Option<string>.None;
            }
        }

		/// <summary>
		/// Opens a code editor with starter source for the chosen language and kind. The null case
		/// and unknown case strings do nothing.
		/// </summary>
		private void actNewIndicator_CaseClick(Action sender, object Case)
		{
			if (Case == null) return;

			var caseStr = Case.ToString();

			// Start a new indicator in specified language
			actNewIndicator.SelectedCase = null;

		    if (caseStr == RapidIndicator)
            {
                RapidEditorForm.Execute();
            }
			else if (caseStr == CSharpIndicator)
			{
				// The single parameter keeps whatever name the Parameter constructor gives it, and
				// that name is spliced into the series formula "SMA(Close, <name>)".
				var def = new IndicatorPrototype
				          {
				          	Category    = "My Indicators",
				          	Formula     = "MyInd",
				          	Kind        = CodeKind.Expression,
				          	Name        = "MyIndicator",
				          	};

				var param = new IndicatorPrototype.Parameter();
				def.Parameters.Add(param);

				def.Series.Add(
					new IndicatorPrototype.SeriesDef(
						new SubseriesDef(
							"Value",
							new ChartStyle(SeriesChartType.Line, Color.Red)
							),
						"SMA(Close, " + param.Name + ")"
						)
					);

				using (var writer = new StringWriter())
				{
					GeneratePrototypeCS.Generate(writer, def);
					CodeEditorPanel.EditText(writer.ToString(), CreateCSharpIde());
				}
			}
            else if (caseStr == ELIndicator)
			{
				using (var writer = new StringWriter())
				{
					writer.WriteLine("Inputs: Window(15);");
					writer.WriteLine("Plot1(Average(Close, Window), \"Value\");");

					CodeEditorPanel.EditText(writer.ToString(), CreateTsIndicatorIde());
				}
			}
			else if (caseStr == CSharpStrategy)
			{
				// For the strategy, the series carries a complete Process override as its code
				// instead of a formula. That code refers to the Step parameter declared below with
				// default "4".
				var def = new IndicatorPrototype
				          {
				          	Kind		= CodeKind.Strategy,
				          	Name		= "MyStrategy",
				          	Formula		= "MyInd",
				          	};
				def.Parameters.Add(
					new IndicatorPrototype.Parameter { Name = "Step", Default = "4" }
					);

				def.Series.Add(
					new IndicatorPrototype.SeriesDef(
						new SubseriesDef { },
						@"		protected override void Process()
		{
			TradeEngine.EntryOrder(OrderSide.Buy, 1, OrderType.Stop, Close.Value + ContractInfo.TickSize * Step, ""stp"", SignalFlags.None);
			TradeEngine.ExitOrder(OrderSide.Sell, 1, OrderType.Market, 0, ""exit"", SignalFlags.None, string.Empty, false);
		}
"
						)
					);

				using (var writer = new StringWriter())
				{
					GeneratePrototypeCS.Generate(writer, def);
					CodeEditorPanel.EditText(writer.ToString(), CreateCSharpIde());
				}
			}
			else if (caseStr == ELStrategy)
			{
				var sw = new StringWriter();
				sw.WriteLine("Inputs: Window(15);");
				sw.WriteLine("Buy (\"MySignal\") 10 shares next bar at 1500 limit;");
				sw.WriteLine("Sell 10 shares next bar at Average(High, Window) + 1 limit;");

				var ide = CreateTsStrategyIde();
			    CodeEditorPanel.EditText(sw.ToString(), ide);
			}
		}

		private CSharpIde CreateCSharpIde()
		{
			return _cSharpIdeFactory.Create();
		}

		private TSIde CreateTsIndicatorIde()
		{
			return _createTsIde.CreateIndicatorIde();
		}

		private TSIde CreateTsStrategyIde()
		{
			return _createTsIde.CreateStrategyIde();
		}

		private void actShowIndicators_Click(object sender, EventArgs e)
		{
			ShowIndicators = !ShowIndicators;
			// The flag is toggled first and the filter is then rebuilt from FilterDescription.
			// Assigning it runs the Filter setter, which applies the new flag values.
			Filter = ((FilterDescription<CIRef>)FilterDescription).CreateFilter();
		}

		private void actShowStrategies_Click(object sender, EventArgs e)
		{
			ShowStrategies = !ShowStrategies;
			Filter = ((FilterDescription<CIRef>)FilterDescription).CreateFilter();
		}

		private void actDeploy_Click(object sender, EventArgs e)
		{
			try
			{
				// Builds a package from the selection and returns early if it has no entities. The
				// braces that follow only open a scope.
				var package = CIPackages.Package.Create(ListView.SelectedObjects);

                if (package.Entities.Count <= 0)
				    return;
                {
					package.DeveloperName = package.DeveloperID = Global.LoggedUserName;

					// The user can cancel in DeployPackageForm, and then nothing is stored or
					// uploaded.
					if (!DeployPackageForm.Execute(package, false))
						return;

					// The package is written as <deploy path><name>.cilib by plain concatenation
					// before it is uploaded.
					_storePackage.Store(package, _getDeployPath.Get() + package.Name + ".cilib");

					package.BrandID = PackageBrandIDStore.Get();

					var uploadPackage = _createDeployPackageInfo.Create(package);
					// If the store already has a package with this name, its ID is copied onto the
					// upload info.
					_packageInfoStore.Find(package.Name).IfSome(existingPackageInfo => uploadPackage.ID = existingPackageInfo.ID);

					try
					{
						_ciWebServiceHelper.UploadPackage(uploadPackage);
						// Refreshing the package store is posted through BeginInvoke on a new
						// InvokeControl, so it runs later instead of inside this handler.
						new InvokeControl().BeginInvoke(new System.Action(_packageInfoStore.Fetch));

						MessageDialog.AlertLocalized(FindForm(), "Package has been deployed");
					}
					catch (Exception ex)
					{
						// Upload failures are reported here. Failures from building, the form or
						// storing reach the outer catch with a different message.
						MessageDialog.AlertLocalized(FindForm(), "Cannot deploy the package: {0}", ex.Message);
					}
				}
			}
			catch (Exception ex)
			{
				MessageDialog.AlertLocalized(FindForm(), "Cannot build the package: {0}", ex.Message);
			}
		}

		private void actShowStore_Click(object sender, EventArgs e)
		{
			ViewManager.Manager.Activate<IndicatorStorePanel>();
		}

		#endregion Action Event Handlers

		#region ScopeFilter

		private class ScopeFilter : Filter<CIRef>
		{
			private readonly bool _showIndicator;
			private readonly bool _showStrategies;

			/// <summary>
			/// Initializes a new instance of the <see cref="ScopeFilter"/> class.
			/// </summary>
			/// <param name="showIndicator">if set to <c>true</c> show indicator.</param>
			/// <param name="showStrategies">if set to <c>true</c> show strategies.</param>
			public ScopeFilter(bool showIndicator, bool showStrategies)
			{
				_showIndicator = showIndicator;
				_showStrategies = showStrategies;
			}

			public override bool Test(CIRef item)
			{
				// DotNetCode and Binary items always pass, whatever the flags are set to.
				if (item.Kind == SourceKind.DotNetCode ||
				    item.Kind == SourceKind.Binary)
					return true;

				// Items of kind NinjaTrader pass when LastNTScript is set. When it is not set,
				// they fall through to the flag test below.
				if (ChartConfig.Instance.LastNTScript &&
                    item.Kind == SourceKind.NinjaTrader)
                    return true;

				// && binds tighter than ||, so an item passes either as an ELImportStrategy while
				// strategies are shown, or as any other kind while indicators are shown. With both
				// flags false, only the kinds already accepted above remain.
				return _showStrategies && 
                    item.Kind == SourceKind.ELImportStrategy || 
                    _showIndicator && 
                    item.Kind != SourceKind.ELImportStrategy;
			}
		}

		#endregion ScopeFilter

		#region Visual Components

		#region Dispose

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer Generated Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomIndicatorLibraryPanel));
            this.groupEdit = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actNewIndicator = new BRIRETO.WinForms.ActionList.Action();
            this.actAddFile = new BRIRETO.WinForms.ActionList.Action();
            this.actEdit = new BRIRETO.WinForms.ActionList.Action();
            this.actRename = new BRIRETO.WinForms.ActionList.Action();
            this.actDelete = new BRIRETO.WinForms.ActionList.Action();
            this.actImportTS = new BRIRETO.WinForms.ActionList.Action();
            this.actImportNinjaTrader = new BRIRETO.WinForms.ActionList.Action();
            this.actImportClipboard = new BRIRETO.WinForms.ActionList.Action();
            this.groupBuild = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actBuildSelected = new BRIRETO.WinForms.ActionList.Action();
            this.actRebuildAll = new BRIRETO.WinForms.ActionList.Action();
            this.importDlg = new System.Windows.Forms.OpenFileDialog();
            this.addFileDlg = new System.Windows.Forms.OpenFileDialog();
            this.groupFilter = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actShowIndicators = new BRIRETO.WinForms.ActionList.Action();
            this.actShowStrategies = new BRIRETO.WinForms.ActionList.Action();
            this.groupStore = new BRIRETO.WinForms.ActionList.ActionGroup();
            this.actDeploy = new BRIRETO.WinForms.ActionList.Action();
            this.actShowStore = new BRIRETO.WinForms.ActionList.Action();
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
            this.SuspendLayout();
            // 
            // ListView
            // 
            resources.ApplyResources(this.ListView, "ListView");
            this.ListView.Size = new System.Drawing.Size(432, 263);
            this.ListView.SmallImageList = this.imageList;
            this.ListView.DoubleClick += new System.EventHandler(this._ListView_DoubleClick);
            // 
            // actionList
            // 
            this.actionList.ActionGroups.Add(this.groupEdit);
            this.actionList.ActionGroups.Add(this.groupBuild);
            this.actionList.ActionGroups.Add(this.groupFilter);
            this.actionList.ActionGroups.Add(this.groupStore);
            this.actionList.Update += new System.EventHandler(this.actionList_Update);
            // 
            // groupEdit
            // 
            resources.ApplyResources(this.groupEdit, "groupEdit");
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "Symbol Error.png");
            this.imageList.Images.SetKeyName(1, "FunctionHS.png");
            this.imageList.Images.SetKeyName(2, "HtmlBalanceBracesHS.png");
            this.imageList.Images.SetKeyName(3, "Navigation 2 Down Right.png");
            this.imageList.Images.SetKeyName(4, "Symbol Warning.png");
            this.imageList.Images.SetKeyName(5, "Folder Secure.png");
            // 
            // groupEdit
            // 
            this.groupEdit.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actNewIndicator,
            this.actAddFile,
            this.actEdit,
            this.actRename,
            this.actDelete,
            this.actImportTS,
            this.actImportNinjaTrader,
            this.actImportClipboard});
            this.groupEdit.Name = "groupEdit";
            this.groupEdit.Text = "Edit";
            // 
            // actNewIndicator
            // 
            this.actNewIndicator.HasCases = true;
            this.actNewIndicator.Image = ((System.Drawing.Image)(resources.GetObject("actNewIndicator.Image")));
            this.actNewIndicator.IntroductionDate = new System.DateTime(((long)(0)));
            this.actNewIndicator.Name = "actNewIndicator";
            resources.ApplyResources(this.actNewIndicator, "actNewIndicator");
            this.actNewIndicator.Text = "New";
            this.actNewIndicator.ToolTipText = "Create a new indicator";
            this.actNewIndicator.CaseClick += new BRIRETO.WinForms.ActionList.CaseEventHandler(this.actNewIndicator_CaseClick);
            // 
            // actAddFile
            // 
            this.actAddFile.Image = ((System.Drawing.Image)(resources.GetObject("actAddFile.Image")));
            this.actAddFile.IntroductionDate = new System.DateTime(2008, 2, 13, 11, 22, 3, 31);
            this.actAddFile.Name = "actAddFile";
            resources.ApplyResources(this.actAddFile, "actAddFile");
            this.actAddFile.Text = "Add File";
            this.actAddFile.ToolTipText = "Add file with indicator or strategy script (rapid, C# or EasyLanguage) or compiled" +
    " module";
            this.actAddFile.Click += new System.EventHandler(this.actAddFile_Click);
            // 
            // actEdit
            // 
            this.actEdit.Image = ((System.Drawing.Image)(resources.GetObject("actEdit.Image")));
            this.actEdit.IntroductionDate = new System.DateTime(((long)(0)));
            this.actEdit.Name = "actEdit";
            resources.ApplyResources(this.actEdit, "actEdit");
            this.actEdit.Text = "Edit";
            this.actEdit.ToolTipText = "Edit source code of the indicator";
            this.actEdit.Click += new System.EventHandler(this.actEdit_Click);
            // 
            // actRename
            // 
            this.actRename.Image = ((System.Drawing.Image)(resources.GetObject("actRename.Image")));
            this.actRename.IntroductionDate = new System.DateTime(((long)(0)));
            this.actRename.Name = "actRename";
            resources.ApplyResources(this.actRename, "actRename");
            this.actRename.Text = "Rename";
            this.actRename.Click += new System.EventHandler(this.actRename_Click);
            // 
            // actDelete
            // 
            this.actDelete.Image = ((System.Drawing.Image)(resources.GetObject("actDelete.Image")));
            this.actDelete.IntroductionDate = new System.DateTime(((long)(0)));
            this.actDelete.Name = "actDelete";
            resources.ApplyResources(this.actDelete, "actDelete");
            this.actDelete.Text = "Delete";
            this.actDelete.Click += new System.EventHandler(this.actDelete_Click);
            // 
            // actImportTS
            // 
            this.actImportTS.Image = ((System.Drawing.Image)(resources.GetObject("actImportTS.Image")));
            this.actImportTS.IntroductionDate = new System.DateTime(((long)(0)));
            this.actImportTS.Name = "actImportTS";
            resources.ApplyResources(this.actImportTS, "actImportTS");
            this.actImportTS.Text = "Import from File";
            this.actImportTS.ToolTipText = "Import an EasyLanguage indicator from file";
            this.actImportTS.Click += new System.EventHandler(this.actImportTS_Click);
            // 
            // actImportNinjaTrader
            // 
            this.actImportNinjaTrader.Image = ((System.Drawing.Image)(resources.GetObject("actImportTS.Image")));
            this.actImportNinjaTrader.IntroductionDate = new System.DateTime(((long)(0)));
            this.actImportNinjaTrader.Name = "actImportNinjaTrader";
            resources.ApplyResources(this.actImportNinjaTrader, "actImportNinjaTrader");
            this.actImportNinjaTrader.Text = "Import from NinjaTrader";
            this.actImportNinjaTrader.ToolTipText = "Import a NinjaTrader indicator from file";
            this.actImportNinjaTrader.Click += new System.EventHandler(this.actImportNinjaTrader_Click);
            // 
            // actImportClipboard
            // 
            this.actImportClipboard.Image = ((System.Drawing.Image)(resources.GetObject("actImportClipboard.Image")));
            this.actImportClipboard.IntroductionDate = new System.DateTime(((long)(0)));
            this.actImportClipboard.Name = "actImportClipboard";
            resources.ApplyResources(this.actImportClipboard, "actImportClipboard");
            this.actImportClipboard.Text = "Import from Clipboard";
            this.actImportClipboard.ToolTipText = "Import an EasyLanguage indicator from clipboard";
            this.actImportClipboard.Click += new System.EventHandler(this.actImportClipboard_Click);
            // 
            // groupBuild
            // 
            this.groupBuild.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actBuildSelected,
            this.actRebuildAll});
            this.groupBuild.Name = "groupBuild";
            resources.ApplyResources(this.groupBuild, "groupBuild");
            this.groupBuild.Text = "Build";
            // 
            // actBuildSelected
            // 
            this.actBuildSelected.Image = ((System.Drawing.Image)(resources.GetObject("actBuildSelected.Image")));
            this.actBuildSelected.IntroductionDate = new System.DateTime(((long)(0)));
            this.actBuildSelected.Name = "actBuildSelected";
            resources.ApplyResources(this.actBuildSelected, "actBuildSelected");
            this.actBuildSelected.Text = "Compile";
            this.actBuildSelected.ToolTipText = "Compile selected indicators";
            this.actBuildSelected.Click += new System.EventHandler(this.actBuildSelected_Click);
            // 
            // actRebuildAll
            // 
            this.actRebuildAll.Image = ((System.Drawing.Image)(resources.GetObject("actRebuildAll.Image")));
            this.actRebuildAll.IntroductionDate = new System.DateTime(((long)(0)));
            this.actRebuildAll.Name = "actRebuildAll";
            resources.ApplyResources(this.actRebuildAll, "actRebuildAll");
            this.actRebuildAll.Text = "Compile All";
            this.actRebuildAll.ToolTipText = "Compile all indicators";
            this.actRebuildAll.Click += new System.EventHandler(this.actRebuildAll_Click);
            // 
            // addFileDlg
            // 
            this.addFileDlg.AddExtension = false;
            this.addFileDlg.Filter = "Rapid Indicators (*.ci.xml)|*.ci.xml|C# Indicators (*.cs)|*.cs|EasyLanguage Indica" +
    "tors (*.el)|*.el|EasyLanguage Strategies (*.elts)|*.elts|Packages (*.cilib)|*.cil" +
    "ib|Compiled Modules (*.dll)|*.dll";
            this.addFileDlg.Multiselect = true;
            this.addFileDlg.SupportMultiDottedExtensions = true;
            this.addFileDlg.Title = "Add Indicator/Strategy Files";
            // 
            // groupFilter
            // 
            this.groupFilter.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actShowIndicators,
            this.actShowStrategies});
            this.groupFilter.Name = "groupFilter";
            this.groupFilter.Text = "Filter";
            resources.ApplyResources(this.groupFilter, "groupFilter");
            // 
            // actShowIndicators
            // 
            this.actShowIndicators.Image = ((System.Drawing.Image)(resources.GetObject("actShowIndicators.Image")));
            this.actShowIndicators.IntroductionDate = new System.DateTime(2008, 5, 14, 11, 15, 27, 140);
            this.actShowIndicators.Name = "actShowIndicators";
            resources.ApplyResources(this.actShowIndicators, "actShowIndicators");
            this.actShowIndicators.Text = "Show Indicators";
            this.actShowIndicators.Click += new System.EventHandler(this.actShowIndicators_Click);
            // 
            // actShowStrategies
            // 
            this.actShowStrategies.Image = ((System.Drawing.Image)(resources.GetObject("actShowStrategies.Image")));
            this.actShowStrategies.IntroductionDate = new System.DateTime(2008, 5, 14, 11, 15, 5, 62);
            this.actShowStrategies.Name = "actShowStrategies";
            resources.ApplyResources(this.actShowStrategies, "actShowStrategies");
            this.actShowStrategies.Text = "Show Strategies";
            this.actShowStrategies.Click += new System.EventHandler(this.actShowStrategies_Click);
            // 
            // groupStore
            // 
            this.groupStore.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actDeploy,
            this.actShowStore});
            this.groupStore.Name = "groupStore";
            this.groupStore.Text = "Store";
            // 
            // actDeploy
            // 
            this.actDeploy.Image = ((System.Drawing.Image)(resources.GetObject("actDeploy.Image")));
            this.actDeploy.IntroductionDate = new System.DateTime(2008, 8, 14, 11, 3, 17, 609);
            this.actDeploy.Name = "actDeploy";
            resources.ApplyResources(this.actDeploy, "actDeploy");
            this.actDeploy.Text = "Deploy";
            this.actDeploy.Click += new System.EventHandler(this.actDeploy_Click);
            // 
            // actShowStore
            // 
            this.actShowStore.Image = ((System.Drawing.Image)(resources.GetObject("actShowStore.Image")));
            this.actShowStore.IntroductionDate = new System.DateTime(2008, 9, 5, 14, 42, 55, 500);
            this.actShowStore.Name = "actShowStore";
            resources.ApplyResources(this.groupStore, "groupStore");
            this.actShowStore.Text = "Show Indicator Store";
            this.actShowStore.Click += new System.EventHandler(this.actShowStore_Click);
            // 
            // CustomIndicatorLibraryPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Name = "CustomIndicatorLibraryPanel";
            this.Size = new System.Drawing.Size(432, 276);
            ((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

	    private IContainer components;
	    private ActionGroup groupEdit;
		private Action actEdit;
		private ActionGroup groupBuild;
		private Action actBuildSelected;
		private Action actRebuildAll;
		private Action actDelete;
		private Action actNewIndicator;
		private Action actImportTS;
		private Action actImportNinjaTrader;
		/// <summary>
		/// One dialog is shared by both file imports, and each import resets its extension, filter
		/// and file name before showing it.
		/// </summary>
		private OpenFileDialog importDlg;
		private Action actImportClipboard;
		private Action actRename;
		private Action actAddFile;
		/// <summary>
		/// Multiselect lets actAddFile_Click loop over several files, and multi-dotted extension
		/// support lets the *.ci.xml filter match.
		/// </summary>
		private OpenFileDialog addFileDlg;
		private ActionGroup groupFilter;
		private Action actShowIndicators;
		private Action actShowStrategies;

		private ActionGroup groupStore;

		private Action actDeploy;
		private Action actShowStore;
		#endregion
	}
}
