/*
 * Gives ticket code indexed access to each row's editors: order type, side, contract, prices,
 * factor, drip quantity and labels. It also exposes the flags, time and quantity editors shared by
 * the whole ticket, plus quantity helpers that take the same index. IOSOTicket adds an OCO check
 * box, a grouping method combo and a refresh of quote link visibility.
 */
using System.Windows.Forms;

namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
	public interface IOCOTicket
	{
		OrderTypeCombo OrderTypeCombo(int idx);
		OrderSideCombo SideCombo(int idx);
		ContractLookup ContractCombo(int idx);
		PriceEditBox PedLimit(int idx);
		PriceEditBox PedAux(int idx);
		PriceEditBox GetFactor(int idx);
		Label GetFactorLabel(int idx);
		QuantityEditor QeDripQty(int idx);
		Label ParamLabel(int idx);
		Label PriceLabel(int idx);
		ExtFlagsCombo OrderFlagsCombo { get; }
		OrderTimeEditor OrderTimeEditor { get; }

		QuantityEditor QtyEditor { get; }

		void UpdateMaxQty(int idx);

		int GetQty(int idx);

		bool IsQtyEmpty(int idx);

		void SetQty(int idx, int qty);

		void SetMultiplier(int idx, int mult);

		int MinWidth { get; }

		string Comments { get; set; }
	}

	public interface IOSOTicket : IOCOTicket
	{
		CheckBox OCOCheckBox { get; }
       void UpdateQuotesLinkVisibility();

		 Dialogs.OrderGroupingMethodCombo OrderGroupingMethod { get; }


      }
	}
