/*
 * A combo of order flags, each wrapped in FlagWrapper, whose list is rebuilt from an asset
 * policy's AllOrderFlags. The previous selection is kept across a rebuild when one existed. The
 * constructor loads the futures policy and sets a localized formatter. FillOrder and InitEditor
 * copy the selected flags into an order draft and set the selection from stored flags.
 */
using LanguageExt;
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.AssetClassConditions;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Panels.OrderTicket;
using BRIRETO.WinForms.ExtCombo;
using BRIRETO.WinForms.ExtList.Formats;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Controls
{
    public class ExtFlagsCombo : ExtCombo<ExtFlagsCombo.FlagWrapper>
    {
        public struct FlagWrapper
        {
            public OrderFlags Flags;

            public override string ToString()
            {
                // None is shown as DAY; any other value is shown by its enum name.
                if (Flags != OrderFlags.None)
                {
                    return Flags.ToString();
                }
                else
                {
                    return "DAY";
                }
            }
        }

        public ExtFlagsCombo()
        {
            UpdateAssetClass(AssetClassConditions.GetPolicy(AssetPolicyType.Futures), UITicketType.Standard);
            m_Formatter = Singleton<LocalizedFormatter<FlagWrapper>>.Instance;
        }

        public void UpdateAssetClass(IAssetPolicy assetPolicy, UITicketType ticketType)
        {
            UpdateAssetClass(assetPolicy, ticketType, OrderType.Undefined);
        }

        public void UpdateAssetClass(IAssetPolicy assetPolicy, UITicketType ticketType, OrderType orderType)
        {
            // The old value is kept only if something was selected, as an Option, and it is
            // applied again after LoadList through IfSome.
            Option<FlagWrapper> prevValue = SelectedIndex > -1 ? Optional(SelectedValue) : None;
            m_Values.Clear();
            // The list is always AllOrderFlags here; the ticket type and order type arguments do
            // not filter it.
            foreach (OrderFlags f in assetPolicy.AllOrderFlags)
            {
                m_Values.Add(new FlagWrapper { Flags = f });
            }

            LoadList();
            prevValue.IfSome(s => SelectedValue = s);
        }

        internal void UpdateAssetClass(IContract contract, IAssetPolicy assetPolicy, UITicketType ticketType)
        {
            UpdateAssetClass(contract, assetPolicy, ticketType, OrderType.Undefined);
        }

        internal void UpdateAssetClass(IContract contract, IAssetPolicy assetPolicy, UITicketType ticketType, OrderType orderType)
        {
            // A non-null contract decides the policy, and the given policy is used only when the
            // contract is null.
            UpdateAssetClass(contract != null ? AssetClassConditions.GetPolicy(contract) : assetPolicy, ticketType, orderType);
        }

        public void FillOrder(UIOrderDraft draft)
        {
            draft.Flags = SelectedValue.Flags;
        }

        public void InitEditor(OrderFlags orderFlags)
        {
            FlagWrapper fw = new FlagWrapper { Flags = orderFlags };
            SelectedValue = fw;
            // When the flags are not in the list, nothing gets selected, so the first item is
            // chosen instead.
            if (SelectedIndex == -1)
            {
                SelectedIndex = 0;
            }
        }
    }
}
