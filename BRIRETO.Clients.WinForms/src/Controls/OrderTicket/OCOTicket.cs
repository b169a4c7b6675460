/*
 * Two-leg order panel behind IOCOTicket: index-taking accessors return the leg-1 control when the
 * index is 1 and the leg-2 control for any other value. Contract, quantity, flags, timing and
 * comments are shared, so those members ignore the index. Picking a contract mirrors its text into
 * a read-only box and shows the add-to-quotes link, which hands the selected contract to the quote
 * list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
   public partial class OCOTicket : UserControl, IOCOTicket
   {
      public OCOTicket()
      {
         InitializeComponent();

         contractCombo1.TextChanged += contractCombo1_TextChanged;
         // Skipping this at design time keeps the comments panel visible in the designer; at run
         // time it shows only when ControlHelper.IsTDM is true.
         if(LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            commentsPanel.Visible = ControlHelper.IsTDM;
      }

      private void contractCombo1_TextChanged(object sender, EventArgs e)
      {
         edSymbolText.Text = contractCombo1.Text;
      }

      public OrderTypeCombo OrderTypeCombo(int idx) { return idx == 1 ? orderTypeCombo1 : orderTypeCombo2; }
      public OrderSideCombo SideCombo(int idx) { return idx == 1 ? cbSellBuy1 : cbSellBuy2; }
      public ContractLookup ContractCombo(int idx) { return contractCombo1; }
      public PriceEditBox PedLimit(int idx) { return idx == 1 ? pedLimit1 : pedLimit2; }
      public PriceEditBox PedAux(int idx) { return idx == 1 ? pedAux1 : pedAux2; }

      public void UpdateMaxQty(int idx)
      {
         qtyCombo.RemoveItemsOverMaxQty();
      }

      public int GetQty(int idx)
      {
         return qtyCombo.Value;
      }

      public ExtFlagsCombo OrderFlagsCombo { get { return orderFlagsCombo; } }
      public OrderTimeEditor OrderTimeEditor { get { return orderTimeEditor; } }

      public void SetQty(int idx, int qty)
      {
         qtyCombo.Value = qty;
      }

      public void SetMultiplier(int idx, int mult)
      {
         qtyCombo.Fill(mult);
      }

      public QuantityEditor QeDripQty(int idx) { return idx == 1 ? qeDripQty1 : qeDripQty2; }
      public Label ParamLabel(int idx) { return idx == 1 ? lblParam1 : lblParam2; }
      public Label PriceLabel(int idx) { return idx == 1 ? lbPrice1 : lbPrice2; }
      public PriceEditBox GetFactor(int idx) { return idx == 1 ? factor1 : factor2; }
      public Label GetFactorLabel(int idx) { return idx == 1 ? lbFactor1 : lbFactor2; }
      /// <summary>
      /// Zero counts as empty, and the designer starts the quantity at 0, so a fresh ticket reports
      /// empty for both legs.
      /// </summary>
      public bool IsQtyEmpty(int idx) { return qtyCombo.Value == 0; }
      /// <summary>
      /// The minimum width is the time editor's right edge.
      /// </summary>
      public int MinWidth { get { return orderTimeEditor.Right; } }

      public string Comments
      {
         get { return commentsTextBox.Text; }
         set { commentsTextBox.Text = value; }
      }

      public QuantityEditor QtyEditor { get { return qtyCombo; } }

      public void UpdateQuotesLinkVisibility()
      {
         // The link shows only while a contract is selected.
         llAddToQuotes.Visible = contractCombo1.SelectedValue != null;
      }

      private void contractCombo1_SelectedValueChanged(object sender, EventArgs e)
      {
         UpdateQuotesLinkVisibility();
      }

      private void llAddToQuotes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
      {
         QuoteListPanels.AddQuote(null, contractCombo1.SelectedValue);
      }
   }
}
