/*
 * Edits the display settings of the quotes grid, held in the public config object. Load copies
 * each config value into its control, and Save copies every control back into that same object.
 * Apply copies the controls into a new config and raises SettingsApplied with it, so listeners can
 * preview the result. Cancel raises the event again with the untouched config, but only after an
 * Apply, so the preview is undone. Load reads config, so a replacement must be assigned before the
 * form is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.Controls;

#nullable enable

namespace BRIRETO.Clients.WinForms.Dialogs
{
	/// <summary>
	/// Each handler below takes effect only through its subscription in InitializeComponent, so a
	/// handler that loses that line never runs.
	/// </summary>
	public class QuotesDisplaySettingsDialog : DialogBase
	{
		private IContainer? components;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private GroupBox groupBox3;
		private GroupBox groupBox4;
		private GroupBox groupBox5;
		private Button btnSave;
		private Button btnCancel;
		private Label label5;
		private Label label4;
		private Label label3;
		private Label label2;
		private Label label1;
		private ColorCombo clrHeaderRow;
		private ColorCombo clrSelectedRow;
		private ColorCombo clrEvenRow;
		private ColorCombo clrOddRow;
		private NumericUpDown numRowsToRotateEvenRowColor;
		private Label label17;
		private Label label16;
		private Label label15;
		private Label label14;
		private ColorCombo clrNewHigh;
		private ColorCombo clrVerticalGridLine;
		private ColorCombo clrHorizontalGridLine;
		private ColorCombo clrNewLow;
		private CheckBox chkShowVerticalGridLines;
		private CheckBox chkShowHorizontalGridLines;
		private CheckBox chkSymbosAsColumns;
		private ColorCombo clrDownTick;
		private ColorCombo clrUpTick;
		private Label label19;
		private Label label18;
		private Label lblHeaderFontExample;
		private Button btnChangeHeaderFont;
		private Button btnChangeDefaultFont;
		private Label lblDefaultFontExample;
		private RadioButton rbUseOddColorForBlank;
		private RadioButton rbRotateEvenRowColor;
		private CheckBox chkUseSystemColor;
		private Label label6;
		private ColoringMethodCombo cmbMethod;
		private Button btnApply;

		public QuotesDisplaySettingsDialog()
		{
			// The controls exist once this returns, but config is read only when Load fires, so a
			// config assigned after construction and before showing still takes effect.
			InitializeComponent();
		}

		/// <summary>
		/// Raised by Apply with a fresh config, and by Cancel with the stored config once a preview
		/// has been sent.
		/// </summary>
		public event EventHandler<DisplaySettingsEventArgs>? SettingsApplied;

		public class DisplaySettingsEventArgs : EventArgs
		{
			public QuotesDisplayConfig Config { get; }

			public DisplaySettingsEventArgs(QuotesDisplayConfig config)
			{
				Config = config;
			}
		}

		/// <summary>
		/// Fills cfg from the controls, wrapping each Color in a new config colour object. The two
		/// sample labels act as storage for the chosen fonts and font colours. When
		/// chkUseSystemColor is ticked, SystemColors.Highlight wins over the combo's colour.
		/// </summary>
		private void SaveSettings(QuotesDisplayConfig cfg)
		{
			// A property not assigned in this method keeps whatever the target already held: the
			// constructor default in Apply's fresh config, or the old stored value in Save.
			cfg.EvenRowColor = new(clrEvenRow.Color);
			cfg.HeaderRowColor = new(clrHeaderRow.Color);
			// Storing SystemColors.Highlight itself, rather than the combo's colour, is what lets
			// Load tick the box again by equality. For example, with the box ticked and the combo
			// showing red, Highlight is saved, and the next Load ticks the box.
			cfg.SelectedRowColor = new(chkUseSystemColor.Checked ? 
				SystemColors.Highlight : clrSelectedRow.Color);
			cfg.OddRowColor = new(clrOddRow.Color);
			cfg.UseOddColorForBlank = rbUseOddColorForBlank.Checked;
			cfg.RotateEvenRowColor = rbRotateEvenRowColor.Checked;
			// The designer limits this control to 1 through 99, so the value fits the int.
			cfg.RowsToRotateEvenRowColor = (int)numRowsToRotateEvenRowColor.Value;
			// The explicit cast from the label's Font pairs with the cast back to Font in Load, so
			// a font round-trips through the sample label.
			cfg.HeaderFont = (UIStoredFont)lblHeaderFontExample.Font;
			cfg.HeaderFontColor = new(lblHeaderFontExample.ForeColor);
			cfg.DefaultFont = (UIStoredFont)lblDefaultFontExample.Font;
			cfg.DefaultFontColor = new(lblDefaultFontExample.ForeColor);
			cfg.UpTickColor = new(clrUpTick.Color);
			cfg.DownTickColor = new(clrDownTick.Color);
			cfg.NewHighColor = new(clrNewHigh.Color);
			cfg.NewLowColor = new(clrNewLow.Color);
			cfg.HighlightMethod = cmbMethod.SelectedValue;
			cfg.SymbolsAsColumns = chkSymbosAsColumns.Checked;
			cfg.ShowHorizontalGrid = chkShowHorizontalGridLines.Checked;
			cfg.ShowVerticalGrid = chkShowVerticalGridLines.Checked;
			cfg.VerticalGridColor = new(clrVerticalGridLine.Color);
			cfg.HorizontalGridColor = new(clrHorizontalGridLine.Color);
		}

		/// <summary>
		/// The baseline settings: Load reads them, Save overwrites them and Cancel republishes
		/// them. Apply never touches this object, so it still holds the pre-preview state.
		/// </summary>
		public QuotesDisplayConfig config = new();

		/// <summary>
		/// btnSave has DialogResult.OK, so the form closes after this updates config in place.
		/// </summary>
		private void btnSave_Click(object sender, EventArgs e)
		{
			SaveSettings(config);
		}

		/// <summary>
		/// Every control is overwritten from config here, so values left by an earlier Apply or an
		/// edit that was not saved do not survive a reopen.
		/// </summary>
		private void QuotesDisplaySettingsDialog_Load(object sender, EventArgs e)
		{
			clrEvenRow.Color = config.EvenRowColor.Color;
			clrHeaderRow.Color = config.HeaderRowColor.Color;
			// Whether or not setting this colour raises SelectedIndexChanged, the statement after
			// the comment sets the box with the same equality test, so the two paths agree.
			clrSelectedRow.Color = config.SelectedRowColor.Color;
			// Color equality also compares known-colour identity, so only SystemColors.Highlight
			// itself ticks the box, not another colour with the same ARGB.
			chkUseSystemColor.Checked = config.SelectedRowColor.Color == SystemColors.Highlight;
			clrOddRow.Color = config.OddRowColor.Color;
			// Both radio buttons share groupBox1, so checking one clears the other. If config has
			// both flags true, the second assignment wins and Rotate ends up checked. If both are
			// false, neither is checked, and Save writes false for both.
			rbUseOddColorForBlank.Checked = config.UseOddColorForBlank;
			rbRotateEvenRowColor.Checked = config.RotateEvenRowColor;
			// NumericUpDown throws ArgumentOutOfRangeException for a stored value outside 1 to 99.
			numRowsToRotateEvenRowColor.Value = config.RowsToRotateEvenRowColor;
			// The label keeps this font until a font dialog returns OK, and SaveSettings reads it
			// back from the label.
			lblHeaderFontExample.Font = (Font)config.HeaderFont;
			lblHeaderFontExample.ForeColor = config.HeaderFontColor.Color;
			lblDefaultFontExample.Font = (Font)config.DefaultFont;
			lblDefaultFontExample.ForeColor = config.DefaultFontColor.Color;
			clrUpTick.Color = config.UpTickColor.Color;
			clrDownTick.Color = config.DownTickColor.Color;
			clrNewHigh.Color = config.NewHighColor.Color;
			clrNewLow.Color = config.NewLowColor.Color;
			cmbMethod.SelectedValue = config.HighlightMethod;
			chkSymbosAsColumns.Checked = config.SymbolsAsColumns;
			chkShowHorizontalGridLines.Checked = config.ShowHorizontalGrid;
			chkShowVerticalGridLines.Checked = config.ShowVerticalGrid;
			clrVerticalGridLine.Color = config.VerticalGridColor.Color;
			clrHorizontalGridLine.Color = config.HorizontalGridColor.Color;
		}

		/// <summary>
		/// The dialog starts from the sample label's current font and colour. Only an OK result
		/// copies the choice back to the label, where SaveSettings later reads it.
		/// </summary>
		private void btnChangeHeaderFont_Click(object sender, EventArgs e)
		{
			// Nothing on the label changes unless the dialog returns OK, so cancelling the font
			// dialog leaves the stored font and colour as they were.
			FontDialogEx dlg = new();
			dlg.Font = lblHeaderFontExample.Font;
			dlg.ShowColor = true;
			dlg.Color = lblHeaderFontExample.ForeColor;
			if (dlg.ShowDialog(null) == DialogResult.OK)
			{
				lblHeaderFontExample.Font = dlg.Font;
				lblHeaderFontExample.ForeColor = dlg.Color;
			}
		}

		private void btnChangeDefaultFont_Click(object sender, EventArgs e)
		{
			// This follows the same steps as the header font handler. Font, colour and ShowColor
			// are all set before the dialog opens, so their order does not matter.
			FontDialogEx dlg = new();
			dlg.Font = lblDefaultFontExample.Font;
			dlg.Color = lblDefaultFontExample.ForeColor;
			dlg.ShowColor = true;
			if (dlg.ShowDialog(null) == DialogResult.OK)
			{
				lblDefaultFontExample.Font = dlg.Font;
				lblDefaultFontExample.ForeColor = dlg.Color;
			}
		}

		/// <summary>
		/// Set after the first Apply and never cleared; it tells Cancel whether listeners hold a
		/// preview to undo.
		/// </summary>
		private bool m_Applied;

		private void btnApply_Click(object sender, EventArgs e)
		{
			// A new object on every click keeps config as the untouched baseline, and each Apply
			// hands listeners a separate config.
			QuotesDisplayConfig cfg = new();
			SaveSettings(cfg);
			SettingsApplied?.Invoke(this, new DisplaySettingsEventArgs(cfg));
			// The flag is set only after the event returns. If a listener throws, Cancel treats
			// the preview as never sent.
			m_Applied = true;
		}

		/// <summary>
		/// Without an earlier Apply, listeners never saw the edits, so Cancel raises no event.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			// After Apply, Apply, Cancel, listeners get one final event carrying the baseline.
			// After Apply then Save, this handler never runs and config takes the controls'
			// values.
			if (m_Applied)
			{
				// The restore runs from this Click handler alone, so a close that does not click
				// btnCancel raises no event from this class.
				SettingsApplied?.Invoke(this, new DisplaySettingsEventArgs(config));
			}
		}

		/// <summary>
		/// Keeps the checkbox in step with the combo: picking the highlight colour ticks it, and
		/// any other colour clears it.
		/// </summary>
		private void clrSelectedRow_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The same known-colour equality as in Load applies, so a custom colour with
			// Highlight's ARGB leaves the box unticked.
			chkUseSystemColor.Checked = clrSelectedRow.Color == SystemColors.Highlight;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// This runs whether or not components exists, so the child controls are still released
			// with the form.
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout and texts come from the form's resources. The Outlining default for cmbMethod is
		/// replaced by the config value in Load.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new(typeof(QuotesDisplaySettingsDialog));
			groupBox1 = new GroupBox();
			chkUseSystemColor = new CheckBox();
			rbRotateEvenRowColor = new RadioButton();
			rbUseOddColorForBlank = new RadioButton();
			numRowsToRotateEvenRowColor = new NumericUpDown();
			clrSelectedRow = new ColorCombo();
			clrEvenRow = new ColorCombo();
			clrOddRow = new ColorCombo();
			clrHeaderRow = new ColorCombo();
			label5 = new Label();
			label4 = new Label();
			label3 = new Label();
			label2 = new Label();
			label1 = new Label();
			groupBox2 = new GroupBox();
			btnChangeHeaderFont = new Button();
			lblHeaderFontExample = new Label();
			groupBox3 = new GroupBox();
			btnChangeDefaultFont = new Button();
			lblDefaultFontExample = new Label();
			groupBox4 = new GroupBox();
			cmbMethod = new ColoringMethodCombo();
			label6 = new Label();
			clrDownTick = new ColorCombo();
			clrUpTick = new ColorCombo();
			clrNewLow = new ColorCombo();
			label19 = new Label();
			clrNewHigh = new ColorCombo();
			label18 = new Label();
			label15 = new Label();
			label14 = new Label();
			groupBox5 = new GroupBox();
			chkShowVerticalGridLines = new CheckBox();
			chkShowHorizontalGridLines = new CheckBox();
			chkSymbosAsColumns = new CheckBox();
			clrVerticalGridLine = new ColorCombo();
			label17 = new Label();
			clrHorizontalGridLine = new ColorCombo();
			label16 = new Label();
			btnSave = new Button();
			btnCancel = new Button();
			btnApply = new Button();
			groupBox1.SuspendLayout();
			((ISupportInitialize)numRowsToRotateEvenRowColor).BeginInit();
			groupBox2.SuspendLayout();
			groupBox3.SuspendLayout();
			groupBox4.SuspendLayout();
			groupBox5.SuspendLayout();
			SuspendLayout();
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(chkUseSystemColor);
			groupBox1.Controls.Add(rbRotateEvenRowColor);
			groupBox1.Controls.Add(rbUseOddColorForBlank);
			groupBox1.Controls.Add(numRowsToRotateEvenRowColor);
			groupBox1.Controls.Add(clrSelectedRow);
			groupBox1.Controls.Add(clrEvenRow);
			groupBox1.Controls.Add(clrOddRow);
			groupBox1.Controls.Add(clrHeaderRow);
			groupBox1.Controls.Add(label5);
			groupBox1.Controls.Add(label4);
			groupBox1.Controls.Add(label3);
			groupBox1.Controls.Add(label2);
			groupBox1.Controls.Add(label1);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			// 
			// chkUseSystemColor
			// 
			resources.ApplyResources(chkUseSystemColor, "chkUseSystemColor");
			chkUseSystemColor.Name = "chkUseSystemColor";
			chkUseSystemColor.UseVisualStyleBackColor = true;
			// 
			// rbRotateEvenRowColor
			// 
			resources.ApplyResources(rbRotateEvenRowColor, "rbRotateEvenRowColor");
			rbRotateEvenRowColor.Name = "rbRotateEvenRowColor";
			rbRotateEvenRowColor.TabStop = true;
			rbRotateEvenRowColor.UseVisualStyleBackColor = true;
			// 
			// rbUseOddColorForBlank
			// 
			resources.ApplyResources(rbUseOddColorForBlank, "rbUseOddColorForBlank");
			rbUseOddColorForBlank.Name = "rbUseOddColorForBlank";
			rbUseOddColorForBlank.TabStop = true;
			rbUseOddColorForBlank.UseVisualStyleBackColor = true;
			// 
			// numRowsToRotateEvenRowColor
			// 
			resources.ApplyResources(numRowsToRotateEvenRowColor, "numRowsToRotateEvenRowColor");
			numRowsToRotateEvenRowColor.Maximum = 99;
			numRowsToRotateEvenRowColor.Minimum = 1;
			numRowsToRotateEvenRowColor.Name = "numRowsToRotateEvenRowColor";
			numRowsToRotateEvenRowColor.Value = 1;
			// 
			// clrSelectedRow
			// 
			clrSelectedRow.Color = Color.Empty;
			clrSelectedRow.DrawMode = DrawMode.OwnerDrawFixed;
			clrSelectedRow.DropDownStyle = ComboBoxStyle.DropDownList;
			clrSelectedRow.FormattingEnabled = true;
			resources.ApplyResources(clrSelectedRow, "clrSelectedRow");
			clrSelectedRow.Name = "clrSelectedRow";
			clrSelectedRow.SelectedIndexChanged += clrSelectedRow_SelectedIndexChanged;
			// 
			// clrEvenRow
			// 
			clrEvenRow.Color = Color.Empty;
			clrEvenRow.DrawMode = DrawMode.OwnerDrawFixed;
			clrEvenRow.DropDownStyle = ComboBoxStyle.DropDownList;
			clrEvenRow.FormattingEnabled = true;
			resources.ApplyResources(clrEvenRow, "clrEvenRow");
			clrEvenRow.Name = "clrEvenRow";
			// 
			// clrOddRow
			// 
			clrOddRow.Color = Color.Empty;
			clrOddRow.DrawMode = DrawMode.OwnerDrawFixed;
			clrOddRow.DropDownStyle = ComboBoxStyle.DropDownList;
			clrOddRow.FormattingEnabled = true;
			resources.ApplyResources(clrOddRow, "clrOddRow");
			clrOddRow.Name = "clrOddRow";
			// 
			// clrHeaderRow
			// 
			clrHeaderRow.Color = Color.Empty;
			clrHeaderRow.DrawMode = DrawMode.OwnerDrawFixed;
			clrHeaderRow.DropDownStyle = ComboBoxStyle.DropDownList;
			clrHeaderRow.FormattingEnabled = true;
			resources.ApplyResources(clrHeaderRow, "clrHeaderRow");
			clrHeaderRow.Name = "clrHeaderRow";
			// 
			// label5
			// 
			resources.ApplyResources(label5, "label5");
			label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(label4, "label4");
			label4.Name = "label4";
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(btnChangeHeaderFont);
			groupBox2.Controls.Add(lblHeaderFontExample);
			resources.ApplyResources(groupBox2, "groupBox2");
			groupBox2.Name = "groupBox2";
			groupBox2.TabStop = false;
			// 
			// btnChangeHeaderFont
			// 
			resources.ApplyResources(btnChangeHeaderFont, "btnChangeHeaderFont");
			btnChangeHeaderFont.Name = "btnChangeHeaderFont";
			btnChangeHeaderFont.UseVisualStyleBackColor = true;
			btnChangeHeaderFont.Click += btnChangeHeaderFont_Click;
			// 
			// lblHeaderFontExample
			// 
			lblHeaderFontExample.BorderStyle = BorderStyle.Fixed3D;
			resources.ApplyResources(lblHeaderFontExample, "lblHeaderFontExample");
			lblHeaderFontExample.Name = "lblHeaderFontExample";
			// 
			// groupBox3
			// 
			groupBox3.Controls.Add(btnChangeDefaultFont);
			groupBox3.Controls.Add(lblDefaultFontExample);
			resources.ApplyResources(groupBox3, "groupBox3");
			groupBox3.Name = "groupBox3";
			groupBox3.TabStop = false;
			// 
			// btnChangeDefaultFont
			// 
			resources.ApplyResources(btnChangeDefaultFont, "btnChangeDefaultFont");
			btnChangeDefaultFont.Name = "btnChangeDefaultFont";
			btnChangeDefaultFont.UseVisualStyleBackColor = true;
			btnChangeDefaultFont.Click += btnChangeDefaultFont_Click;
			// 
			// lblDefaultFontExample
			// 
			lblDefaultFontExample.BorderStyle = BorderStyle.Fixed3D;
			resources.ApplyResources(lblDefaultFontExample, "lblDefaultFontExample");
			lblDefaultFontExample.Name = "lblDefaultFontExample";
			// 
			// groupBox4
			// 
			groupBox4.Controls.Add(cmbMethod);
			groupBox4.Controls.Add(label6);
			groupBox4.Controls.Add(clrDownTick);
			groupBox4.Controls.Add(clrUpTick);
			groupBox4.Controls.Add(clrNewLow);
			groupBox4.Controls.Add(label19);
			groupBox4.Controls.Add(clrNewHigh);
			groupBox4.Controls.Add(label18);
			groupBox4.Controls.Add(label15);
			groupBox4.Controls.Add(label14);
			resources.ApplyResources(groupBox4, "groupBox4");
			groupBox4.Name = "groupBox4";
			groupBox4.TabStop = false;
			// 
			// cmbMethod
			// 
			cmbMethod.DisabledBackColor = SystemColors.ButtonFace;
			cmbMethod.DisabledForeColor = SystemColors.GrayText;
			cmbMethod.DrawMode = DrawMode.OwnerDrawFixed;
			cmbMethod.DropDownHeight = 150;
			cmbMethod.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbMethod.FormattingEnabled = true;
			resources.ApplyResources(cmbMethod, "cmbMethod");
			cmbMethod.Name = "cmbMethod";
			cmbMethod.SelectedValue = HighlightMethod.Outlining;
			// 
			// label6
			// 
			resources.ApplyResources(label6, "label6");
			label6.Name = "label6";
			// 
			// clrDownTick
			// 
			clrDownTick.Color = Color.Empty;
			clrDownTick.DrawMode = DrawMode.OwnerDrawFixed;
			clrDownTick.DropDownStyle = ComboBoxStyle.DropDownList;
			clrDownTick.FormattingEnabled = true;
			resources.ApplyResources(clrDownTick, "clrDownTick");
			clrDownTick.Name = "clrDownTick";
			// 
			// clrUpTick
			// 
			clrUpTick.Color = Color.Empty;
			clrUpTick.DrawMode = DrawMode.OwnerDrawFixed;
			clrUpTick.DropDownStyle = ComboBoxStyle.DropDownList;
			clrUpTick.FormattingEnabled = true;
			resources.ApplyResources(clrUpTick, "clrUpTick");
			clrUpTick.Name = "clrUpTick";
			// 
			// clrNewLow
			// 
			clrNewLow.Color = Color.Empty;
			clrNewLow.DrawMode = DrawMode.OwnerDrawFixed;
			clrNewLow.DropDownStyle = ComboBoxStyle.DropDownList;
			clrNewLow.FormattingEnabled = true;
			resources.ApplyResources(clrNewLow, "clrNewLow");
			clrNewLow.Name = "clrNewLow";
			// 
			// label19
			// 
			resources.ApplyResources(label19, "label19");
			label19.Name = "label19";
			// 
			// clrNewHigh
			// 
			clrNewHigh.Color = Color.Empty;
			clrNewHigh.DrawMode = DrawMode.OwnerDrawFixed;
			clrNewHigh.DropDownStyle = ComboBoxStyle.DropDownList;
			clrNewHigh.FormattingEnabled = true;
			resources.ApplyResources(clrNewHigh, "clrNewHigh");
			clrNewHigh.Name = "clrNewHigh";
			// 
			// label18
			// 
			resources.ApplyResources(label18, "label18");
			label18.Name = "label18";
			// 
			// label15
			// 
			resources.ApplyResources(label15, "label15");
			label15.Name = "label15";
			// 
			// label14
			// 
			resources.ApplyResources(label14, "label14");
			label14.Name = "label14";
			// 
			// groupBox5
			// 
			groupBox5.Controls.Add(chkShowVerticalGridLines);
			groupBox5.Controls.Add(chkShowHorizontalGridLines);
			groupBox5.Controls.Add(chkSymbosAsColumns);
			groupBox5.Controls.Add(clrVerticalGridLine);
			groupBox5.Controls.Add(label17);
			groupBox5.Controls.Add(clrHorizontalGridLine);
			groupBox5.Controls.Add(label16);
			resources.ApplyResources(groupBox5, "groupBox5");
			groupBox5.Name = "groupBox5";
			groupBox5.TabStop = false;
			// 
			// chkShowVerticalGridLines
			// 
			resources.ApplyResources(chkShowVerticalGridLines, "chkShowVerticalGridLines");
			chkShowVerticalGridLines.Name = "chkShowVerticalGridLines";
			chkShowVerticalGridLines.UseVisualStyleBackColor = true;
			// 
			// chkShowHorizontalGridLines
			// 
			resources.ApplyResources(chkShowHorizontalGridLines, "chkShowHorizontalGridLines");
			chkShowHorizontalGridLines.Name = "chkShowHorizontalGridLines";
			chkShowHorizontalGridLines.UseVisualStyleBackColor = true;
			// 
			// chkSymbosAsColumns
			// 
			resources.ApplyResources(chkSymbosAsColumns, "chkSymbosAsColumns");
			chkSymbosAsColumns.Name = "chkSymbosAsColumns";
			chkSymbosAsColumns.UseVisualStyleBackColor = true;
			// 
			// clrVerticalGridLine
			// 
			clrVerticalGridLine.Color = Color.Empty;
			clrVerticalGridLine.DrawMode = DrawMode.OwnerDrawFixed;
			clrVerticalGridLine.DropDownStyle = ComboBoxStyle.DropDownList;
			clrVerticalGridLine.FormattingEnabled = true;
			resources.ApplyResources(clrVerticalGridLine, "clrVerticalGridLine");
			clrVerticalGridLine.Name = "clrVerticalGridLine";
			// 
			// label17
			// 
			resources.ApplyResources(label17, "label17");
			label17.Name = "label17";
			// 
			// clrHorizontalGridLine
			// 
			clrHorizontalGridLine.Color = Color.Empty;
			clrHorizontalGridLine.DrawMode = DrawMode.OwnerDrawFixed;
			clrHorizontalGridLine.DropDownStyle = ComboBoxStyle.DropDownList;
			clrHorizontalGridLine.FormattingEnabled = true;
			resources.ApplyResources(clrHorizontalGridLine, "clrHorizontalGridLine");
			clrHorizontalGridLine.Name = "clrHorizontalGridLine";
			// 
			// label16
			// 
			resources.ApplyResources(label16, "label16");
			label16.Name = "label16";
			// 
			// btnSave
			// 
			btnSave.DialogResult = DialogResult.OK;
			resources.ApplyResources(btnSave, "btnSave");
			btnSave.Name = "btnSave";
			btnSave.UseVisualStyleBackColor = true;
			btnSave.Click += btnSave_Click;
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.Name = "btnCancel";
			btnCancel.UseVisualStyleBackColor = true;
			btnCancel.Click += btnCancel_Click;
			// 
			// btnApply
			// 
			resources.ApplyResources(btnApply, "btnApply");
			btnApply.Name = "btnApply";
			btnApply.UseVisualStyleBackColor = true;
			btnApply.Click += btnApply_Click;
			// 
			// QuotesDisplaySettingsDialog
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(btnApply);
			Controls.Add(btnCancel);
			Controls.Add(btnSave);
			Controls.Add(groupBox5);
			Controls.Add(groupBox4);
			Controls.Add(groupBox3);
			Controls.Add(groupBox2);
			Controls.Add(groupBox1);
			Name = "QuotesDisplaySettingsDialog";
			Load += QuotesDisplaySettingsDialog_Load;
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			((ISupportInitialize)numRowsToRotateEvenRowColor).EndInit();
			groupBox2.ResumeLayout(false);
			groupBox3.ResumeLayout(false);
			groupBox4.ResumeLayout(false);
			groupBox4.PerformLayout();
			groupBox5.ResumeLayout(false);
			groupBox5.PerformLayout();
			ResumeLayout(false);
		}

		/// <summary>
		/// A non-generic subclass of EnumExtCombo over HighlightMethod, so the designer can create
		/// it as a field.
		/// </summary>
		public class ColoringMethodCombo : EnumExtCombo<HighlightMethod>
		{
		}
	}
}
