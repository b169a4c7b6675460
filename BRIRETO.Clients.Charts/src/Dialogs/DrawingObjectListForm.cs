/*
 * Lists the drawing objects of the chart's current profile in a virtual list view and lets the
 * user activate, edit, delete the selected or delete all of them. Execute must set ChartControl
 * before FillSeries, since ChartProfile reads the chart's current profile on every access. Single
 * and ranged selection events from the list view both go through SelectItems, which toggles the
 * buttons and marks the chosen objects active. Every removal deletes the objects and then reloads
 * the list from the profile.
 */
#pragma warning disable CA2213
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.ExtListView;

namespace BRIRETO.Clients.Charts.Dialogs;

internal class DrawingObjectListForm : DialogBase
{
  public DrawingObjectListForm() { InitializeComponent(); }

  private void ListViewOnVirtualItemsSelectionRangeChanged(object sender,
    ListViewVirtualItemsSelectionRangeChangedEventArgs e)
  {
    SelectItems(e.IsSelected, e.StartIndex, e.EndIndex);
  }

  private ChartProfile ChartProfile => ChartControl.CurrentProfile;

  public static void Execute(Controls.Chart.ChartControl ChartControl)
  {
    using var frm = new DrawingObjectListForm();
    frm.ChartControl = ChartControl;
    frm.FillSeries();
    frm.ShowDialog();
  }

  private void listView_SelectedIndexChanged(object sender, EventArgs e)
  {
    // Selections of several items are left to the range-selection handler, so this handler covers
    // only one item or none. With item 4 selected it calls SelectItems(true, 4, 4). With nothing
    // selected it calls SelectItems(false, 0, -1), which only disables the buttons.
    if (listView.SelectedIndices.Count > 1)
      return;

    var index = listView.SelectedIndices.Count > 0 ? listView.SelectedIndices[0] : 0;
    SelectItems(listView.SelectedIndices.Count > 0, index, index + listView.SelectedIndices.Count - 1);
  }

  private void SelectItems(bool selected, int startIndex, int stopIndex)
  {
    btnProperties.Enabled = selected;
    btnRemove.Enabled = selected;

    if (!selected)
      return;

    // The drawing tool currently selected on the chart is deactivated before the new range is
    // activated.
    if (ChartControl.SelectedDrawingTool != null)
      ChartControl.SelectedDrawingTool.Active = false;

    // Both bounds are inclusive, so a range from 2 to 5 activates four objects.
    for (var I = startIndex; I <= stopIndex; I++)
      listView.List[I].Active = true;
  }

  private void btnProperties_Click(object sender, EventArgs e)
  {
    if (listView.SelectedIndices.Count <= 0)
      return;

    // Only the first selected object is edited, even when several are selected.
    var drawingObject = listView.List[listView.SelectedIndices[0]];
    var setAsDefault = false;
    if (!PropertyDialog.EditChartObject(drawingObject, drawingObject.Title, ref setAsDefault))
      return;

    // The object's settings are saved as defaults only when the edit dialog returned true and also
    // set setAsDefault.
    if (setAsDefault)
      ChartConfig.Instance.DefaultSeriesProperties.Save(drawingObject);
  }

  private void btnRemove_Click(object sender, EventArgs e)
  {
    Remove(true);
  }

  private void btnRemoveAll_Click(object sender, EventArgs e)
  {
    // Remove All asks for confirmation first, while removing only the selection does not.
    if (
      !MessageDialog.Confirm(FindForm(), Resources.Localize("Do you want to remove all objects?"),
        Resources.Localize("Remove Objects"), true)) return;
    Remove(false);
  }

  private void Remove(bool onlySelected)
  {
    // Objects are gathered by index first and deleted afterwards, so no deletion happens while
    // list view indices are still being read.
    var list = new List<DrawingObject>();

    for (var I = 0; I < listView.Items.Count; I++)
    {
      if (!onlySelected || listView.Items[I].Selected)
        list.Add(listView.List[I]);
    }

    foreach (var drawingObject in list)
      drawingObject.Delete();

    FillSeries();
  }

  private void FillSeries()
  {
    listView.List.Load(ChartProfile.DrawingObjects);
    // Remove All stays disabled while the reloaded list is empty.
    btnRemoveAll.Enabled = listView.List.Count > 0;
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
    components = new System.ComponentModel.Container();
    DrawingObjectView objectView1 = new DrawingObjectView();
    var resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawingObjectListForm));
    listView = new DrawingObjectListView();
    btnProperties = new Button();
    btnClose = new Button();
    panel1 = new Panel();
    btnRemoveAll = new Button();
    btnRemove = new Button();
    panel1.SuspendLayout();
    SuspendLayout();
    // 
    // listView
    // 
    listView.AllowColumnReorder = true;
    listView.ColumnView = objectView1;
    listView.CustomColor = CustomColor.Back;
    resources.ApplyResources(listView, "listView");
    listView.FullRowSelect = true;
    listView.HideSelection = false;
    listView.Name = "listView";
    listView.SelectedObject = null;
    listView.SortColumn = "Time";
    listView.Sorting = SortOrder.Ascending;
    listView.SortReverse = true;
    listView.UseCompatibleStateImageBehavior = false;
    listView.View = View.Details;
    listView.VirtualMode = true;
    listView.SelectedIndexChanged += new EventHandler(listView_SelectedIndexChanged);
    listView.VirtualItemsSelectionRangeChanged +=
      new ListViewVirtualItemsSelectionRangeChangedEventHandler(ListViewOnVirtualItemsSelectionRangeChanged);
    // 
    // btnProperties
    // 
    resources.ApplyResources(btnProperties, "btnProperties");
    btnProperties.Name = "btnProperties";
    btnProperties.UseVisualStyleBackColor = true;
    btnProperties.Click += new EventHandler(btnProperties_Click);
    // 
    // btnClose
    // 
    resources.ApplyResources(btnClose, "btnClose");
    btnClose.DialogResult = DialogResult.Cancel;
    btnClose.Name = "btnClose";
    btnClose.UseVisualStyleBackColor = true;
    // 
    // panel1
    // 
    panel1.Controls.Add(btnRemoveAll);
    panel1.Controls.Add(btnRemove);
    panel1.Controls.Add(btnClose);
    panel1.Controls.Add(btnProperties);
    resources.ApplyResources(panel1, "panel1");
    panel1.Name = "panel1";
    // 
    // btnRemoveAll
    // 
    resources.ApplyResources(btnRemoveAll, "btnRemoveAll");
    btnRemoveAll.Name = "btnRemoveAll";
    btnRemoveAll.UseVisualStyleBackColor = true;
    btnRemoveAll.Click += new EventHandler(btnRemoveAll_Click);
    // 
    // btnRemove
    // 
    resources.ApplyResources(btnRemove, "btnRemove");
    btnRemove.Name = "btnRemove";
    btnRemove.UseVisualStyleBackColor = true;
    btnRemove.Click += new EventHandler(btnRemove_Click);
    // 
    // DrawingObjectListForm
    // 
    resources.ApplyResources(this, "$this");
    AutoScaleMode = AutoScaleMode.Font;
    Controls.Add(listView);
    Controls.Add(panel1);
    FormBorderStyle = FormBorderStyle.Sizable;
    MaximizeBox = true;
    Name = "DrawingObjectListForm";
    StoreParameters = false;
    panel1.ResumeLayout(false);
    ResumeLayout(false);
  }

  /// <summary>
  /// This field is set by Execute and is null until then, so FillSeries and ChartProfile rely on
  /// that assignment coming first.
  /// </summary>
  private Controls.Chart.ChartControl ChartControl;
  private IContainer components;
  private Button btnProperties;
  private Button btnClose;
  private Panel panel1;
  private Button btnRemove;
  private Button btnRemoveAll;
  private DrawingObjectListView listView;

  #endregion
}
#pragma warning restore CA2213
