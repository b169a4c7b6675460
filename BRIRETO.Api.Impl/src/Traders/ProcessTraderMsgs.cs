/*
 * Applies trader messages to the in-memory stores: it makes sure referenced categories and
 * clearing houses exist, creates or updates traders and their accounts, links accounts, re-points
 * orders at current trader objects and raises the traders-changed event. Per-trader problems come
 * back from Process as error strings, while a missing category or clearing house throws at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.ClearingHouses;
using BRIRETO.Api.Currencies;
using BRIRETO.Api.Impl.Accounts;
using BRIRETO.Api.Impl.ClearingHouses;
using BRIRETO.Api.Impl.Currencies;
using BRIRETO.Api.Impl.Events;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Orders;
using BRIRETO.Api.Impl.Positions;
using BRIRETO.Api.Impl.Traders.Categories;
using BRIRETO.Api.Msgs.Accounts;
using BRIRETO.Api.Msgs.Order.Received.Users;
using BRIRETO.Api.Msgs.Traders;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Traders;
using BRIRETO.Api.Traders.Categories;
using BRIRETO.Api.Users;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Api.Impl.Traders
{
	internal class ProcessTraderMsgs:IProcessTraderMsgs
	{
		private readonly IOrders _orders;
		private readonly ITraders _traders;
		private readonly ITraderCategories _traderCategories;
		private readonly IAccounts _accounts;
		private readonly IClearingHouses _clearingHouses;
		private readonly ICurrencies _currencies;
		private readonly ILinkAccounts _linkAccounts;
		private readonly IOptionsPLModeStore _optionsPlModeStore;
		private readonly IRaiseTradersChangedEvent _raiseTradersChangedEvent;
		private readonly IApiLog _log;

		public ProcessTraderMsgs(
			IOrders orders,
			ITraders traders,
			ITraderCategories traderCategories,
			IAccounts accounts,
			IClearingHouses clearingHouses,
			ICurrencies currencies,
			ILinkAccounts linkAccounts,
			IOptionsPLModeStore optionsPlModeStore,
			IRaiseTradersChangedEvent raiseTradersChangedEvent,
			IApiLog log)
		{
			_orders = orders;
			_traders = traders;
			_traderCategories = traderCategories;
			_accounts = accounts;
			_clearingHouses = clearingHouses;
			_currencies = currencies;
			_linkAccounts = linkAccounts;
			_optionsPlModeStore = optionsPlModeStore;
			_raiseTradersChangedEvent = raiseTradersChangedEvent;
			_log = log;
		}

		public Unit ProcessUpdate(TraderUpdateMsg msg)
		{
			// A category unknown to the store is added from the message's own category; the update
			// fails only when the message carries none.
			_traderCategories.Get(TraderCategoryID.Create(msg.Trader.CategoryID)).WhenNone(()=>
			{
				if(msg.Category==null)
				{
					throw new InvalidOperationException(
						$"Trader ID {msg.Trader.ID} has invalid category ID {msg.Trader.CategoryID}");
				}

				_traderCategories.Add(new TraderCategory(TraderCategoryID.Create(msg.Category.ID), msg.Category.Name));
			});

			foreach(var ch in msg.ClearingHouses.NotNull())
			{
				_clearingHouses.Get(
					ClearingHouseID.Create(ch.ID)).WhenNone(()=>
				{
					if(ch.Name == null)
					{
						throw new InvalidOperationException(
							$"Trader ID {msg.Trader.ID} has invalid clearing house ID {ch.ID}");
					}
					
					_clearingHouses.Add(
						new ClearingHouse(ClearingHouseID.Create(ch.ID), ch.Name));
				});
			}

			// ToList forces the lazy Process sequence, so trader and account changes happen here,
			// before errors are checked and orders refreshed.
			var errors = Process(msg.Trader.AsList()).ToList();
			if(errors.Any())
			{
				throw new InvalidOperationException(string.Join(Environment.NewLine, errors));
			}
			// RenameTrader swaps in new Trader objects, so each order's trader is looked up again
			// by ID and replaced with the stored one.
			_orders.Get().ForEach(order =>
			{
				order.Trader.Map(orderTrader => orderTrader.ID)
					.Bind(_traders.Get).IfSome(trader =>
					{
						order.Trader = trader;
					});
			});
			_raiseTradersChangedEvent.Raise();

			return unit;
		}
		
		public IEnumerable<string> Process(IReadOnlyList<TraderMsg> traderMsgs)
	    {
		    // Each trader's Option result enumerates as zero or one item, giving one message per
		    // failed trader; nothing runs until the sequence is enumerated.
		    return traderMsgs.SelectMany(traderMsg => ProcessTrader(traderMsg));
	    }

		private Option<string> ProcessTrader(TraderMsg traderMsg)
	    {
		    // A trader with any account lacking a spec is skipped entirely, with no category
		    // lookup or changes.
		    return ValidateAccountSpecs(traderMsg)
			    .OrElse(() =>
				{
					var traderCategory = _traderCategories.Get(TraderCategoryID.Create(traderMsg.CategoryID));

					return traderCategory.Match<Option<string>>(category =>
					{
						var trader = ProcessTrader(traderMsg, category);
						ProcessTraderAccounts(traderMsg, trader);
						
						_linkAccounts.LinkPending();
						_linkAccounts.Link(traderMsg.Accounts.NotNull().ToList());
						
						return None;
					},
					() =>
					{
						return
							$"Trader ID {traderMsg.ID} has invalid category ID {traderMsg.CategoryID}";
					});
				});		    
	    }

		private Option<string> ValidateAccountSpecs(TraderMsg traderMsg)
		{
			return traderMsg.Accounts.NotNull().Where(a => a.Spec==null).Select(a=>a.ID)
				.Match<int, Option<string>>(() => None, accountIDs => Prelude.Some($"Account has null spec: {string.Join(",", accountIDs)}"));
		}
		 
		private Trader RenameTrader(Trader t, string newName)
		{
			// A different trader already holding newName is first moved to the free name with the
			// fewest leading underscores: with "Bob" and "_Bob" taken, it becomes "__Bob".
			_traders.Get(newName).Filter(other => !other.ID.Equals(t.ID)).IfSome(other =>
			{
				var prefix = string.Empty;
				while(_traders.Get(prefix+newName).IsSome)
					{prefix += "_";}
				RenameTrader(other, prefix + other.Name);
			});
			// The new object keeps ID, category, accounts and orders, and is re-added so the
			// store's name key matches the new name.
			var renamedTrader = new Trader(t.ID, newName, t.Category, t.Contact, t.Properties, t.Accounts,
				t.Orders);
			_traders.Remove(t.ID);
			_traders.Add(renamedTrader);
			return renamedTrader;
		}

		private Trader ProcessTrader(TraderMsg traderMsg, TraderCategory category)
		{
			return _traders.Get(UserID.Create(traderMsg.ID))
				.Do(t =>
				{
					t.Category = category;
				})
				.Map(t => t.Name == traderMsg.Name ? t : RenameTrader(t, traderMsg.Name))
				.IfNone(() =>
				{
					// For a new trader, whoever holds the name is renamed with enough underscores
					// to free it before the new trader takes it.
					var prefix = string.Empty;
					while(_traders.Get(prefix+traderMsg.Name).IsSome)
						{prefix += "_";}

					_traders.Get(traderMsg.Name)
						.IfSome(t =>
						{
							RenameTrader(t, prefix + t.Name);
						});


					try
					{
						var trader = new Trader(UserID.Create(traderMsg.ID), traderMsg.Name, category, traderMsg.Contact, traderMsg.Properties.NotNull().ToDictionary(property=>property.Name, property=>property.Value));
						_traders.Add(trader);
						return trader;
					}
					catch (ArgumentNullException ex)
					{
						// Rewrapped with the trader's name and ID; duplicate property names make
						// ToDictionary throw ArgumentException, which passes through unchanged.
						throw new ArgumentNullException(
							$"Trader: {traderMsg.Name ?? "null"}, Trader ID: {traderMsg.ID}", ex);
					}
				});
		}

		private void ProcessTraderAccounts(TraderMsg traderMsg, Trader trader)
		{
			traderMsg.Accounts
				.NotNull()
				.ForEach(accountMsg =>
				{
					// An unknown clearing house throws rather than adding an error string, ending
					// the whole update.
					_clearingHouses.Get(ClearingHouseID.Create(accountMsg.ClearingID)).Match(
						clearingHouse => ProcessTraderAccount(accountMsg, trader, clearingHouse),
						() =>
						{
							throw new InvalidOperationException(
								$"No Clearing House found with ID {accountMsg.ClearingID}");
						});
				});
		}

		private Unit ProcessTraderAccount(AccountMsg accountMsg, Trader trader, ClearingHouse clearingHouse)
		{
			return _accounts.Get(AccountID.Create(accountMsg.ID))
				.Match(
					(existingAccount) =>
					{
						// The account leaves both the global store and the trader's list before
						// Update and is added back after, so both hold it under its updated
						// values.
						_accounts.Remove(existingAccount);
						trader.Accounts.Remove(existingAccount.ID, existingAccount.Spec);
						existingAccount.Update(accountMsg, trader, clearingHouse);
						_accounts.Add(existingAccount);
						trader.Accounts.Add(existingAccount);
					},
					() =>
					{
						try
						{
							var account = CreateAccount.Create(accountMsg, trader, clearingHouse,
								_currencies.Get(CurrencyID.Create(accountMsg.BaseCurrencyID)).IfNone(_currencies.Default), _currencies.Default,
								() => _optionsPlModeStore.Get(), _log);
							_accounts.Add(account);
							trader.Accounts.Add(account);
						}
						catch (ArgumentNullException ex)
						{
							throw new ArgumentNullException(
								$"Trader: {trader.Name}, Trader ID: {trader.ID}, Account: {accountMsg.Spec ?? "null"}, Account ID: {accountMsg.ID}", ex);
						}
					});
		}
	}
}
