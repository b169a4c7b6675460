/*
 * Edits a private working copy of the alert presentation settings and writes it back to the
 * caller's object only when OK is clicked. Each entry that passes the user filter becomes one list
 * row per config item. Selecting rows runs SetEnabled, which loads the first selected row into the
 * editor controls while their change handlers are unhooked. After that, each edit in a control is
 * written to every selected row, and the list is told that row changed. Adding or removing a
 * filter changes the parent entry's ConfigItems, rebuilds the whole list and then selects a
 * matching row again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using BRIRETO.Api.Messaging.Notifications;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Filtering.Filters;
using BRIRETO.WinForms.ActionList;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Dialogs {

	public class SoundAlertsManager: BRIRETO.WinForms.Dialogs.DialogBase {
		private System.Windows.Forms.Panel controlPanel;
		private System.Windows.Forms.ComboBox cbSound;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.Button btnSetAll;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnPlay;
		private System.Windows.Forms.OpenFileDialog openFile;
		private System.Windows.Forms.Button btnOK;
		private AlertPresentationListView lvAlerts;
		private System.Windows.Forms.Label label1;
		private PresentationLevelCombo cmbLevel;
		private BRIRETO.WinForms.Controls.EmailSelector cmbEmail;
		private System.Windows.Forms.Label lblEmail;
		private System.Windows.Forms.Button btnEmailEdit;
		private System.Windows.Forms.Button btEditTimeRange;
		private System.Windows.Forms.TextBox edTimeRange;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btAdd;
		private System.Windows.Forms.Button btRemove;
		private System.Windows.Forms.TextBox edFilter;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// The caller's object. Only btnOK_Click writes to it, so closing with Cancel leaves it
		/// untouched.
		/// </summary>
		private readonly AlertPresentations OrigAlertPresentations;
		private System.Windows.Forms.TextBox edChannel;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Button btEditMessagePattern;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private BRIRETO.WinForms.ActionList.ActionList actionList;
		private BRIRETO.WinForms.ActionList.ActionGroup groupCommon;
		private BRIRETO.WinForms.ActionList.Action actAddFilter;
		private BRIRETO.WinForms.ActionList.Action actRemoveFilter;
		private System.Windows.Forms.ToolStripMenuItem addFilterToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem removeFilterToolStripMenuItem;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox cbProperties;
		private System.Windows.Forms.TextBox edPropertyFilter;
		private System.Windows.Forms.Button btEditFilterPattern;
		private System.Windows.Forms.CheckBox chbLoopSound;
		/// <summary>
		/// Decides which entries get rows at all. GetDetails applies it on every rebuild of the
		/// list.
		/// </summary>
		private readonly Filter<AlertPresentation> UserFilter;
		/// <summary>
		/// The full set of allowed levels. SetEnabled puts it back into cmbLevel for rows that are
		/// not LogEntry rows, after a LogEntry row has narrowed the combo.
		/// </summary>
		private readonly IEnumerable<PresentationLevel> _PresentationLevels;

		/// <summary>
		/// Passes null for the mail settings, which hides the e-mail row of controls.
		/// </summary>
		public SoundAlertsManager(AlertPresentations AlertPresentations, Filter<AlertPresentation> UserFilter, IEnumerable<PresentationLevel> PresentationLevels)
			: this(AlertPresentations, UserFilter, PresentationLevels, null) { }

		/// <summary>
		/// The working copy that every edit goes to until OK copies it back.
		/// </summary>
		private readonly AlertPresentations AlertPresentations = new AlertPresentations();

		public SoundAlertsManager(AlertPresentations AlertPresentations, Filter<AlertPresentation> UserFilter, IEnumerable<PresentationLevel> PresentationLevels, MailSettings MailSettings) {
			InitializeComponent();
			this.OrigAlertPresentations = AlertPresentations;
			this.UserFilter = UserFilter;
			// The copy has to be made before ReLoadList, because the list is built from the
			// working copy.
			OrigAlertPresentations.CopyTo(this.AlertPresentations);
			ReLoadList();
			cmbLevel.SetAllowedLevels(_PresentationLevels = PresentationLevels);
			if (MailSettings != null) {
				var view= new AlertPresentationView();
				view.AddEmailColumn();
				lvAlerts.ColumnView = view;
				cmbEmail.MailSettings = MailSettings;
			}
			 else {
				// Shrinks the panel by the height between the bottoms of the level and e-mail
				// combos, so the hidden e-mail row leaves no gap.
				controlPanel.Height -= cmbEmail.Bottom - cmbLevel.Bottom;
				lblEmail.Visible = cmbEmail.Visible = btnEmailEdit.Visible = false;
			}
			// Overrides the designer's single selection, so edits in the controls apply to every
			// selected row.
			lvAlerts.MultiSelect = true;
		}

		private void ReLoadList() {
			lvAlerts.List.Clear();
			lvAlerts.List.Load(GetDetails(AlertPresentations.List, UserFilter));
		}

		/// <summary>
		/// Gives one row per ConfigItem of each entry that passes the filter. The index restarts at
		/// 0 for each entry, so an entry with three configs gives rows with indexes 0, 1 and 2.
		/// </summary>
		private IEnumerable<AlertPresentationDetail> GetDetails(List<AlertPresentation> list, Filter<AlertPresentation> UserFilter) {
			var result = new List<AlertPresentationDetail>();
			foreach (var alertPresentation in list)
				if (UserFilter.Test(alertPresentation)) {
					var i = 0;
					foreach (var config in alertPresentation.ConfigItems)
						result.Add(new AlertPresentationDetail(alertPresentation, config, i++));
				}
			return result;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Loads the selection into the controls and enables them, or clears and disables them when
		/// nothing is selected.
		/// </summary>
		private void SetEnabled() {
			if ((lvAlerts.SelectedObjects != null) && (lvAlerts.SelectedObjects.Count > 0)) {
				AlertPresentationDetail sel = null;
				// Keeps only the first selected row, so with several rows selected the controls
				// show that row's values.
				foreach (var item in lvAlerts.SelectedObjects)
						if (sel == null)
							sel = item;
				cbSound.Enabled = btnPlay.Enabled = btnBrowse.Enabled = true;
				var sound = "<default>";
				if (sel != null)
					sound = sel.Sound;
				// Unhooking the handler stops the loaded text from being written back to every
				// selected row.
				cbSound.TextChanged -= cbSound_TextChanged;
				cbSound.Text = sound;
				cbSound.TextChanged += cbSound_TextChanged;

				// The level combo shares cbSound_TextChanged, so it is unhooked too while the
				// row's level is shown.
				cmbLevel.SelectedIndexChanged -= cbSound_TextChanged;
				// A LogEntry row gets only its own current level to choose from, so its level
				// can't be changed.
				cmbLevel.SetAllowedLevels(sel.EventType == EventType.LogEntry
										? new List<PresentationLevel>{ sel.Level }
										: _PresentationLevels);
				cmbLevel.SelectedValue = sel.Level;
				cmbLevel.SelectedIndexChanged += cbSound_TextChanged;

				cmbLevel.Enabled = cmbEmail.Enabled = true;

				// Reads the level that was set just above, so this must come after the
				// SelectedValue assignment.
				chbLoopSound.Enabled = IsSoundLoopingEnabled;
				chbLoopSound.CheckedChanged -= chbLoopSound_CheckedChanged;
				chbLoopSound.Checked = sel.LoopSound;
				chbLoopSound.CheckedChanged += chbLoopSound_CheckedChanged;


				cmbEmail.TextChanged -= cmbEmail_TextChanged;
				cmbEmail.Text = sel.EmailGroup;
				cmbEmail.TextChanged += cmbEmail_TextChanged;

				edFilter.Enabled = true;
				edFilter.TextChanged -= edFilter_TextChanged;
				edFilter.Text = sel.Filter;
				edFilter.TextChanged += edFilter_TextChanged;

				edChannel.Text = sel.Parent.Keyword;

				SetTimeRangeControl(sel.TimeRange);

				cbProperties.TextChanged -= cbProperties_TextChanged;
				edPropertyFilter.TextChanged -= cbProperties_TextChanged;

				cbProperties.Text = sel.AlertConfig.ExtFilterField;
				edPropertyFilter.Text = sel.AlertConfig.ExtFilterValue;

				cbProperties.TextChanged += cbProperties_TextChanged;
				edPropertyFilter.TextChanged += cbProperties_TextChanged;

				// The property names offered depend on the row's event type, so the list is
				// refilled on every selection.
				cbProperties.Items.Clear();
				cbProperties.Items.AddRange(EventSubjects.GetItems(sel.EventType));

				btnSetAll.Enabled = btEditTimeRange.Enabled = edPropertyFilter.Enabled = actAddFilter.Enabled = btEditMessagePattern.Enabled = btEditFilterPattern.Enabled = cbProperties.Enabled = true;

				// The row with index 0 in each entry can't be removed, so every entry keeps at
				// least its first config.
				actRemoveFilter.Enabled = lvAlerts.SelectedObject.Index > 0;
			} else {
				edChannel.Text = string.Empty;
				cbSound.SelectedIndex = 0;
				chbLoopSound.Checked = false;
				cmbEmail.Enabled = cmbLevel.Enabled = cbSound.Enabled = btnPlay.Enabled = btnBrowse.Enabled = false;
				cmbLevel.SelectedIndex = cmbEmail.SelectedIndex = -1;
				edFilter.Enabled = false;
				SetTimeRangeControl(null);
				edFilter.Text = string.Empty;
				cbProperties.Enabled = edPropertyFilter.Enabled = actAddFilter.Enabled = actRemoveFilter.Enabled = chbLoopSound.Enabled = btnSetAll.Enabled = btEditTimeRange.Enabled = btEditMessagePattern.Enabled = btEditFilterPattern.Enabled = false;
			}
		}

		/// <summary>
		/// Bases the answer on the level currently chosen in the combo, not on the selected rows.
		/// </summary>
		private bool IsSoundLoopingEnabled {
			get { return IsSoundLoopingEnabledFor(cmbLevel.SelectedValue); }
		}

		/// <summary>
		/// Looping is allowed only for the popup and standalone alert box levels.
		/// </summary>
		private bool IsSoundLoopingEnabledFor(PresentationLevel level) {
			return level == PresentationLevel.PopupMessage || level == PresentationLevel.StandaloneAlertBox;
		}

		/// <summary>
		/// The Tag holds the TimeRange object itself, and btEditTimeRange_Click reads it back from
		/// there. The text is for display only.
		/// </summary>
		private void SetTimeRangeControl(TimeRange timeRange) {
			edTimeRange.Tag = timeRange;
			edTimeRange.Text = timeRange==null ? string.Empty : timeRange.ToString();
		}

		/// <summary>
		/// Accepts the two placeholder entries or a path to a file that exists. A half-typed path
		/// fails, so cbSound_TextChanged stores nothing until the text is complete.
		/// </summary>
		private bool CheckCB() {
			return (cbSound.Text == "<default>") || (cbSound.Text == "<none>") || File.Exists(cbSound.Text);
		}

		/// <summary>
		/// Refills the list with the two placeholders, then adds every .wav file in the folder of
		/// the last picked file. Any error while listing the folder leaves just the placeholders.
		/// </summary>
		private void FillCB() {
			cbSound.Items.Clear();
			cbSound.Items.Add("<default>");
			cbSound.Items.Add("<none>");
			if (!string.IsNullOrEmpty(openFile.FileName))
				try {
					var dir = Path.GetDirectoryName(openFile.FileName);
					foreach (var file in Directory.GetFiles(dir, "*.wav"))
						cbSound.Items.Add(file);
				} catch { }
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SoundAlertsManager));
			this.controlPanel = new System.Windows.Forms.Panel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.chbLoopSound = new System.Windows.Forms.CheckBox();
			this.btEditFilterPattern = new System.Windows.Forms.Button();
			this.cbProperties = new System.Windows.Forms.ComboBox();
			this.edPropertyFilter = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.btEditMessagePattern = new System.Windows.Forms.Button();
			this.edChannel = new System.Windows.Forms.TextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.edFilter = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.cbSound = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btEditTimeRange = new System.Windows.Forms.Button();
			this.lblEmail = new System.Windows.Forms.Label();
			this.edTimeRange = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnEmailEdit = new System.Windows.Forms.Button();
			this.btnPlay = new System.Windows.Forms.Button();
			this.cmbEmail = new BRIRETO.WinForms.Controls.EmailSelector();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.cmbLevel = new PresentationLevelCombo();
			this.btnSetAll = new System.Windows.Forms.Button();
			this.btAdd = new System.Windows.Forms.Button();
			this.btRemove = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.openFile = new System.Windows.Forms.OpenFileDialog();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.addFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeFilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.actionList = new BRIRETO.WinForms.ActionList.ActionList(this.components);
			this.groupCommon = new BRIRETO.WinForms.ActionList.ActionGroup();
			this.actAddFilter = new BRIRETO.WinForms.ActionList.Action();
			this.actRemoveFilter = new BRIRETO.WinForms.ActionList.Action();
			this.lvAlerts = new AlertPresentationListView();
			this.controlPanel.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.contextMenu.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.actionList)).BeginInit();
			this.SuspendLayout();
			//
			// controlPanel
			//
			this.controlPanel.Controls.Add(this.groupBox1);
			this.controlPanel.Controls.Add(this.btAdd);
			this.controlPanel.Controls.Add(this.btRemove);
			this.controlPanel.Controls.Add(this.btnCancel);
			this.controlPanel.Controls.Add(this.btnOK);
			resources.ApplyResources(this.controlPanel, "controlPanel");
			this.controlPanel.Name = "controlPanel";
			//
			// groupBox1
			//
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.chbLoopSound);
			this.groupBox1.Controls.Add(this.btEditFilterPattern);
			this.groupBox1.Controls.Add(this.cbProperties);
			this.groupBox1.Controls.Add(this.edPropertyFilter);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.btEditMessagePattern);
			this.groupBox1.Controls.Add(this.edChannel);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.edFilter);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.cbSound);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.btEditTimeRange);
			this.groupBox1.Controls.Add(this.lblEmail);
			this.groupBox1.Controls.Add(this.edTimeRange);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.btnEmailEdit);
			this.groupBox1.Controls.Add(this.btnPlay);
			this.groupBox1.Controls.Add(this.cmbEmail);
			this.groupBox1.Controls.Add(this.btnBrowse);
			this.groupBox1.Controls.Add(this.cmbLevel);
			this.groupBox1.Controls.Add(this.btnSetAll);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			//
			// chbLoopSound
			//
			resources.ApplyResources(this.chbLoopSound, "chbLoopSound");
			this.chbLoopSound.Name = "chbLoopSound";
			this.chbLoopSound.UseVisualStyleBackColor = true;
			this.chbLoopSound.CheckedChanged += new System.EventHandler(this.chbLoopSound_CheckedChanged);
			//
			// btEditFilterPattern
			//
			resources.ApplyResources(this.btEditFilterPattern, "btEditFilterPattern");
			this.btEditFilterPattern.Name = "btEditFilterPattern";
			this.btEditFilterPattern.Click += new System.EventHandler(this.edPropFilterTest_Click);
			//
			// cbProperties
			//
			this.cbProperties.FormattingEnabled = true;
			resources.ApplyResources(this.cbProperties, "cbProperties");
			this.cbProperties.Name = "cbProperties";
			this.cbProperties.TextChanged += new System.EventHandler(this.cbProperties_TextChanged);
			//
			// edPropertyFilter
			//
			resources.ApplyResources(this.edPropertyFilter, "edPropertyFilter");
			this.edPropertyFilter.Name = "edPropertyFilter";
			this.edPropertyFilter.TextChanged += new System.EventHandler(this.cbProperties_TextChanged);
			//
			// label6
			//
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			//
			// btEditMessagePattern
			//
			resources.ApplyResources(this.btEditMessagePattern, "btEditMessagePattern");
			this.btEditMessagePattern.Name = "btEditMessagePattern";
			this.btEditMessagePattern.Click += new System.EventHandler(this.btTestPattern_Click);
			//
			// edChannel
			//
			resources.ApplyResources(this.edChannel, "edChannel");
			this.edChannel.Name = "edChannel";
			this.edChannel.ReadOnly = true;
			//
			// label5
			//
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			//
			// edFilter
			//
			resources.ApplyResources(this.edFilter, "edFilter");
			this.edFilter.Name = "edFilter";
			this.edFilter.TextChanged += new System.EventHandler(this.edFilter_TextChanged);
			//
			// label4
			//
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			//
			// label2
			//
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			//
			// cbSound
			//
			this.cbSound.Items.AddRange(new object[] {
            resources.GetString("cbSound.Items"),
            resources.GetString("cbSound.Items1")});
			resources.ApplyResources(this.cbSound, "cbSound");
			this.cbSound.Name = "cbSound";
			this.cbSound.TextChanged += new System.EventHandler(this.cbSound_TextChanged);
			//
			// label1
			//
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			//
			// btEditTimeRange
			//
			resources.ApplyResources(this.btEditTimeRange, "btEditTimeRange");
			this.btEditTimeRange.Name = "btEditTimeRange";
			this.btEditTimeRange.Click += new System.EventHandler(this.btEditTimeRange_Click);
			//
			// lblEmail
			//
			resources.ApplyResources(this.lblEmail, "lblEmail");
			this.lblEmail.Name = "lblEmail";
			//
			// edTimeRange
			//
			resources.ApplyResources(this.edTimeRange, "edTimeRange");
			this.edTimeRange.Name = "edTimeRange";
			this.edTimeRange.ReadOnly = true;
			//
			// label3
			//
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			//
			// btnEmailEdit
			//
			resources.ApplyResources(this.btnEmailEdit, "btnEmailEdit");
			this.btnEmailEdit.Name = "btnEmailEdit";
			this.btnEmailEdit.Click += new System.EventHandler(this.btnEmailEdit_Click);
			//
			// btnPlay
			//
			resources.ApplyResources(this.btnPlay, "btnPlay");
			this.btnPlay.Name = "btnPlay";
			this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
			//
			// cmbEmail
			//
			this.cmbEmail.FormattingEnabled = true;
			resources.ApplyResources(this.cmbEmail, "cmbEmail");
			this.cmbEmail.MailSettings = null;
			this.cmbEmail.Name = "cmbEmail";
			this.cmbEmail.TextChanged += new System.EventHandler(this.cmbEmail_TextChanged);
			//
			// btnBrowse
			//
			resources.ApplyResources(this.btnBrowse, "btnBrowse");
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			//
			// cmbLevel
			//
			this.cmbLevel.DisabledBackColor = System.Drawing.SystemColors.ButtonFace;
			this.cmbLevel.DisabledForeColor = System.Drawing.SystemColors.GrayText;
			this.cmbLevel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cmbLevel.DropDownHeight = 150;
			this.cmbLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cmbLevel, "cmbLevel");
			this.cmbLevel.Name = "cmbLevel";
			this.cmbLevel.SelectedValue = BRIRETO.Clients.WinForms.Classes.Alerts.PresentationLevel.SoundOnly;
			this.cmbLevel.SelectedIndexChanged += new System.EventHandler(this.cbSound_TextChanged);
			//
			// btnSetAll
			//
			resources.ApplyResources(this.btnSetAll, "btnSetAll");
			this.btnSetAll.Name = "btnSetAll";
			this.btnSetAll.Click += new System.EventHandler(this.btnSetAll_Click);
			//
			// btAdd
			//
			this.actionList.SetAction(this.btAdd, "actAddFilter");
			resources.ApplyResources(this.btAdd, "btAdd");
			this.btAdd.Name = "btAdd";
			//
			// btRemove
			//
			this.actionList.SetAction(this.btRemove, "actRemoveFilter");
			resources.ApplyResources(this.btRemove, "btRemove");
			this.btRemove.Name = "btRemove";
			//
			// btnCancel
			//
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			//
			// btnOK
			//
			resources.ApplyResources(this.btnOK, "btnOK");
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Name = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			//
			// openFile
			//
			resources.ApplyResources(this.openFile, "openFile");
			//
			// contextMenu
			//
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addFilterToolStripMenuItem,
            this.removeFilterToolStripMenuItem});
			this.contextMenu.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenu, "contextMenu");
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
			//
			// addFilterToolStripMenuItem
			//
			this.actionList.SetAction(this.addFilterToolStripMenuItem, "actAddFilter");
			this.addFilterToolStripMenuItem.Name = "addFilterToolStripMenuItem";
			resources.ApplyResources(this.addFilterToolStripMenuItem, "addFilterToolStripMenuItem");
			//
			// removeFilterToolStripMenuItem
			//
			this.actionList.SetAction(this.removeFilterToolStripMenuItem, "actRemoveFilter");
			this.removeFilterToolStripMenuItem.Name = "removeFilterToolStripMenuItem";
			resources.ApplyResources(this.removeFilterToolStripMenuItem, "removeFilterToolStripMenuItem");
			//
			// actionList
			//
			this.actionList.ActionGroups.Add(this.groupCommon);
			this.actionList.DesignAtRuntime = false;
			this.actionList.Images = null;
			this.actionList.UpdateEnabled = true;
			//
			// groupCommon
			//
			this.groupCommon.Actions.AddRange(new BRIRETO.WinForms.ActionList.Action[] {
            this.actAddFilter,
            this.actRemoveFilter});
			this.groupCommon.Name = "groupCommon";
			resources.ApplyResources(this.groupCommon, "groupCommon");
			//
			// actAddFilter
			//
			this.actAddFilter.IntroductionDate = new System.DateTime(2008, 6, 16, 1, 15, 50, 15);
			this.actAddFilter.Name = "actAddFilter";
			resources.ApplyResources(this.actAddFilter, "actAddFilter");
			this.actAddFilter.Click += new System.EventHandler(this.actAddFilter_Click);
			//
			// actRemoveFilter
			//
			this.actRemoveFilter.IntroductionDate = new System.DateTime(2008, 6, 16, 1, 15, 50, 421);
			this.actRemoveFilter.Name = "actRemoveFilter";
			resources.ApplyResources(this.actRemoveFilter, "actRemoveFilter");
			this.actRemoveFilter.Click += new System.EventHandler(this.actRemoveFilter_Click);
			//
			// lvAlerts
			//
			this.lvAlerts.AllowColumnReorder = true;
			this.lvAlerts.ContextMenuStrip = this.contextMenu;
			this.lvAlerts.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
			resources.ApplyResources(this.lvAlerts, "lvAlerts");
			this.lvAlerts.FullRowSelect = true;
			this.lvAlerts.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.lvAlerts.HideSelection = false;
			this.lvAlerts.MultiSelect = false;
			this.lvAlerts.Name = "lvAlerts";
			this.lvAlerts.SelectedObject = null;
			this.lvAlerts.SortColumn = "AlertPresentationDetail";
			this.lvAlerts.SortReverse = false;
			this.lvAlerts.UseCompatibleStateImageBehavior = false;
			this.lvAlerts.View = System.Windows.Forms.View.Details;
			this.lvAlerts.VirtualMode = true;
			this.lvAlerts.SelectedObjectsChanged += new System.EventHandler(this.lvAlerts_SelectionChanged);
			//
			// $this
			//
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.lvAlerts);
			this.Controls.Add(this.controlPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MaximizeBox = true;
			this.Name = "SoundAlertsManager";
			this.Load += new System.EventHandler(this.SoundAlertsManager_Load);
			this.controlPanel.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.contextMenu.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.actionList)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Sets the keyword on the entry for each notification channel and the event type on the
		/// entry for each event type except LogEntry, then fills the sound list and draws the list.
		/// </summary>
		private void SoundAlertsManager_Load(object sender, System.EventArgs e) {
			var channels = Global.Client.Messaging.Notifications.Channels.Get();

			foreach (NotificationChannel nc in channels) {
				var key = "Channel " + nc.Name;
				AlertPresentations[key].Keyword = key;
			}

			foreach (EventType et in Enum.GetValues(typeof(EventType)))
				if (et != EventType.LogEntry)
					AlertPresentations[et.ToString()].EventType = et;

			FillCB();
			SetEnabled();
			lvAlerts.List.Reload();
			lvAlerts.Focus(); // to actually draw the control in XP style we need to change focus
		}

		private void lvAlerts_SelectionChanged(object sender, System.EventArgs e) {
			SetEnabled();
		}

		/// <summary>
		/// Also handles level changes. LogEntry rows keep their level, and a row whose new level
		/// can't loop loses its loop flag. For example, choosing SoundOnly clears LoopSound and
		/// unchecks and disables the checkbox.
		/// </summary>
		private void cbSound_TextChanged(object sender, System.EventArgs e) {
			if (CheckCB() && lvAlerts.SelectedObjects!=null)
				foreach (var sel in lvAlerts.SelectedObjects.ToList()) {
					sel.Sound = cbSound.Text;
					if (sel.EventType != EventType.LogEntry)
						sel.Level = (PresentationLevel)cmbLevel.SelectedItem;
					if (!IsSoundLoopingEnabledFor(sel.Level))
						sel.LoopSound = false;
					lvAlerts.List.Changed(sel);
				}
			if (IsSoundLoopingEnabled)
				chbLoopSound.Enabled = true;
			else // sound looping not supported
				chbLoopSound.Enabled = chbLoopSound.Checked = false;
		}

		/// <summary>
		/// Refuses to play a path that does not exist. The placeholders pass the check and are
		/// handed to Sound.Play as they are.
		/// </summary>
		private void btnPlay_Click(object sender, System.EventArgs e) {
			if (!CheckCB()) {
				MessageDialog.AlertLocalized(FindForm(), "File {0} does not exist", cbSound.Text);
				return;
			}

			Sound.Play(cbSound.Text);
		}

		private void btnBrowse_Click(object sender, System.EventArgs e) {
			if (openFile.ShowDialog() == DialogResult.OK) {
				FillCB();
				cbSound.Text = openFile.FileName;
			}
		}

		/// <summary>
		/// Applies the sound to every row in the list, not just the selected ones. The level is
		/// applied only when one is chosen, and never to LogEntry rows.
		/// </summary>
		private void btnSetAll_Click(object sender, System.EventArgs e) {
			if (!CheckCB()) {
				MessageDialog.AlertLocalized(FindForm(), "File {0} does not exist", cbSound.Text);
				return;
			}
			foreach (var alert in lvAlerts.List) {
				alert.Sound = cbSound.Text;
				if (cmbLevel.SelectedItem != null)
					if (alert.EventType!=EventType.LogEntry)
						alert.Level = (PresentationLevel)cmbLevel.SelectedItem;
			}
			lvAlerts.List.Reload();
		}

		/// <summary>
		/// The OK button's DialogResult closes the dialog, and this handler first copies the
		/// working copy back.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e) {
			AlertPresentations.CopyTo(OrigAlertPresentations);
		}

		/// <summary>
		/// Setting SelectedItem to the typed text picks a matching list entry if there is one.
		/// Otherwise the free text is kept only if it matches the e-mail pattern, so typing "ops"
		/// with no such group stores an empty string.
		/// </summary>
		private void cmbEmail_TextChanged(object sender, System.EventArgs e) {
			if (lvAlerts.SelectedObjects!=null)
				foreach (var sel in lvAlerts.SelectedObjects.ToList()) {
					cmbEmail.SelectedItem = cmbEmail.Text;
					if (cmbEmail.SelectedItem != null)
						sel.EmailGroup = cmbEmail.SelectedItem.ToString();
					 else if (IsValidEmail(cmbEmail.Text))
							sel.EmailGroup = cmbEmail.Text;
						else
							sel.EmailGroup = string.Empty;
					lvAlerts.List.Changed(sel);
				}
		}

		private bool IsValidEmail(string strIn) {
			return System.Text.RegularExpressions.Regex.IsMatch(strIn, 
						@"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,}|[0-9]{1,3})(\]?)$");
		}

		private void btnEmailEdit_Click(object sender, System.EventArgs e) {
			MailSettingsForm.Edit(cmbEmail.MailSettings);
		}

		/// <summary>
		/// The editor is given the object taken from the Tag. When it returns true, that same
		/// reference is assigned to every selected row.
		/// </summary>
		private void btEditTimeRange_Click(object sender, System.EventArgs e) {
			var timeRange = edTimeRange.Tag as TimeRange;
			if (TimeRangeEditor.EditTimeRange(timeRange)) {
				SetTimeRangeControl(timeRange);
				if (lvAlerts.SelectedObjects != null)
					foreach (var sel in lvAlerts.SelectedObjects.ToList()) {
						sel.TimeRange = timeRange;
						lvAlerts.List.Changed(sel);
					}
			}
		}

		/// <summary>
		/// Runs the action on each row in a list copied from the current selection and tells the
		/// list that each row changed.
		/// </summary>
		private void SelectedObjectAction(Action<AlertPresentationDetail> action) {
			if (lvAlerts.SelectedObjects != null)
				foreach (var sel in lvAlerts.SelectedObjects.ToList()) {
					action(sel);
					lvAlerts.List.Changed(sel);
				}
		}

		private void edFilter_TextChanged(object sender, System.EventArgs e) {
			SelectedObjectAction(ap => ap.Filter = edFilter.Text);
		}

		/// <summary>
		/// Selects the first row that matches and stops there.
		/// </summary>
		private void SelectInList(Predicate<AlertPresentationDetail> match) {
			foreach (var sel in lvAlerts.List)
				if (match(sel)) {
					lvAlerts.SelectedObject = sel;
					return;
				}
		}

		private void btTestPattern_Click(object sender, System.EventArgs e) {
			EditPattern(edFilter);
		}

		private void EditPattern(TextBox editor) {
			editor.Text = RegexPatternDialog.EditPattern(editor.Text);
		}

		/// <summary>
		/// Adds an empty config to the parent of the selected row. The list is rebuilt because rows
		/// come from ConfigItems, and the new row is then found by reference.
		/// </summary>
		private void actAddFilter_Click(object sender, System.EventArgs e) {
			if (lvAlerts.SelectedObject != null) {
				var ac = new AlertConfig();
				lvAlerts.SelectedObject.Parent.ConfigItems.Add(ac);
				ReLoadList();
				SelectInList(apd => apd.AlertConfig == ac);
			}
		}

		/// <summary>
		/// Removes the selected config, rebuilds the list and selects the first remaining row of
		/// the same parent.
		/// </summary>
		private void actRemoveFilter_Click(object sender, System.EventArgs e) {
			if (lvAlerts.SelectedObject != null) {
				var currentParent = lvAlerts.SelectedObject.Parent;
				currentParent.ConfigItems.Remove(lvAlerts.SelectedObject.AlertConfig);
				ReLoadList();
				SelectInList(apd => apd.Parent == currentParent);
			}
		}

		/// <summary>
		/// Cancelling the menu when nothing is selected keeps both filter actions out of reach.
		/// </summary>
		private void contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			e.Cancel = lvAlerts.SelectedObject == null;
		}

		private void edPropFilterTest_Click(object sender, System.EventArgs e) {
			EditPattern(edPropertyFilter);
		}

		/// <summary>
		/// Both property boxes share this handler, so each change stores the trimmed field and the
		/// trimmed value together.
		/// </summary>
		private void cbProperties_TextChanged(object sender, System.EventArgs e) {
			var fld = cbProperties.Text.Trim();
			var val	= edPropertyFilter.Text.Trim();
			SelectedObjectAction(ap => {
				ap.AlertConfig.ExtFilterField = fld;
				ap.AlertConfig.ExtFilterValue = val;
			});
		}

		/// <summary>
		/// Only rows whose own level allows looping take the checkbox value. Other rows keep their
		/// flag.
		/// </summary>
		private void chbLoopSound_CheckedChanged(object sender, System.EventArgs e) {
			foreach (var sel in lvAlerts.SelectedObjects)
				if (IsSoundLoopingEnabledFor(sel.Level))
					sel.LoopSound = chbLoopSound.Checked;
		}
	}
}
