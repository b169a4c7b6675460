/*
 * Strategy condition that sends a stop order, or a TSL2L stop-to-limit order, and then moves it
 * after price reaches a trigger. Stop, limit and trigger prices are offsets from the reference
 * order's price, applied by side. Execute modifies a live order that already has this name;
 * otherwise it builds a draft, sends it and attaches the result, which sets the phase to
 * ReachingTrigger. TickChanged hands price updates to PriceChanged, which trails the order once
 * when the trigger is reached and then follows the configured mode. Its own modify commands are
 * recorded so that an accepted modify it did not send marks the order as externally modified.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.Strategy;
using BRIRETO.Domain.OrderStrategies;
using BRIRETO.Domain.OrderStrategies.OrderActions;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt;
using static LanguageExt.Prelude;
using StrategyOrderType = BRIRETO.Domain.OrderStrategies.Values.OrderType;

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies {
	public class TrailingStop : OrderCondition {
		private readonly double _limit;
		private readonly StrategyValue<int> _qty;
		private readonly string _reference;
		private readonly OrderSide _side;
		private readonly IContract _contract;
		private readonly double _stop;
		private readonly double _trailingFactor;
		private readonly TrailingStopMode _trailingMode;
		private readonly double _trailingTrigger;
		private readonly OrderType _type;
		/// <summary>
		/// Commands this condition sent itself, compared against in TalriTia_OnCommandUpdated.
		/// </summary>
		private readonly List<ICommand> _modifyCommands = new List<ICommand>();
		/// <summary>
		/// Once set, it makes OrderChanged return true.
		/// </summary>
		private bool _externallyModified;
		private double _lastPrice;
		private double _limitPrice;
		/// <summary>
		/// Stays null until AttachOrder runs, and PriceChanged does nothing while it is null.
		/// </summary>
		private TrailingStopPhase? _phase;
		private double _stopPrice;
		private double _triggerPrice;
		
		public TrailingStop(IContract contract, string name, string reference, OrderSide side, StrategyValue<int> qty, OrderType type, double stop, double limit, double trailingTrigger, double trailingFactor, TrailingStopMode trailingMode, params StrategyAction[] actions) : base(name, actions) {
			_reference = reference;
			_side = side;
			_qty = qty;
			_type = type;
			_contract = contract;
			_stop = stop;
			_limit = limit;
			
			_trailingTrigger = trailingTrigger;
			_trailingFactor = trailingFactor;
			_trailingMode = trailingMode;
			
			AssignEventHandlers();
		}
		private ITalriTia Client => Global.Global.Client;
		
		public virtual IEnumerable<OrderItem> GetOrders(IStrategyContext context) {
			CalculateTargetPrices(context);
			// The quantity is signed: positive for buy, negative for sell.
			yield return new OrderItem((_side.IsBuySide() ? 1 : -1)*_qty.GetSpecial(context), _stopPrice);
		}
		private void CalculateTargetPrices(IStrategyContext context) {
			// An offset of 0 gives the reference price itself.
			var current = new OffsetPrice(_reference, 0d).Get(context);
			CalculateTargetPrices(current);
		}
		/// <summary>
		/// Example, sell side: current 100, stop 2, limit 1, trigger 3. This gives a stop of 98, a
		/// limit of 101 and a trigger of 103. The buy side mirrors it, with the stop above and the
		/// trigger below.
		/// </summary>
		private void CalculateTargetPrices(double current) {
			if (_side.IsBuySide()) {
				_stopPrice = current + _stop;
				_limitPrice = current - _limit;
				_triggerPrice = current - _trailingTrigger;
			}
			else {
				_stopPrice = current - _stop;
				_limitPrice = current + _limit;
				_triggerPrice = current + _trailingTrigger;
			}
		}
		private static OrderType GetTargetOrderType(OrderType orderType) { 
			// TSL2L becomes a Limit order carrying both prices; every other type becomes a Stop.
			return orderType == OrderType.TSL2L ? OrderType.Limit : OrderType.Stop; 
		}
		/// <summary>
		/// Account, allocation, contract and flags are copied from the reference order, and Price2
		/// is set only for the Limit case.
		/// </summary>
		public UINewOrderDraft CreateDraft(IOrder refOrder, IStrategyContext context) {
			CalculateTargetPrices(context);
			var type = GetTargetOrderType(_type);
		    var draft = new UINewOrderDraft {
				Account = Optional(refOrder.Account),
				UIAllocationBlock = refOrder.AllocationBlock?.ToUI(),
				Contract = refOrder.Contract,
				Side = _side,
				Quantity = _qty.Get(context),
				Type = type,
				Comments = OrderName,
				Flags = refOrder.Flags,
				Price = _stopPrice,
				Price2 = type == OrderType.Limit ? _limitPrice : (double?) null
			};
			return draft;
		}
		/// <summary>
		/// If AttachOrder returns early because there is no Tracker, _phase stays null and the new
		/// order is never trailed.
		/// </summary>
		public override void Execute(IStrategyContext context) {
			base.Execute(context);
			
			var targetOrder = context[OrderName];
			var strategyOrder = targetOrder as StrategyOrder;
			if (strategyOrder != null && !strategyOrder.IsFinalState) {
				new ModifyOrder(OrderName, _qty).Execute(context);
			}
			else {
				var refOrder = context[_reference] as StrategyOrder;
				if (refOrder?.Order == null)
					return;

                var e = CreateDraft(refOrder?.Order, context as StrategyContext).ToApiEither(Client);

			    e.Match(draft => {
				    var createdOrder = Client.Orders.SendOrder(draft);
				    var order = new StrategyOrder(createdOrder);
				    AttachOrder(order.Order, context as StrategyContext);
				    Fire(context);
			    }, errors => {
				    // A failed draft conversion shows a modeless alert, and nothing is sent.
				    MessageDialog.AlertModelessLocalized(OwnerStyle.None, "Order '{0}' could not be sent: {1}", OrderName, errors.ToLines());
			    });
			}
		}
		private void AssignEventHandlers() {
			ModifyOrderAction.ModifySent += ModifyOrderAction_ModifySent;
			Client.Orders.CommandUpdated += TalriTia_OnCommandUpdated;
		}
		private void RemoveEventHandlers() {
			ModifyOrderAction.ModifySent -= ModifyOrderAction_ModifySent;
			Client.Orders.CommandUpdated -= TalriTia_OnCommandUpdated;
		}
		/// <summary>
		/// Only accepted Modify commands on this condition's own order that it did not record count
		/// as external changes.
		/// </summary>
		private void TalriTia_OnCommandUpdated(ITalriTia client, CommandUpdatedEventArgs e) {
			var orderCtx = Tracker?.Context;
			var order = orderCtx?[OrderName] as StrategyOrder;
			if (order == null || !Equals(order.Order, e.Order))
				return;

			var currentCommand = e.Command;
			if (currentCommand.Type == CommandType.Modify && currentCommand.State == CommandState.Accepted && !_modifyCommands.Contains(currentCommand))
				_externallyModified = true;
		}
		private void ModifyOrderAction_ModifySent(object sender, ModifyOrderAction.ModifyEventArgs e) {
			var orderCtx = Tracker?.Context;
			var order = orderCtx?[OrderName] as StrategyOrder;
			
			if (order == null || order != e.Order)
				return;
			
			// Records this condition's own Modify commands before they come back through
			// CommandUpdated.
			if(e.Command.Type == BRIRETO.Domain.OrderStrategies.Values.CommandType.Modify)
				_modifyCommands.Add((e.Command as StrategyCommand)?.Command);
		}
		public void AttachOrder(IOrder order, IStrategyContext context) {
			if(Tracker == null)
				return;
			
			Tracker.Context = context;
			context.AddOrder(new StrategyOrder(order, OrderName));
			_phase = TrailingStopPhase.ReachingTrigger;
		}
		/// <summary>
		/// Uses a tolerance for the equality check. Buy orders trigger at or below the trigger
		/// price; sell orders trigger at or above it.
		/// </summary>
		private bool TriggerReached(IOrder order, double currentPrice) {
			if(currentPrice.EqualDouble(_triggerPrice))
				return true;
			
			if (order.IsBuySide)
				return currentPrice < _triggerPrice;
			return currentPrice > _triggerPrice;
		}
		/// <summary>
		/// Moves stop, limit and trigger by the trailing factor in the side's favour. Continuing
		/// the sell example with a factor of 1: stop 98 becomes 99 and trigger 103 becomes 104.
		/// Stored prices are updated only after the modify is issued.
		/// </summary>
		private void TrailOrder(IOrder order, StrategyContext context) {
			var stopPrice = order.IsBuySide ? _stopPrice - _trailingFactor : _stopPrice + _trailingFactor;
			var limitPrice = order.IsBuySide ? _limitPrice - _trailingFactor : _limitPrice + _trailingFactor;
			
			if(_type == OrderType.TSL2L)
				new ModifyOrder(OrderName, stopPrice, limitPrice).Execute(context);
			else
				new ModifyOrder(OrderName, new ConstValue<int>(order.Quantity), new ConstValue<double>(stopPrice)).Execute(context);
			_stopPrice = stopPrice;
			_limitPrice = limitPrice;
			_triggerPrice = order.IsBuySide ? _triggerPrice - _trailingFactor : _triggerPrice + _trailingFactor;
		}
		private bool TickChanged(IStrategyContext context, double price) {
			if (context[_reference] == null)
				return false;

			var order = context[OrderName];
			if (order == null)
				return false;
			
			var orderType = order.Type;
            // Returns true for a final order or a Never type. Otherwise the result comes from
            // PriceChanged, which always returns false.
            if (order.IsFinalState || orderType == StrategyOrderType.Never || orderType == StrategyOrderType.Never2)
				return true;
			
			return PriceChanged(context as StrategyContext, price);
		}
		private bool PriceChanged(StrategyContext context, double currentPrice) {
			var order = (context[OrderName] as StrategyOrder)?.Order;
			if (_phase != null)
				switch (_phase) {
					// The first trail also stores the price as the baseline that EveryTick mode
					// uses.
					case TrailingStopPhase.ReachingTrigger:
						if (TriggerReached(order, currentPrice)) {
							TrailOrder(order, context);
							_phase = TrailingStopPhase.TrailingMode;
							_lastPrice = currentPrice;
						}
						break;
					case TrailingStopPhase.TrailingMode:
						if(_trailingMode == TrailingStopMode.Once)
							return false;
						
						switch (_trailingMode){
							case TrailingStopMode.EveryTick:
								// The stop only moves in the favourable direction. Example, sell
								// side: last 103 and stop 99. At 105 the stop goes to 101 and last
								// becomes 105. A dip to 104 would give 100, which is lower, so
								// nothing changes.
								var dif = currentPrice - _lastPrice;
								var nStop = _stopPrice + dif;
								var nLimit = _limitPrice + dif;
								if(_stopPrice.EqualDouble(nStop))
									return false;
								
								if(order.IsBuySide ? nStop < _stopPrice : nStop > _stopPrice){
									if(_type == OrderType.TSL2L)
										new ModifyOrder(OrderName, nStop, nLimit).Execute(context);
									else
										new ModifyOrder(OrderName, new ConstValue<int>(order.Quantity), new ConstValue<double>(nStop)).Execute(context);
									_stopPrice = nStop;
									_limitPrice = nLimit;
									_lastPrice = currentPrice;
								}
								break;
							// TrailOrder already moved the trigger forward, so each further factor
							// of movement trails again.
							case TrailingStopMode.EveryFactor:
								// every Factor
								if (TriggerReached(order, currentPrice)) 
									TrailOrder(order, context);
								break;
						}
						break;
				}

			return false;
		}
		/// <summary>
		/// Handlers are removed before the base logic runs.
		/// </summary>
		protected override bool Stopped(IStrategyContext context, IStrategyOrder order) {
			_modifyCommands.Clear();
			RemoveEventHandlers();
			return base.Stopped(context, order);
		}
		public override void Aborted(IStrategyContext context) {
			if (Tracker != null) {
				Tracker.Stop();
				Tracker = null;
			}
		}
		/// <summary>
		/// An external modification is reported as a change for any order, before checking whether
		/// the order is this one.
		/// </summary>
		protected override bool OrderChanged(IStrategyContext context, IStrategyOrder order) {
			if (context[_reference] == null)
				return false;

			if (_externallyModified)
				return true;
			
			var targetOrder = context[OrderName];
			if (targetOrder == null || targetOrder != order)
				return false;
			
			var orderType = targetOrder.Type;
			return targetOrder.IsFinalState || orderType == StrategyOrderType.Never || orderType == StrategyOrderType.Never2;
		}
	}
}
