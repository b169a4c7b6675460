/*
 * Edits one custom indicator definition and saves it as a .ci.xml file. It can also save, compile
 * or turn that definition into a C# file. The static Execute overloads build or load an
 * IndicatorPrototype and show the form modally. OnLoad copies the prototype into the controls and
 * clones its series into _subseries, and the user works on those copies until Save validates them
 * and writes controls, parameters and series back into the prototype before serializing it. The
 * expression editor shows one series at a time, and RefreshExpression moves its text into that
 * series and loads the next. It runs before anything reads series expressions: closing, saving, a
 * line selection change or a kind change. _modified tracks unsaved edits, and the C# and compile
 * actions both go through Save first.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.TimeSeries.Indicators;
using BRIRETO.Clients.Charts.Custom.Assemblies;
using BRIRETO.Clients.Charts.Custom.Compilation;
using BRIRETO.Clients.Charts.Custom.IDE;
using BRIRETO.Clients.Charts.Custom.Paths;
using BRIRETO.Clients.Charts.Custom.Ref;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Custom.Utils.NameSolvers;
using BRIRETO.Clients.Charts.Expressions;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Custom.Utils.ExpressionParameters;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.SimpleInjector;

using StaticAccess = BRIRETO.Clients.Charts.Composition.StaticAccess;
using SeriesNameSolver = BRIRETO.Clients.Charts.Custom.Utils.NameSolvers.SeriesNameSolver;

namespace BRIRETO.Clients.Charts.Custom.Dialogs.Rapid
{
    partial class RapidEditorForm : BRIRETO.WinForms.Dialogs.DialogBase
    {
        // Shared
        readonly IndicatorPrototype _prototype;
        /// <summary>
        /// Services supplied through CreateRapidEditorForm; the builder compiles whatever file
        /// _ciRef points at after a successful Save.
        /// </summary>
        readonly IBuildTimeSeriesAssemblyAsync _buildTimeSeriesAssemblyAsync;
        readonly ITransientFactory<CSharpIde> _cSharpFactory;
        readonly ICreateCiRef _createCiRef;
        /// <summary>
        /// Points at the file this dialog edits; Save replaces it with a reference to the file just
        /// written, so later saves and compiles use the new path.
        /// </summary>
        CIRef _ciRef;
        readonly IGetTimeSeriesContexts _getTimeSeriesContexts;
        readonly IGetRapidPath _getRapidPath;
        readonly IGetLibraryPath _getLibraryPath;

        /// <summary>
        /// Working clones of the prototype's series. They are copied back only by Save, so
        /// cancelling leaves the prototype's series untouched. Coloring and show-case kinds use
        /// only index 0.
        /// </summary>
        readonly List<IndicatorPrototype.SeriesDef> _subseries = new List<IndicatorPrototype.SeriesDef>();
        /// <summary>
        /// The series whose expression is shown in expressionControl. RefreshExpression writes the
        /// editor text into it before switching to another series.
        /// </summary>
        IndicatorPrototype.SeriesDef _currentSeries;

        /// <summary>
        /// Set by any edit made through the actions or the expression editor. It is cleared only
        /// after a file was written, and it drives the save prompt in OnClosing.
        /// </summary>
        bool _modified;

        /// <summary>
        /// Setting cmbKind.SelectedIndex here already raises cmbKind_SelectedIndexChanged, so
        /// KindChanged and RefreshExpression run before OnLoad. They do little then because
        /// _subseries is still empty. Any prototype kind other than coloring or show-case,
        /// including imported ones, maps to index 0.
        /// </summary>
        internal RapidEditorForm
        (
            IndicatorPrototype prototype
            , CIRef cIRef
            , IBuildTimeSeriesAssemblyAsync buildTimeSeriesAssemblyAsync
            , ITransientFactory<CSharpIde> cSharpFactory
            , ICreateCiRef createCiRef
            , IGetTimeSeriesContexts getTimeSeriesContexts
            , IGetRapidPath getRapidPath
            , IGetLibraryPath getLibraryPath
        )
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            _prototype = prototype;
            _ciRef = cIRef;
            _buildTimeSeriesAssemblyAsync = buildTimeSeriesAssemblyAsync;
            _cSharpFactory = cSharpFactory;
            _createCiRef = createCiRef;
            _getTimeSeriesContexts = getTimeSeriesContexts;
            _getRapidPath = getRapidPath;
            _getLibraryPath = getLibraryPath;

            // --
            lvParams.AssignEditor(1, tbParamHint);
            // Columns 1 to 3 of the parameter list get inline editors for hint, type and default;
            // column 0 (the name) changes only through the add and rename actions.
            lvParams.AssignEditor(2, cmbParamType);
            lvParams.AssignEditor(3, tbParamDefault);
            // These two handlers load each inline editor with the cell text and write the edited
            // text back into the Parameter object.
            lvParams.EditorShown += LvParamsEditorShown;
            lvParams.EditorHidden += LvParamsEditorHidden;

            // -- TreeView
            treeIndicators.CoreOnly = true;

            // Kind
            if (prototype.Kind == CodeKind.ColoringExpression)
                cmbKind.SelectedIndex = 1;
            else
                if (prototype.Kind == CodeKind.ShowCaseExpression)
                    cmbKind.SelectedIndex = 2;
                else
                    cmbKind.SelectedIndex = 0;

            // Lets the indicator tree offer built-in functions and the ContractInfoNameSolver
            // singleton's names alongside indicators.
            treeIndicators.AddNames(new NameSolver[] { new FunctionNameSolver(), Singleton<ContractInfoNameSolver>.Instance });
        }

        // Show Rapid Indicator
        internal static new void Execute()
        {
            // Uses the file overload with a fresh reference; when its FilePath is null or empty
            // that overload starts from an empty prototype.
            Execute(StaticAccess.CreateCiRef.Create());
        }

        /// <summary>
        /// Special entry for derived indicators of one operand (immediately going to formula)
        /// </summary>
        internal static void Execute(SimpleCustomIndicator simplePrototype)
        {
            // The indicator's own name becomes both display name and formula name. ResultScale is
            // Stock only when the indicator uses the very same area profile object as its source;
            // otherwise it is Any.
            IndicatorPrototype prototype = new IndicatorPrototype
            {
                Category = "My Indicators",
                Name = simplePrototype.Name,
                Formula = simplePrototype.Name,
                Kind = CodeKind.Expression,
                SourceScale = AreaScale.Any,
                ResultScale = ReferenceEquals(simplePrototype.AreaProfile, simplePrototype.Source.AreaProfile) ? AreaScale.Stock : AreaScale.Any
            };

            // One series styled like the indicator's main series, whose expression is the
            // indicator's current expression text.
            prototype.Series.Add(
                new IndicatorPrototype.SeriesDef(
                    new SubseriesDef(
                        simplePrototype.MainSeries
                    ),
                    simplePrototype.Expression.Text
                )
            );

            // The using block disposes the form as soon as the modal dialog returns.
            using (RapidEditorForm frm = CreateRapidEditorForm(prototype))
            {
                frm.ShowDialog();
            }
        }

        internal static void Execute(ColoringIndicator coloringPrototype)
        {
            // Same shape as the simple overload, but the condition text becomes the boolean
            // expression of series 0 and both scales are Any.
            var p = new IndicatorPrototype
            {
                Category = "My Coloring",
                Name = coloringPrototype.Name,
                Formula = coloringPrototype.Name,
                Kind = CodeKind.ColoringExpression,
            };
            p.Series.Add(
                new IndicatorPrototype.SeriesDef(
                    new SubseriesDef(
                        coloringPrototype.MainSeries
                    ),
                    coloringPrototype.Condition.Text
                )
            );
            p.SourceScale = AreaScale.Any;
            p.ResultScale = AreaScale.Any;

            using (RapidEditorForm frm = CreateRapidEditorForm(p))
            {
                frm.ShowDialog();
            }
        }

        internal static void Execute(ShowCase showCasePrototype)
        {
            // Mirrors the coloring overload with the show-case kind and category; KindChanged
            // later shows the marker style for this kind.
            var p = new IndicatorPrototype
            {
                Category = "My ShowCases",
                Name = showCasePrototype.Name,
                Formula = showCasePrototype.Name,
                Kind = CodeKind.ShowCaseExpression,
            };
            p.Series.Add(
                new IndicatorPrototype.SeriesDef(
                    new SubseriesDef(
                        showCasePrototype.MainSeries
                    ),
                    showCasePrototype.Condition.Text
                )
            );
            p.SourceScale = AreaScale.Any;
            p.ResultScale = AreaScale.Any;

            using (RapidEditorForm frm = CreateRapidEditorForm(p))
            {
                frm.ShowDialog();
            }
        }

        internal static void Execute(Indicator basePrototype)
        {

            // Taken from the static service access because this static entry point has no injected
            // services.
            IGenerateCall generateCall = StaticAccess.GenerateCall;
            IGetPropFieldAggregators getAggregators = StaticAccess.GetPropFieldAggregators;
            IGetSubseriesNames getSubseriesNames = StaticAccess.GetSubseriesNames;

            // The formula name is "My" plus ShortName: a ShortName of "ABC" gives formula "MyABC"
            // and name "My " plus the full name.
            var p = new IndicatorPrototype
            {
                Category = "My Indicators",
                Formula = "My" + basePrototype.ShortName,
                Name = "My " + basePrototype.Name,
                Kind = CodeKind.Expression,
                SourceScale = basePrototype.SourceScale,
                ResultScale = basePrototype.Scale
            };
            // The generated call text becomes the first series' expression. "[0]" is appended only
            // when the indicator has more than one subseries. With three subseries the formula
            // picks the first output, and with one it stays a bare call.
            string v =
                generateCall.Generate(
                    basePrototype,
                    getAggregators.Get(basePrototype.GetType()),
                    basePrototype.ShortName,
                    true
                ) +
                (getSubseriesNames.Get(basePrototype).Count > 1 ? "[0]" : "");
            p.Series.Add(
                new IndicatorPrototype.SeriesDef(
                    new SubseriesDef(
                        basePrototype.MainSeries
                    ),
                    v
                )
            );
            using (RapidEditorForm frm = CreateRapidEditorForm(p))
            {
                frm.ShowDialog();
            }
        }

        // Open from a file
        internal static void Execute(CIRef cIRef)
        {
            IndicatorPrototype p = null;
            // A path means an existing file is opened; an empty path means a new, empty
            // definition.
            if (!string.IsNullOrEmpty(cIRef.FilePath))
            {
                try
                {
                    using (TextReader reader = new StreamReader(cIRef.FilePath))
                    {
                        // The XML file is deserialized straight into the prototype the dialog
                        // edits.
                        p = BRIRETO.WinForms.Storage.Serializer.Deserialize<IndicatorPrototype>(reader);
                    }
                }
                catch
                {
                    // Any read or parse failure is reported and p stays null, so no dialog opens.
                    MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Cannot open file: {0}", cIRef.FilePath);
                }
            }
            else
            {
                p = new IndicatorPrototype();
            }

            if (p == null)
                return;

            // The same reference is passed on so Save can tell whether the formula name still
            // matches the opened file.
            using (RapidEditorForm frm = CreateRapidEditorForm(p, cIRef))
            {
                frm.ShowDialog();
            }
        }

        static RapidEditorForm CreateRapidEditorForm(IndicatorPrototype prototype)
        {
            // Each dialog opened this way gets a new reference, so its first Save treats the
            // target file as a different one and asks before overwriting.
            return CreateRapidEditorForm(prototype, StaticAccess.CreateCiRef.Create());
        }

        static RapidEditorForm CreateRapidEditorForm(IndicatorPrototype prototype, CIRef cIRef)
        {
            return new RapidEditorForm
                (
                   prototype
                   ,cIRef
                   ,StaticAccess.BuildTimeSeriesAssemblyAsync
                   ,StaticAccess.CSharpIdeFactory
                   ,StaticAccess.CreateCiRef
                   ,StaticAccess.GetTimeSeriesContexts
                   , StaticAccess.GetRapidPath
                   , StaticAccess.GetLibraryPath
                   );
        }

        /// <summary>
        /// Fills the controls from the prototype, builds the working series list and then sets the
        /// layout for the current kind. KindChanged has to run after _subseries is filled because
        /// it reads series 0's style.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The designer has no prototype or services, so nothing below may run there.
            if (DesignMode) return;

            tbName.Text = _prototype.Name;
            tbCategory.Text = _prototype.Category;
            tbFormula.Text = _prototype.Formula;

            cmbResultScale.SelectedValue = _prototype.ResultScale;
            cmbSourceScale.SelectedValue = _prototype.SourceScale;
            // --
            expressionControl.AllowColoring = false;

            // The calculator resolves names used in formulas. ParameterNameSolver gets the
            // parameter list and SeriesNameSolver the _subseries list object itself, so parameters
            // and series added later can be referenced without rebuilding it.
            CustomIndicatorCalculator cic = new CustomIndicatorCalculator(null);
            cic.NameSolvers.Add(new ParameterNameSolver(lvParams.List));
            cic.NameSolvers.Add(new SeriesNameSolver(_subseries));
            expressionControl.Calculator = cic;

            // --
            foreach (var x in _prototype.Series)
            {
                // Clones keep edits away from the prototype until Save copies the list back.
                _subseries.Add(x.Clone());
            }

            // At least one series must exist because the coloring handlers and RefreshExpression
            // index _subseries[0]. A gray line is added, named after the formula or "Value" when
            // the formula is empty, with an empty expression.
            if (_subseries.Count == 0)
            {
                _subseries.Add(
                    new IndicatorPrototype.SeriesDef(
                        new SubseriesDef(
                            String.IsNullOrEmpty(_prototype.Formula) ? "Value" : _prototype.Formula,
                            new ChartStyle(SeriesChartType.Line, System.Drawing.Color.Gray)
                        ),
                        string.Empty
                    )
                );
            }
            // --
            LoadLines();
            // Parameters are loaded into the list view, whose List is the one Save copies back.
            lvParams.List.Load(_prototype.Parameters);

            // Categories
            List<string> lc = _getTimeSeriesContexts.Get().Select(context => context.Category).Distinct().ToList();
            // Existing categories, with duplicates removed and sorted, become suggestions for the
            // category box.
            lc.Sort();
            tbCategory.AutoCompleteSource = AutoCompleteSource.CustomSource;

            tbCategory.AutoCompleteCustomSource.AddRange(lc.ToArray());
            // --
            RefreshExpression();
            // --
            KindChanged();
            // A prototype whose kind is not Expression but that still shows index 0 (an imported
            // one) gets a locked kind, a hidden indicator tree and a read-only expression.
            if ((cmbKind.SelectedIndex == 0) && _prototype.Kind != CodeKind.Expression)
            {
                cmbKind.Enabled = false;
                splitContainer.Panel2Collapsed = true;
                expressionControl.ReadOnly = true;
            }
        }

        // ---------- Parameters

        void LvParamsEditorShown(ListViewItem ListItem, int SubItemIndex, Control Editor, ref bool ShowEditor, ref bool UseTextFromSubItem)
        {
            // Makes each inline editor open with the cell's current text instead of an empty one.
            UseTextFromSubItem = true;
        }

        void LvParamsEditorHidden(ListViewItem ListItem, int SubItemIndex, Control Editor)
        {
            // The edited row's parameter is found by list index, and the column decides which
            // field gets the text: 1 is the hint (DisplayName), 2 the type and 3 the default.
            IndicatorPrototype.Parameter param = lvParams.List[ListItem.Index];

            switch (SubItemIndex)
            {
                case 1:
                    param.DisplayName = Editor.Text;
                    break;
                case 2:
                    param.Type = Editor.Text;
                    break;
                case 3:
                    param.Default = Editor.Text;
                    break;
                default:
                    break;
            }
        }

        // --
        void actionList_Update(object sender, EventArgs e)
        {
            // Runs on the action list's update cycle. Parameter rename and remove need a selection
            // and are blocked only when a non-Expression prototype is still shown as the
            // Expression kind (the locked imported case). Series actions exist only for Expression
            // prototypes, and removal needs two or more series so one always remains.
            actParamRename.Enabled = actParamRemove.Enabled = (_prototype.Kind == CodeKind.Expression || Kind != CodeKind.Expression) && lvParams.SelectedObject != null;

            actSeriesRename.Enabled = _prototype.Kind == CodeKind.Expression && linePropertiesControl.listView.SelectedIndices.Count > 0;
            actSeriesRemove.Enabled = actSeriesRename.Enabled && _subseries.Count > 1;
        }

        /// <summary>
        /// Returns the entered name, or null when the box is cancelled or empty, or the name is
        /// rejected. "1abc" fails the first-letter rule and "a-b" fails the character rule, while
        /// "my_p2" is accepted. Duplicates are not checked here; Save rejects them.
        /// </summary>
        string inputParamName(string Title, string defName)
        {
            string item = BRIRETO.WinForms.Dialogs.InputBox.ExecuteLocalized(Title, "Parameter name:", defName);

            if (string.IsNullOrEmpty(item))
            {
                return null;
            }

            if (!Char.IsLetter(item[0]))
            {
                MessageDialog.AlertLocalized(
                    FindForm(),
                    "The first character of parameter name should be a letter"
                );
            }
            else if (!isValidIdentifier(item))
            {
                MessageDialog.AlertLocalized(
                    FindForm(),
                    "Parameter name can contain letters, digits or _"
                );
            }
            else
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// RefreshExpression first stores the editor text in the current series so unsaved formula
        /// edits also count as modified. Cancel keeps the form open, Yes saves and No closes
        /// without writing anything.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            RefreshExpression();

            if (_modified)
            {
                DialogResult res = MessageBox.Show(this, Resources.Localize("Do you want to save changes?"), Resources.Localize("Rapid Indicator"), MessageBoxButtons.YesNoCancel);
                if (res == DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
                else if (res == DialogResult.Yes)
                {
                    if (!Save())
                    {
                        e.Cancel = true;
                    }
                }
            }
            base.OnClosing(e);
        }

        void actParamAdd_Click(object sender, EventArgs e)
        {
            // The suggested name is "Param" plus one more than the current count: with two
            // parameters it offers "Param3".
            string n = inputParamName("Add Parameter", "Param" + (lvParams.List.Count + 1));
            if (n != null)
            {
                IndicatorPrototype.Parameter p = new IndicatorPrototype.Parameter();
                p.Name = n;
                lvParams.List.Add(p);
                lvParams.SelectedObject = p;

                _modified = true;
            }
        }

        void actParamRename_Click(object sender, EventArgs e)
        {
            IndicatorPrototype.Parameter p = lvParams.SelectedObject;
            string n = inputParamName("Rename Parameter", p.Name);
            if (n != null)
            {
                p.Name = n;
                // The object is renamed in place, so the list must be told to redraw its row.
                lvParams.List.Changed(p);

                _modified = true;
            }
        }

        void actParamRemove_Click(object sender, EventArgs e)
        {
            // The selection is copied first because removing items changes the SelectedObjects
            // collection being enumerated.
            foreach (IndicatorPrototype.Parameter param in new List<IndicatorPrototype.Parameter>(lvParams.SelectedObjects))
            {
                lvParams.List.Remove(param);

                _modified = true;
            }
        }

        // --
        void actSeriesAdd_Click(object sender, EventArgs e)
        {
            // The new series is named "Series" plus the new count, for example "Series3" when two
            // exist. After removals this can repeat an existing name, which Save then rejects.
            _subseries.Add(
                new IndicatorPrototype.SeriesDef(
                    new SubseriesDef(
                        "Series" + (_subseries.Count + 1).ToString(),
                        new ChartStyle()
                    ),
                    string.Empty
                )
            );

            LoadLines();

            _modified = true;
        }

        /// <summary>
        /// Rebuilds the line style editor from _subseries and must follow every add, remove or
        /// rename so list indices line up with _subseries indices. Line text comes from the series
        /// name by index, and every line shares one stub DataSeries as its tag.
        /// </summary>
        void LoadLines()
        {
            DataSeries stub = new DataSeries(null, "");

            linePropertiesControl.TextOf = delegate(LineProperties line, int Index)
            {
                return _subseries[Index].Style.Name;
            };
            linePropertiesControl.TagOf = delegate(LineProperties line, int Index)
            {
                return stub;
            };

            linePropertiesControl.LoadLines(_subseries.ConvertAll(delegate(IndicatorPrototype.SeriesDef def)
            {
                return def.Style.Properties;
            }));
        }

        void actSeriesRemove_Click(object sender, EventArgs e)
        {
            // The remove action is enabled only with a selection and at least two series, so index
            // 0 of SelectedIndices exists and the list never empties.
            _subseries.RemoveAt(linePropertiesControl.listView.SelectedIndices[0]);

            LoadLines();

            _modified = true;
        }

        void actSeriesRename_Click(object sender, EventArgs e)
        {
            // An empty or cancelled answer keeps the old name.
            IndicatorPrototype.SeriesDef sub = _subseries[linePropertiesControl.listView.SelectedIndices[0]];
            string n = BRIRETO.WinForms.Dialogs.InputBox.ExecuteLocalized("Rename Series", "New name:", sub.Style.Name);
            if (!string.IsNullOrEmpty(n))
            {
                sub.Style.Name = n;
                LoadLines();

                _modified = true;
            }
        }

        private bool isValidIdentifier(string text)
        {
            // An empty string passes because All is true when there are no characters. Save
            // therefore tests the formula name for emptiness separately.
            return text.All((char t) => Char.IsLetterOrDigit(t) || t == '_');
        }

        // --
        string Filename
        {
            get
            {
                // The rapid path is used directly as a prefix: formula "MyABC" gives that path
                // followed by "MyABC.ci.xml". It reads _prototype.Formula, so it reflects the
                // formula box only after Save has copied it.
                return _getRapidPath.Get() + _prototype.Formula + ".ci.xml";
            }
        }

        /// <summary>
        /// Returns true if the file was saved
        /// </summary>
        bool Save()
        {
            // Validation happens first; on any failure focusTo names the control to fix. The
            // finally block then resets DialogResult to None so a closing button does not close
            // the form, and moves focus there. Only after all checks pass are the controls copied
            // into the prototype.
            Control focusTo = null;
            try
            {
                // Mandatory properties
                if (String.IsNullOrEmpty(tbFormula.Text))
                {
                    MessageDialog.AlertLocalized(FindForm(), "Please enter Formula Name");
                    focusTo = tbFormula;
                    return false;
                }
                if (!isValidIdentifier(tbFormula.Text))
                {
                    MessageDialog.AlertLocalized(FindForm(), "Formula Name can contain letters, digits or _");
                    focusTo = tbFormula;
                    return false;
                }
                // The display name may also hold spaces, as the generated "My " + indicator name does.
                if (!isValidIdentifier(tbName.Text.Replace(" ", "")))
                {
                    MessageDialog.AlertLocalized(FindForm(), "Indicator Name can contain letters, digits or _");
                    focusTo = tbName;
                    return false;
                }

                // Check unique parameter names
                List<string> l_names = new List<string>();
                // Names are compared case-sensitively, so "Len" and "len" count as different
                // parameters.
                foreach (IndicatorPrototype.Parameter param in lvParams.List)
                {
                    if (l_names.Contains(param.Name))
                    {
                        MessageDialog.AlertLocalized(FindForm(), "Parameter {0} is not unique", param.Name);
                        focusTo = lvParams;
                        return false;
                    }
                    l_names.Add(param.Name);
                }

                // -- Check unique series names
                l_names.Clear();
                foreach (IndicatorPrototype.SeriesDef sub in _subseries)
                {
                    if (l_names.Contains(sub.Style.Name))
                    {
                        MessageDialog.AlertLocalized(FindForm(), "Series {0} is not unique", sub.Style.Name);
                        focusTo = linePropertiesControl;
                        return false;
                    }
                    l_names.Add(sub.Style.Name);
                }

                // Save property values to prototype

                if (cmbKind.Enabled == true)
                {
                    // A locked kind combo (imported prototypes) keeps the prototype's original
                    // kind.
                    _prototype.Kind = Kind;
                }
                _prototype.Name = tbName.Text;
                _prototype.Category = tbCategory.Text;
                _prototype.Formula = tbFormula.Text;
                _prototype.SourceScale = cmbSourceScale.SelectedValue;
                // Only the Expression kind uses the chosen result scale; coloring and show-case
                // are always saved with Stock.
                _prototype.ResultScale = Kind == CodeKind.Expression ? cmbResultScale.SelectedValue : AreaScale.Stock;

                // Formula
                RefreshExpression();

                // Save parameters
                _prototype.Parameters.Clear();
                // RefreshExpression has just pushed the editor text into the current series, so
                // the series copied here carry the latest formula. The prototype now holds the
                // same Parameter and SeriesDef objects as the dialog.
                _prototype.Parameters.AddRange(lvParams.List);

                // Save series
                _prototype.Series.Clear();
                _prototype.Series.AddRange(_subseries);
            }
            finally
            {
                if (focusTo != null)
                {
                    DialogResult = DialogResult.None;
                    focusTo.Focus();
                }
            }

            string filename = Filename;

            // Test file existance
            try
            {
                // The overwrite prompt appears only when the target differs from the opened file,
                // compared case-insensitively. If A.ci.xml was opened and the formula is renamed
                // to B, an existing B.ci.xml triggers the prompt; saving A again does not.
                if (this._ciRef.FilePath == null || this._ciRef.FilePath.ToLower() != filename.ToLower())
                {
                    if (File.Exists(filename))
                    {
                        if (!MessageDialog.Confirm(
                                FindForm(),
                                Resources.Localize("Rapid indicator with the same name exists already. Do you want to overwrite it?"),
                                Resources.Localize("Rapid Indicator")
                            )
                        )
                        {
                            return false;
                        }
                    }
                }

                // The previously opened file is deleted before writing, so renaming the formula
                // moves the definition instead of leaving a copy; when the names match, the same
                // file is deleted and rewritten.
                if (this._ciRef?.FilePath != null && File.Exists(this._ciRef.FilePath))
                {
                    File.Delete(this._ciRef.FilePath);
                }

                // Save
                using (TextWriter writer = new StreamWriter(filename))
                {
                    // The whole prototype is written as XML to the file derived from the formula
                    // name.
                    BRIRETO.WinForms.Storage.Serializer.Serialize(writer, _prototype);

                    // update ci reference
                    this._ciRef = this._createCiRef.Create(filename);

                    _modified = false;
                }

                return true;
            }
            catch
            {
                // Any exception from the delete, the write or the serializer ends here, and Save
                // reports failure.
                MessageDialog.AlertLocalized(FindForm(), "Cannot write file: {0}", filename);
            }

            return false;
        }

        CodeKind Kind
        {
            get
            {
                // Reverses the mapping done in the constructor; index 0 or no selection (-1) means
                // a plain Expression.
                switch (cmbKind.SelectedIndex)
                {
                    case 1:
                        return CodeKind.ColoringExpression;
                    case 2:
                        return CodeKind.ShowCaseExpression;
                    default:
                        return CodeKind.Expression;
                }
            }
        }

        void actSave_Click(object sender, EventArgs e)
        {
            Save();
        }

        void actCSharp_Click(object sender, EventArgs e)
        {
            // The expression must pass its check and the dialog must save before any C# is
            // produced, so the generated code matches the saved file.
            if (expressionControl.Check()) // Make sure that expression is checked
            {
                if (Save()) // Make sure it is saved
                {
                    // The source goes to the library path plus the formula name, e.g. "MyABC.cs".
                    String gname = _getLibraryPath.Get() + _prototype.Formula + ".cs";
                    if (File.Exists(gname) &&
                        MessageDialog.Confirm(
                            FindForm(),
                                Resources.Localize("The file {0} exists already. Do you want to overwrite it?", gname),
                                Resources.Localize("Indicator Wizard")
                            )
                        )
                    {
                        try
                        {
                            // A failed delete aborts with an alert before the dialog closes.
                            File.Delete(gname);
                        }
                        catch
                        {
                            MessageDialog.AlertLocalized(FindForm(), "Cannot delete the file: {0}", gname);
                            return;
                        }
                    }
                    else if (File.Exists(gname))
                    {
                        return;
                    }

                    // The dialog closes before the file is generated and opened. Save has already
                    // cleared _modified, so no save prompt appears.
                    Close();
                    GeneratePrototypeCS.Generate(gname, _prototype);
                    CodeEditorPanel.EditFile(gname, _cSharpFactory.Create());
                }
            }
        }

        void actCompile_Click(object sender, EventArgs e)
        {
            // Imported prototypes skip the expression check. Compilation uses _ciRef, which Save
            // has just pointed at the written file.
            if (_prototype.Kind == CodeKind.Imported || expressionControl.Check())
            {
                if (Save())
                {
                    _buildTimeSeriesAssemblyAsync.BuildAsync(_ciRef, true);
                }
            }
        }

        // -- Chart Style

        void linePropertiesControl_SelectedItemChanged(object sender, EventArgs e)
        {
            // Stores the edited formula in the previously selected series, then loads the newly
            // selected one.
            RefreshExpression();
        }

        /// <summary>
        /// Writes first and reads second. The editor text goes into _currentSeries (marking the
        /// form modified if it changed) before _currentSeries is reassigned; the reverse order
        /// would put one series' formula into another. With series A and B and the user selecting
        /// B, A gets the editor text, B's expression is loaded and the caption becomes "Expression
        /// for B".
        /// </summary>
        void RefreshExpression()
        {
            // The constructor's early KindChanged call reaches here before OnLoad fills the list.
            if (_subseries.Count == 0) return;

            // Write-back is skipped for the locked imported case, where the editor shows the
            // prototype's own expression rather than a series.
            if (expressionControl.Expression != null && (_prototype.Kind == CodeKind.Expression || Kind != CodeKind.Expression))
            {
                if (_currentSeries == null && _subseries.Count > 0)
                {
                    _currentSeries = _subseries[0];
                }
                if (_currentSeries != null)
                {
                    if (_currentSeries.Expression != expressionControl.Expression.Text)
                    {
                        _modified = true;
                    }

                    _currentSeries.Expression = expressionControl.Expression.Text;
                }
            }

            if (Kind == CodeKind.ColoringExpression || Kind == CodeKind.ShowCaseExpression)
            {
                // Coloring and show-case formulas always belong to series 0 and are edited as
                // boolean expressions.
                _currentSeries = _subseries[0];
                expressionControl.Expression = new ExpressedParameterBool(_currentSeries.Expression);
            }
            else if (_prototype.Kind == CodeKind.Expression)
            {
                // With no line selected (-1) the first series is used.
                _currentSeries = _subseries[Math.Max(0, linePropertiesControl.SelectedIndex)];
                expressionControl.Expression = new ExpressedParameterDouble(_currentSeries.Expression);
            }
            else if (expressionControl.Expression == null) // Imported
            {
                // Imported prototypes load their single expression only once, while the editor is
                // still empty.
                expressionControl.Expression = new ExpressedParameterDouble(_prototype.Expression);
            }

            // The series name appears in the caption only when several Expression series make it
            // ambiguous.
            if (_subseries.Count < 2 || _currentSeries == null || Kind != CodeKind.Expression)
            {
                gbFormula.Text = Resources.Localize("Expression");
            }
            else
            {
                gbFormula.Text = Resources.Localize("Expression for {0}", _currentSeries.Style.Name);
            }
        }

        void tbParamDefault_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Return moves focus back to the list so the default-value editor loses focus.
                lvParams.Focus();
            }
        }

        void cmbKind_SelectedIndexChanged(object sender, EventArgs e)
        {
            KindChanged();
        }

        /// <summary>
        /// Switches between the multi-series line editor (Expression) and a single-style panel for
        /// series 0 (coloring, show-case). The panel gets series 0's colour, width and marker.
        /// RefreshExpression runs last so the editor switches between double and boolean formulas
        /// for the new kind.
        /// </summary>
        void KindChanged()
        {
            bool na = Kind == CodeKind.Expression;
            // --
            cmbResultScale.Enabled = na;
            if (!na)
            {
                linePropertiesControl.SelectedIndex = 0; // shows only one line style
            }
            pnlColoringResults.Visible = !na;
            linePropertiesControl.Visible = na;

            lblMarkerStyle.Visible = cmbMarkerStyle.Visible = Kind == CodeKind.ShowCaseExpression;

            if (na)
            {
                // show linePropertiesControl
                // hide pnlColoringResults
                pnlColoringResults.Dock = DockStyle.None;
                linePropertiesControl.Dock = DockStyle.Fill;
            }
            else
            {
                // hide linePropertiesControl
                // show pnlColoringResults
                linePropertiesControl.Dock = DockStyle.None;
                pnlColoringResults.Dock = DockStyle.Fill;

                if (_subseries.Count > 0)
                {
                    System.Drawing.Color c = _subseries[0].Style.Properties.Color;

                    // The sample box shows the colour fully opaque, whatever the stored alpha.
                    txtColor.BackColor = System.Drawing.Color.FromArgb(255, c);
                    txtColor.Text = _subseries[0].Style.Properties.Color.Name;

                    // The width doubles as the item index. A width past the list is clamped to the
                    // last item: with five items a width of 7 selects index 4.
                    if (cmbColoringWidth.Items.Count > _subseries[0].Style.Properties.Width)
                    {
                        cmbColoringWidth.SelectedIndex = _subseries[0].Style.Properties.Width;
                    }
                    else
                    {
                        cmbColoringWidth.SelectedIndex = cmbColoringWidth.Items.Count - 1;
                    }

                    if (Kind == CodeKind.ShowCaseExpression)
                    {
                        cmbMarkerStyle.SelectedValue = _subseries[0].Style.Properties.MarkerStyle;
                    }
                }
            }

            RefreshExpression();
        }

        void cmbColoringWidth_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected index itself is stored as the width; -1 (no selection) is ignored.
            if (cmbColoringWidth.SelectedIndex > -1)
            {
                _subseries[0].Style.Properties.Width = cmbColoringWidth.SelectedIndex;
            }
        }

        // --
        void btnColoringColor_Click(object sender, EventArgs e)
        {
            // The dialog starts from series 0's colour, and cancelling leaves style and preview
            // unchanged.
            System.Drawing.Color c = _subseries[0].Style.Properties.Color;

            colorDialog.Color = c;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
            {
                c = colorDialog.Color;
                _subseries[0].Style.Properties.Color = c;
                txtColor.BackColor = c;
                txtColor.Text = c.Name;
            }
        }

        // --
        void cmbMarkerStyle_SelectedValueChanged(object sender, EventArgs e)
        {
            // The marker style always applies to series 0, the only series coloring and show-case
            // kinds use.
            _subseries[0].Style.Properties.MarkerStyle = cmbMarkerStyle.SelectedValue;
        }
    }
}
