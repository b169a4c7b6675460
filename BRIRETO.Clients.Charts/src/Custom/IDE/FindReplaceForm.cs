/*
 * Provides a modeless find and replace tool window bound to one source editor. The search and
 * replacement histories are static lists shared by all instances; they are copied into the combo
 * boxes only when an instance is constructed, and new terms are put at the front when they are
 * used. Closing the window only hides it, so one instance can be shown again with ShowFind or
 * ShowReplace. The actual searching and replacing is done by the editor control, using options
 * built from the two checkboxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.Charts.Custom.IDE
{
	internal class FindReplaceForm : FindReplaceBaseForm
	{
		private Panel pnlButtons;
		private Panel pnlFind;
		private Panel pnlReplace;
		private Panel pnlSettings;
		private Label label1;
		private Label label2;
		private Panel panel1;
		private Panel panel3;
		private Panel pnlReplaceButtons;
		private GroupBox groupBox1;
		private System.ComponentModel.Container components;
		private Button btnFind;
		private Button btnClose;
		private ComboBox cmbFind;
		private ComboBox cmbReplace;
		private CheckBox chkWholeWord;
		private CheckBox chkMatchCase;
		private Button btnReplaceAll;
		private Button btnReplace;
		private Button btnDoReplace;
		/// <summary>
		/// The editor that runs every search and replace and gets focus back when the window
		/// closes.
		/// </summary>
		private readonly SourceCodeEditorControl _TextBox;

		#region Constructors

		public FindReplaceForm(SourceCodeEditorControl editControl)
		{
			InitializeComponent();

			// Later additions to the static histories do not reach this instance's combo boxes.
			foreach (var find in _Finds)
			{
				cmbFind.Items.Add(find);
			}
				
			foreach (var replace in _Replaces)
			{
				cmbReplace.Items.Add(replace);
			}
				
			// Making the editor's form the owner keeps this tool window above it.
			Owner = editControl.FindForm();
			_TextBox = editControl;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		public void ShowFind()
		{
			pnlReplace.Visible = false;
			pnlReplaceButtons.Visible = false;
			this.Text = @"Find";
			Show();
			// Runs after Show and shrinks the window by the taller replace button, for example by
			// 25 when the buttons are 23 and 25 high, only while those buttons are still shown.
			if (btnDoReplace.Visible)
				Height -= Math.Max(btnDoReplace.Height, btnReplace.Height);
			btnDoReplace.Visible = false;
			btnReplace.Visible = false;

			cmbFind.Focus();
		}

		public string SearchText
		{
			get => cmbFind.Text;
			set => cmbFind.Text = value;
		}

		public void ShowReplace()
		{
			pnlReplace.Visible = true;
			pnlReplaceButtons.Visible = true;
			this.Text = @"Replace";
			Show();
			// The fixed height restores the space taken away by ShowFind.
			Height = 200;
			btnDoReplace.Visible = true;
			// btnReplace stays hidden in both modes; only btnDoReplace is offered here.
			btnReplace.Visible = false;

			cmbFind.Focus();
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Newest entries first, shared across instances for the life of the process.
		/// </summary>
		private static readonly List<string> _Finds = new List<string>();
		private static readonly List<string> _Replaces = new List<string>();

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(FindReplaceForm));
			pnlButtons = new Panel();
			panel3 = new Panel();
			btnClose = new Button();
			pnlReplaceButtons = new Panel();
			btnReplaceAll = new Button();
			panel1 = new Panel();
			btnDoReplace = new Button();
			btnReplace = new Button();
			btnFind = new Button();
			pnlFind = new Panel();
			cmbFind = new ComboBox();
			label1 = new Label();
			pnlReplace = new Panel();
			cmbReplace = new ComboBox();
			label2 = new Label();
			pnlSettings = new Panel();
			groupBox1 = new GroupBox();
			chkWholeWord = new CheckBox();
			chkMatchCase = new CheckBox();
			pnlButtons.SuspendLayout();
			panel3.SuspendLayout();
			pnlReplaceButtons.SuspendLayout();
			panel1.SuspendLayout();
			pnlFind.SuspendLayout();
			pnlReplace.SuspendLayout();
			pnlSettings.SuspendLayout();
			groupBox1.SuspendLayout();
			SuspendLayout();
			// 
			// pnlButtons
			// 
			pnlButtons.Controls.Add(panel3);
			pnlButtons.Controls.Add(pnlReplaceButtons);
			pnlButtons.Controls.Add(panel1);
			resources.ApplyResources(pnlButtons, "pnlButtons");
			pnlButtons.Name = "pnlButtons";
			// 
			// panel3
			// 
			panel3.Controls.Add(btnClose);
			resources.ApplyResources(panel3, "panel3");
			panel3.Name = "panel3";
			// 
			// btnClose
			// 
			btnClose.DialogResult = DialogResult.Cancel;
			resources.ApplyResources(btnClose, "btnClose");
			btnClose.Name = "btnClose";
			btnClose.Click += btnClose_Click;
			// 
			// pnlReplaceButtons
			// 
			pnlReplaceButtons.Controls.Add(btnReplaceAll);
			resources.ApplyResources(pnlReplaceButtons, "pnlReplaceButtons");
			pnlReplaceButtons.Name = "pnlReplaceButtons";
			// 
			// btnReplaceAll
			// 
			resources.ApplyResources(btnReplaceAll, "btnReplaceAll");
			btnReplaceAll.Name = "btnReplaceAll";
			btnReplaceAll.Click += btnReplaceAll_Click;
			// 
			// panel1
			// 
			panel1.Controls.Add(btnDoReplace);
			panel1.Controls.Add(btnReplace);
			panel1.Controls.Add(btnFind);
			resources.ApplyResources(panel1, "panel1");
			panel1.Name = "panel1";
			// 
			// btnDoReplace
			// 
			btnDoReplace.DialogResult = DialogResult.OK;
			resources.ApplyResources(btnDoReplace, "btnDoReplace");
			btnDoReplace.Name = "btnDoReplace";
			btnDoReplace.Click += btnDoReplace_Click;
			// 
			// btnReplace
			// 
			resources.ApplyResources(btnReplace, "btnReplace");
			btnReplace.Name = "btnReplace";
			btnReplace.Click += btnReplace_Click;
			// 
			// btnFind
			// 
			btnFind.DialogResult = DialogResult.OK;
			resources.ApplyResources(btnFind, "btnFind");
			btnFind.Name = "btnFind";
			btnFind.Click += btnFind_Click;
			// 
			// pnlFind
			// 
			pnlFind.Controls.Add(cmbFind);
			pnlFind.Controls.Add(label1);
			resources.ApplyResources(pnlFind, "pnlFind");
			pnlFind.Name = "pnlFind";
			// 
			// cmbFind
			// 
			resources.ApplyResources(cmbFind, "cmbFind");
			cmbFind.Name = "cmbFind";
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			// 
			// pnlReplace
			// 
			pnlReplace.Controls.Add(cmbReplace);
			pnlReplace.Controls.Add(label2);
			resources.ApplyResources(pnlReplace, "pnlReplace");
			pnlReplace.Name = "pnlReplace";
			// 
			// cmbReplace
			// 
			resources.ApplyResources(cmbReplace, "cmbReplace");
			cmbReplace.Name = "cmbReplace";
			// 
			// label2
			// 
			resources.ApplyResources(label2, "label2");
			label2.Name = "label2";
			// 
			// pnlSettings
			// 
			pnlSettings.Controls.Add(groupBox1);
			resources.ApplyResources(pnlSettings, "pnlSettings");
			pnlSettings.Name = "pnlSettings";
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(chkWholeWord);
			groupBox1.Controls.Add(chkMatchCase);
			resources.ApplyResources(groupBox1, "groupBox1");
			groupBox1.Name = "groupBox1";
			groupBox1.TabStop = false;
			// 
			// chkWholeWord
			// 
			resources.ApplyResources(chkWholeWord, "chkWholeWord");
			chkWholeWord.Name = "chkWholeWord";
			// 
			// chkMatchCase
			// 
			resources.ApplyResources(chkMatchCase, "chkMatchCase");
			chkMatchCase.Name = "chkMatchCase";
			// 
			// FindReplaceForm
			// 
			AcceptButton = btnFind;
			resources.ApplyResources(this, "$this");
			CancelButton = btnClose;
			Controls.Add(pnlSettings);
			Controls.Add(pnlReplace);
			Controls.Add(pnlFind);
			Controls.Add(pnlButtons);
			FormBorderStyle = FormBorderStyle.FixedToolWindow;
			Name = "FindReplaceForm";
			StoreParameters = false;
			Closing += FindReplace_Closing;
			pnlButtons.ResumeLayout(false);
			panel3.ResumeLayout(false);
			pnlReplaceButtons.ResumeLayout(false);
			panel1.ResumeLayout(false);
			pnlFind.ResumeLayout(false);
			pnlReplace.ResumeLayout(false);
			pnlSettings.ResumeLayout(false);
			groupBox1.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		#region Events

		private void btnReplace_Click(object sender, EventArgs e)
		{
			ShowReplace();
		}

		private void FindReplace_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancels a close by the user and hides instead, so the instance and its combo items
			// survive for the next Show call.
			if (e is FormClosingEventArgs args && args.CloseReason != CloseReason.UserClosing)
				return;
			e.Cancel = true;
			Hide();
		}

		private void btnFind_Click(object sender, EventArgs e)
		{
			FindNext();
			cmbFind.Focus();

			// Only the static history gets the new term here; FindNext already added it to this
			// form's combo box.
			if (cmbFind.Text != "" && !_Finds.Contains(cmbFind.Text))
			{
				_Finds.Insert(0, cmbFind.Text);
			}
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			_TextBox.Focus();
			Hide();
		}

		private void btnDoReplace_Click(object sender, EventArgs e)
		{
			if (!_Replaces.Contains(cmbReplace.Text))
			{
				_Replaces.Insert(0, cmbReplace.Text);
			}

			// Replaces only when the selection matches the search term, normally the match left by
			// the previous search, and then searches again. A first click with no selection
			// therefore only finds.
			if (_TextBox.richTextBox.SelectionLength > 0
				&& string.Equals(_TextBox.richTextBox.SelectedText, cmbFind.Text,
					chkMatchCase.Checked ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
			{
				_TextBox.richTextBox.SelectedText = cmbReplace.Text;
			}

			btnFind_Click(null, null);
		}

		#endregion


		#region Private methods

		/// <summary>
		/// With neither box checked this is RichTextBoxFinds.None.
		/// </summary>
		System.Windows.Forms.RichTextBoxFinds FindOptions 
		{
			get 
			{
				System.Windows.Forms.RichTextBoxFinds findOptions = System.Windows.Forms.RichTextBoxFinds.None;
				if (chkMatchCase.Checked)
				{
					findOptions |= System.Windows.Forms.RichTextBoxFinds.MatchCase;
				}
				if (chkWholeWord.Checked)
				{
					findOptions |= System.Windows.Forms.RichTextBoxFinds.WholeWord;
				}

				return findOptions;
			}
		}

		private void btnReplaceAll_Click(object sender, EventArgs e)
		{
			string findString = cmbFind.Text;
			// An empty search does nothing, but an empty replacement is allowed and is recorded in
			// the history.
			if (findString == "")
				return;

			if (!_Replaces.Contains (cmbReplace.Text))
			{
				_Replaces.Insert(0, cmbReplace.Text);
			}
			
			bool found = false;
			// This is a case-sensitive linear scan. It adds the term to this form's combo box but
			// not to the static find history.
			foreach (string f in cmbFind.Items)
			{
				if (f == findString)
				{
					found = true;
					break;
				}
			}

			if (!found)
				cmbFind.Items.Add(findString);

			// A false result from the editor means nothing was replaced, and the user is told the
			// text was not found.
			if (!_TextBox.ReplaceAll(findString, cmbReplace.Text, FindOptions))
			{
				MessageDialog.AlertLocalized(
					FindForm(),
					"The following specified text was not found:\n{0}",
					findString);
			}
		}

		/// <summary>
		/// Public so that callers can repeat the last search without clicking btnFind.
		/// </summary>
		public void FindNext()
		{
			string findString = cmbFind.Text;
			if (findString == "")
				return;

			bool found = false;
			foreach (string f in cmbFind.Items)
			{
				if (f == findString)
				{
					found = true;
					break;
				}
			}

			if (!found)
				cmbFind.Items.Add(findString);

			if (! _TextBox.FindNext(findString, FindOptions))
			{
				MessageDialog.AlertLocalized(
					FindForm(),
					"The following specified text was not found:\n{0}",
					findString);
			}
		}

		#endregion
	}
}
