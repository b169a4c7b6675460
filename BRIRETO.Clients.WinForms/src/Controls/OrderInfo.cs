/*
 * Fills one confirmation line from an order draft: the constructor builds the labels, then
 * Initialize chooses the prefix label, the side label and the order text. When several lines are
 * stacked, isFirst and isLast decide which line gets the prefix and which gets the closing mark.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BRIRETO.Api;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.Domain.Common;

namespace BRIRETO.Clients.WinForms.Controls
{
    public partial class OrderInfo : System.Windows.Forms.UserControl
    {
        public OrderInfo(UIOrderDraft draft, bool isFirst = true, bool isLast = true)
        {
            InitializeComponent();
            Initialize(draft, isFirst, isLast);
        }

        private void Initialize(UIOrderDraft draft, bool isFirst, bool isLast)
        {
            lSend.Visible = isFirst && draft is UINewOrderDraft;
            // Reads the lSend state set just above: a first line for any other draft says Modify,
            // and later lines show neither.
            lModify.Visible = isFirst && !lSend.Visible;

            if (draft.CustomCompound != null)
            {
                lSide.Visible = false;
                lOrder.Text = APITools.DraftToString(draft);
            }
            else
            {
                lSide.Visible = draft.Contract != null;
                if (lSide.Visible)
                {
                    var sideText = draft.Side.ToString().ExpandCamelCasing();
                    lSide.Text = sideText.ToUpper();
                    lSide.ForeColor = draft.Side.IsBuySide() ? Color.Green : Color.Red;
                    // The side word is cut because lSide already shows it, and then every space is
                    // doubled; for example, "Buy 10 ESZ5" with side "Buy" becomes "  10  ESZ5".
                    lOrder.Text = APITools.DraftToString(draft).Replace(sideText, "").Replace(" ", "  ");
                }
                else
                {
                    lOrder.Text = APITools.DraftToString(draft);
                }
            }

            if (isLast)
            {
                lOrder.Text += "?";
            }
        }
    }
}
