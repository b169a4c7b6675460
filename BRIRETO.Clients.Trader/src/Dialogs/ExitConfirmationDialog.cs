/*
 * Modal exit prompt that shows how many leaf orders are still working or have fills, along with
 * current positions, and returns the user's choice through OK. Exit carries DialogResult.Yes and
 * is the accept button, while Stay carries No and is the cancel button, so Enter and Escape map to
 * them. The Exit click handler can turn Yes into No when working orders remain and the user backs
 * out.
 */
#region

using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Fills;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Views.Positions;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Dialogs.Messages;

#endregion

namespace BRIRETO.Clients.Trader.Dialogs
{
  public class ExitConfirmationDialog : DialogBase
  {
    #region Variables

    private Button btnExit;
    private Button btnStay;
    private System.ComponentModel.IContainer components;
    private GroupBox groupBox1;
    private Label label1;
    private Label label2;
    private AvgPositionListView lvPositions;
    private Panel panel5;
    private TextBox tbFilledOrders;
    private TextBox tbWorkingOrders;

    #endregion

    #region Initialization

    public ExitConfirmationDialog()
    {
      InitializeComponent();
      _StoreParameters = false;
    }

    #endregion

    #region Properties

    private Api.ITalriTia Client => Global.Client;

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
        components?.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Returns true only for Yes, and the using block disposes the form after it closes.
    /// </summary>
    public static bool OK()
    {
      using (var dialog = new ExitConfirmationDialog())
      {
        return dialog.ShowDialog() == DialogResult.Yes;
      }
    }

    #endregion

    #region Events

    private void ExitConfirmationDialog_Load(object sender, EventArgs e)
    {
      var workingOrders = 0;
      var filledOrders = 0;

      // Orders with sub-orders are skipped. A state above 4 with at least one fill counts as
      // filled, any other non-final order counts as working, and final orders without fills count
      // in neither.
      foreach (var order in Client.Orders.Get().Where(order => !order.SubOrders.Any()))
      {
        if ((int)order.CurrentState > 4 && order.Fills.Count > 0)
          filledOrders++;
        else if (!order.IsFinalState)
          workingOrders++;
      }

      tbWorkingOrders.Text = workingOrders.ToString();
      tbFilledOrders.Text = filledOrders.ToString();
      lvPositions.List.LoadAll();
    }

    private void btnExit_Click(object sender, EventArgs e)
    {
      // Reads the count written on Load. If the warning is declined, setting No after the button's
      // Yes keeps the dialog from returning Yes.
      if (tbWorkingOrders.Text != "0")
      {
        if (!MessageDialog.Confirm(FindForm(),
          Resources.Localize(
            "You are exiting with open orders. These orders will continue to\nwork after exiting. Do you want to exit?"),
          Resources.Localize("Warning: Open Orders"), true))
          DialogResult = DialogResult.No;
      }
    }

    #endregion

    void ExitConfirmationDialog_FormClosed(object sender, FormClosedEventArgs e)
    {
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExitConfirmationDialog));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.lvPositions = new BRIRETO.Clients.WinForms.Views.Positions.AvgPositionListView(this.components);
      this.label2 = new System.Windows.Forms.Label();
      this.tbFilledOrders = new System.Windows.Forms.TextBox();
      this.tbWorkingOrders = new System.Windows.Forms.TextBox();
      this.panel5 = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.btnExit = new System.Windows.Forms.Button();
      this.btnStay = new System.Windows.Forms.Button();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Controls.Add(this.lvPositions);
      this.groupBox1.Controls.Add(this.label2);
      this.groupBox1.Controls.Add(this.tbFilledOrders);
      this.groupBox1.Controls.Add(this.tbWorkingOrders);
      this.groupBox1.Controls.Add(this.panel5);
      this.groupBox1.Controls.Add(this.label1);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // lvPositions
      // 
      this.lvPositions.Activation = System.Windows.Forms.ItemActivation.OneClick;
      resources.ApplyResources(this.lvPositions, "lvPositions");
      this.lvPositions.CustomColor = BRIRETO.WinForms.ExtListView.CustomColor.Fore;
      this.lvPositions.FullRowSelect = true;
      this.lvPositions.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
      this.lvPositions.Name = "lvPositions";
      this.lvPositions.SelectedObject = null;
      this.lvPositions.SortColumn = "IPositionWrapper";
      this.lvPositions.SortReverse = false;
      this.lvPositions.UseCompatibleStateImageBehavior = false;
      this.lvPositions.View = System.Windows.Forms.View.Details;
      this.lvPositions.VirtualMode = true;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // tbFilledOrders
      // 
      resources.ApplyResources(this.tbFilledOrders, "tbFilledOrders");
      this.tbFilledOrders.Name = "tbFilledOrders";
      this.tbFilledOrders.ReadOnly = true;
      // 
      // tbWorkingOrders
      // 
      resources.ApplyResources(this.tbWorkingOrders, "tbWorkingOrders");
      this.tbWorkingOrders.Name = "tbWorkingOrders";
      this.tbWorkingOrders.ReadOnly = true;
      // 
      // panel5
      // 
      resources.ApplyResources(this.panel5, "panel5");
      this.panel5.BackColor = System.Drawing.Color.Silver;
      this.panel5.Name = "panel5";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // btnExit
      // 
      this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Yes;
      resources.ApplyResources(this.btnExit, "btnExit");
      this.btnExit.Name = "btnExit";
      this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
      // 
      // btnStay
      // 
      this.btnStay.DialogResult = System.Windows.Forms.DialogResult.No;
      resources.ApplyResources(this.btnStay, "btnStay");
      this.btnStay.Name = "btnStay";
      // 
      // ExitConfirmationDialog
      // 
      this.AcceptButton = this.btnExit;
      resources.ApplyResources(this, "$this");
      this.CancelButton = this.btnStay;
      this.Controls.Add(this.btnStay);
      this.Controls.Add(this.btnExit);
      this.Controls.Add(this.groupBox1);
      this.Name = "ExitConfirmationDialog";
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExitConfirmationDialog_FormClosed);
      this.Load += new System.EventHandler(this.ExitConfirmationDialog_Load);
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);

    }
  }
}
