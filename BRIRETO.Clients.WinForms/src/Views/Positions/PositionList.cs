/*
 * Keeps a sorted list of position wrappers in step with the client session and picks net-volume
 * colours for positions. The constructor subscribes PositionList to allocation-block changes, plus
 * login completion and average-price format changes when a client exists, and Dispose removes
 * these handlers. Logins and allocation changes reload the list, while format changes only raise a
 * list-changed notification. The two colorers map net volume to long, short or flat colours.
 */
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Positions;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.PositionWrappers;
using BRIRETO.Clients.WinForms.Classes.Tools;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList;

namespace BRIRETO.Clients.WinForms.Views.Positions
{
    public class PositionList : ExtList<IPositionWrapper>
    {
        public PositionList() : this(Comparer<IPositionWrapper>.Default) {}

		public PositionList(IComparer<IPositionWrapper> comparer) : base(comparer)
		{
            Classes.Hub.Accounts.AllocationBlocks.PropertyChanged += AllocationBlocksPropertyChanged;

			// Login and price-format handlers need a client; without one, only allocation changes
			// trigger reloads.
			if (Client != null)
			{
                Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
                Global.GlobalConfig.AvgCustomPriceFormat.Changed += AvgCustomPriceFormat_Changed;
			}
		}

        ITalriTia Client { get { return Global.Client; } }

		public override void Dispose()
		{

            if (Client != null)
			{
                Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
                Global.GlobalConfig.AvgCustomPriceFormat.Changed -= AvgCustomPriceFormat_Changed;

                Classes.Hub.Accounts.AllocationBlocks.PropertyChanged -= AllocationBlocksPropertyChanged;
            }

			// Handlers are detached first, so no event reaches the list while the base class is
			// disposing.
			base.Dispose();
		}

        void TalriTia_OnLoginCompleted(ITalriTia a, LoginCompleteEventArgs _)
		{
			Reload();
		}

		void AllocationBlocksPropertyChanged(IReadOnlyList<IAllocationBlock> a)
		{
			Reload();
		}

		void AvgCustomPriceFormat_Changed(object sender, CustomPriceFormatEventArgs e)
		{
			// A format change leaves the positions themselves unchanged, so a list-changed
			// notification is raised instead of a full Reload.
			RaiseListChanged();
		}
	}

	class PositionNetColorer : BRIRETO.WinForms.ExtList.Colors.Colorer<IPosition>
	{
		readonly BRIRETO.WinForms.ExtList.Colors.MoneyColorer<int>   _moneyColorer = new BRIRETO.WinForms.ExtList.Colors.MoneyColorer<int>(Global.clLong, Global.clShort, Global.clFlat);

		public override System.Drawing.Color Get(IPosition item)
		{
			return  _moneyColorer.Get(item.Net.Volume);
		}

	}

	public class PositionWrapperNetColorer : BRIRETO.WinForms.ExtList.Colors.Colorer<IPositionWrapper>
	{
		/// <summary>
		/// Public and static, so all instances and outside code share this one colorer.
		/// </summary>
		public static BRIRETO.WinForms.ExtList.Colors.MoneyColorer<int> MoneyColorer = new BRIRETO.WinForms.ExtList.Colors.MoneyColorer<int>(Global.clLong, Global.clShort, Global.clFlat);


		public override System.Drawing.Color Get(IPositionWrapper item)
		{
			// Custom compound contracts that are not flat show light blue; every other position
			// gets its colour from net volume through the shared colorer.
			return  item.ContractKind.IsCustomCompound() && !Classes.Tools.APITools.IsFlat(item) ? System.Drawing.Color.LightBlue : MoneyColorer.Get(item.Net.Volume);
		}
	}
}
