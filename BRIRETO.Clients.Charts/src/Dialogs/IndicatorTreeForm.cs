/*
 * Keeps one modeless indicator-catalogue window and offers a context-menu web search for the
 * indicator selected in its tree. Execute reuses the shared instance while it is visible,
 * otherwise creates and shows a new one, and brings the window to the front in both cases. The
 * menu text and enabled state are rebuilt each time the menu opens, and the click handler reads
 * the same tree selection.
 */
#pragma warning disable CA2213
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Controls;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;

namespace BRIRETO.Clients.Charts.Dialogs;

internal class IndicatorTreeForm : DialogBase
{
  /// <summary>
  /// Shared by all calls to Execute, this field keeps a reference to the last window created, even
  /// after that window is closed.
  /// </summary>
  private static IndicatorTreeForm _frm;

  public IndicatorTreeForm()
  {
    InitializeComponent();
  }

  public static void Execute()
  {
    // A closed or hidden instance is replaced by a new window rather than shown again.
    if (_frm == null || !_frm.Visible)
    {
      _frm = new IndicatorTreeForm();
      _frm.Show();
    }

    _frm.Activate();
  }

  private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
  {
    // The text is reset to the localized base on every opening, so an indicator name from an
    // earlier opening is not appended a second time.
    searchToolStripMenuItem.Text = Resources.Localize("Search Google for");
    searchToolStripMenuItem.Enabled = !string.IsNullOrEmpty(tree.SelectedIndicator);
    if (searchToolStripMenuItem.Enabled)
      searchToolStripMenuItem.Text += " " + tree.SelectedIndicator;
  }

  private void searchToolStripMenuItem_Click(object sender, EventArgs e)
  {
    // The indicator name is percent-encoded into the query string, and a null selection gives an
    // empty query.
    Tools.OpenLink("http://www.google.com/search?q=" + Uri.EscapeDataString(tree.SelectedIndicator ?? string.Empty));
  }

  #region Windows Form Designer generated code

  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
      components.Dispose();
    base.Dispose(disposing);
  }

  #endregion

  #region Windows Form Designer generated code

  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void InitializeComponent()
  {
    components = new Container();
    var resources = new ComponentResourceManager(typeof(IndicatorTreeForm));
    tree = new IndicatorTreeView();
    contextMenuStrip = new ContextMenuStrip(components);
    searchToolStripMenuItem = new ToolStripMenuItem();
    panel1 = new Panel();
    label1 = new Label();
    contextMenuStrip.SuspendLayout();
    panel1.SuspendLayout();
    SuspendLayout();
    // 
    // tree
    // 
    tree.ContextMenuStrip = contextMenuStrip;
    tree.CoreOnly = false;
    resources.ApplyResources(tree, "tree");
    tree.Name = "tree";
    // 
    // contextMenuStrip
    // 
    contextMenuStrip.Items.AddRange(new ToolStripItem[] {
      searchToolStripMenuItem});
    contextMenuStrip.Name = "contextMenuStrip";
    resources.ApplyResources(contextMenuStrip, "contextMenuStrip");
    contextMenuStrip.Opening += new CancelEventHandler(contextMenuStrip_Opening);
    // 
    // searchToolStripMenuItem
    // 
    searchToolStripMenuItem.Name = "searchToolStripMenuItem";
    resources.ApplyResources(searchToolStripMenuItem, "searchToolStripMenuItem");
    searchToolStripMenuItem.Click += new EventHandler(searchToolStripMenuItem_Click);
    // 
    // panel1
    // 
    panel1.Controls.Add(label1);
    resources.ApplyResources(panel1, "panel1");
    panel1.Name = "panel1";
    // 
    // label1
    // 
    resources.ApplyResources(label1, "label1");
    label1.Name = "label1";
    // 
    // IndicatorTreeForm
    // 
    resources.ApplyResources(this, "$this");
    Controls.Add(tree);
    Controls.Add(panel1);
    FormBorderStyle = FormBorderStyle.SizableToolWindow;
    Name = "IndicatorTreeForm";
    contextMenuStrip.ResumeLayout(false);
    panel1.ResumeLayout(false);
    ResumeLayout(false);
  }

  private IContainer components;
  private IndicatorTreeView tree;
  private Panel panel1;
  private Label label1;
  private ContextMenuStrip contextMenuStrip;
  private ToolStripMenuItem searchToolStripMenuItem;

  #endregion
}
#pragma warning restore CA2213
