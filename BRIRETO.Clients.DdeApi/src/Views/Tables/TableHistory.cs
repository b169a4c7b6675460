/*
 * Keeps a bar history per contract, with each Bar built using the table's interval. Incoming bar
 * batches are merged into the stored list by open time, and then that contract's cells are
 * refreshed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Subscriptions.Bars;
using BRIRETO.Clients.DdeApi.Classes.Contract;
using LanguageExt.UnsafeValueAccess;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
	public class TableHistory : TableContractSubobjects<Bar>
	{
		private readonly TimeSpan _interval;

		public TableHistory(string tableName, TimeSpan interval) : base(tableName)
		{
			_interval = interval;
			Client.Subscriptions.Bars.BarsReceived += TalriTia_OnBarsReceived;
		}

		private ITalriTia Client => Global.Client;

		private void TalriTia_OnBarsReceived(ITalriTia a, BarsReceivedEventArgs e)
		{
			OnBarsReceived(e.Subscription, e.Bars);
		}

		private void OnBarsReceived(IBarSubscription subscription, IReadOnlyList<BRIRETO.Api.Subscriptions.Bars.Bar> bars)
		{
			if (!bars.Any()) return;
			Bar? _Bar = GetSubobject(subscription.Contract, false);
			// A batch is ignored when it is empty, when the contract has no subobject, or when it
			// comes from a subscription other than the subobject's current one.
			if ((_Bar == null) || !Equals(_Bar.Subscription.ValueUnsafe(), subscription)) return;
			// When the batch's first bar matches the last stored bar, that bar is replaced: 10:00
			// to 10:02 plus a batch of 10:02 and 10:03 gives 10:00 to 10:03. A batch entirely
			// before the first stored bar is prepended, any other overlap replaces all stored
			// bars, and later bars are appended.
			if (_Bar.Bars.Any() && (_Bar.Bars[_Bar.Bars.Count - 1].OpenTimestamp >= bars[0].OpenTimestamp))
			{
				if (_Bar.Bars[_Bar.Bars.Count - 1].OpenTimestamp == bars[0].OpenTimestamp)
				{
			        _Bar.Bars.RemoveAt(_Bar.Bars.Count - 1);
					_Bar.Bars.AddRange(bars);
				}
                else
				{
                    if (_Bar.Bars[0].OpenTimestamp > bars[bars.Count - 1].OpenTimestamp)
                    {
                        _Bar.Bars.InsertRange(0, bars);
                    }
                    else
                    {
                        _Bar.Bars.Clear();
                        _Bar.Bars.AddRange(bars);
					}
				}
			}
			else
			{
				_Bar.Bars.AddRange(bars);
			}
			Refresh(subscription.Contract);
		}

		protected override Bar Create(IContract contract)
		{
			return new Bar(contract, _interval);
		}

		public override void Dispose()
		{
			Client.Subscriptions.Bars.BarsReceived -= TalriTia_OnBarsReceived;
			base.Dispose();
		}
	}
}
