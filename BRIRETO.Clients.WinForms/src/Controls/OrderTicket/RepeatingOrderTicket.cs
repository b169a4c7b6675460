/*
 * A futures order ticket that adds a target price box next to the limit price. After
 * SwitchToLimitView, each limit edit moves the target a stored number of ticks away from the
 * limit: above it for a buy, below it for a sell. Editing the target by hand recomputes that tick
 * count. A contract change resets the target's format and sets the count to zero.
 */
using System;
using System.Windows.Forms;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Controls.OrderTicket
{
    public partial class RepeatingOrderTicket : SimpleTicket
    {
        public RepeatingOrderTicket()
        {
              InitializeComponent();
                        SetUIAssetClass(AssetPolicyType.Futures);

        }

        public void SwitchToLimitView()
        {
            LockOnType(OrderType.Limit);
            PedLimit.TextChanged += PedLimit_TextChanged;
        }
        void PedLimit_TextChanged(object sender, EventArgs e)
        {
            pedTarget.MinValue = TickSize;
            pedTarget.MaxValue = double.MaxValue;
            if (IsBuy)
            {
                pedTarget.MaxValue = double.MaxValue;
                pedTarget.MinValue = PedLimit.Price;
            }
            else
            {
                pedTarget.MaxValue = PedLimit.Price;
                pedTarget.MinValue = TickSize;
            }
            // The handler is detached while Price is set in code so that this change does not
            // recompute Factor.
            pedTarget.TextChanged -= pedTarget_TextChanged;
            // For example, a buy with limit 100, Factor 3 and tick 0.25 gives a target of 100.75.
            pedTarget.Price = IsBuy ? PedLimit.Price + Factor * TickSize : PedLimit.Price - Factor * TickSize;
            pedTarget.TextChanged += pedTarget_TextChanged;
        }
        public double TickSize
        {
            get
            {
                IContract contract = ContractSelector.SelectedValue;

                // Without a selected contract, a tick of 0.01 is used.
                return contract != null ? contract.TickSize : 0.01;
            }
        }
        protected override void UpdatePriceControls()
        {
            base.UpdatePriceControls();

            IContract contract = ContractSelector.SelectedValue;
            if (contract != null)
            {
                pedTarget.setParameters(contract.PriceFormat, contract.PriceMultiplier, contract.TickSize, contract.CurrentPrice != null ? contract.CurrentPrice.LastPrice : 0);
            }
            else
            {
                pedTarget.setParameters(0, 1, 1, 0);
            }
            Factor = 0;
        }

        public int Factor { get; private set; }
        void pedTarget_TextChanged(object sender, EventArgs e)
        {
            // This is the distance to the limit, rounded to whole ticks: |100 - 100.75| / 0.25 =
            // 3.
            Factor = (int)Math.Round(Math.Abs(PedLimit.Price - pedTarget.Price) / TickSize);
        }
    }
}
