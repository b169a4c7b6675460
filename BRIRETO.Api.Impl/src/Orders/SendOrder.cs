using System;
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Utils;
using BRIRETO.Api.Msgs.Order.Sent.Orders;
using BRIRETO.Api.Orders.Drafts;
using BRIRETO.Api.Values.Orders;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;


namespace BRIRETO.Api.Impl.Orders
{
	internal class SendOrder : ISendOrder
	{

		/// <summary>
		/// Initializes a new instance of the <see cref="SendOrder"/> class.
		/// </summary>
		public SendOrder(Drafts.IValidateOrderDraft validateOrderDraft, ICreateOrder createOrder, ISendMsg sendMsg, IApiLog log)
		{
			_validateOrderDraft = validateOrderDraft;
			_createOrder = createOrder;
			_sendMsg = sendMsg;
			_log = log;
		}

		public Order SendExternal(OrderDraft draft)
		{
			return Send(draft, true);
		}

		public Order Send(OrderDraft draft)
		{
			return Send(draft, false);
		}

		private Order Send(OrderDraft draft, bool isExternal)
		{
			if (draft == null)
				throw new ArgumentNullException(nameof(draft));

			//Note: If this validation becomes unnecessary, the draft becomes redundant and we can use CreateOrder with a more concrete type on server.
			_validateOrderDraft.ValidateExceptional(draft);

			var order = _createOrder.Create(draft);

			_log.LogApp($"Sending {(isExternal ? "external " : "")}order: {order}");

			_sendMsg.Send(CreateOrderMsgFuncs.CreateSingle(order, draft, isExternal));

			return order;
		}

		public IReadOnlyList<Order> SendOso(OrderDraft mainDraft, OrderDraft otherDraft, Option<OrderDraft> ocoDraft,
			OSOGroupingMethod groupingMethod)
		{
			if (mainDraft == null)
				throw new ArgumentNullException(nameof(mainDraft));
			if (otherDraft == null)
				throw new ArgumentNullException(nameof(otherDraft));

			// Note: These validations are actually inconsistent since they now do partial validation according to
			// order scheme, but they just emulate FutOrderDraft().validate();
			_validateOrderDraft.ValidateExceptional(mainDraft);
			_validateOrderDraft.ValidateExceptional(otherDraft);
			ocoDraft.IfSome(_validateOrderDraft.ValidateExceptional);

			// Note: Consider returning OrderDrafts rather than full Orders since orders are created in the 1st place
			// to take their OrderIDs.
			var main = _createOrder.Create(mainDraft);
			var other = _createOrder.Create(otherDraft);
			var oco = ocoDraft.Map(_createOrder.Create); // SendOso can create an OCO.

			_log.LogApp($"Sending OSO orders: {main}; {other}{oco.Map(d => "; " + d).IfNone("")}");

			_sendMsg.Send(new CreateOsoOrderMsg
			{
				AllocBlock = Prelude.Optional(mainDraft.AllocationBlock).Map(ToMessageFuncs.ToMessage).ValueUnsafe(),
				GroupingMethod = groupingMethod,
				Main = CreateOrderMsgFuncs.ToCreateOrderMsg(main, mainDraft),
				Other = CreateOrderMsgFuncs.ToCreateOrderMsg(other, otherDraft),
				Oco = oco.Map(o => CreateOrderMsgFuncs.ToCreateOrderMsg(o, ocoDraft.ValueUnsafe())).ValueUnsafe()
			});

			return main.Yield().Concat(other).Concat(oco).ToList();
		}

		public IReadOnlyList<Order> SendOco(OrderDraft leg1Draft, OrderDraft leg2Draft)
		{
			if (leg1Draft == null)
				throw new ArgumentNullException(nameof(leg1Draft));
			if (leg2Draft == null)
				throw new ArgumentNullException(nameof(leg2Draft));

			// Note: These validations are actually inconsistent since they now do partial validation according to
			// order scheme, but they just emulate FutOrderDraft().validate();
			_validateOrderDraft.ValidateExceptional(leg1Draft);
			_validateOrderDraft.ValidateExceptional(leg2Draft);

			var leg1 = _createOrder.Create(leg1Draft);
			var leg2 = _createOrder.Create(leg2Draft);

			_log.LogApp($"Sending OCO orders: {leg1}; {leg2}");

			_sendMsg.Send(new CreateOcoOrderMsg
			{
				AllocBlock = Prelude.Optional(leg1Draft.AllocationBlock).Map(ToMessageFuncs.ToMessage).ValueUnsafe(),
				Leg1 = CreateOrderMsgFuncs.ToCreateOrderMsg(leg1, leg1Draft),
				Leg2 = CreateOrderMsgFuncs.ToCreateOrderMsg(leg2, leg2Draft)
			});

			return new[] { leg1, leg2 }.ToList();
		}


		private readonly ICreateOrder _createOrder;
		private readonly IApiLog _log;
		private readonly ISendMsg _sendMsg;
		private readonly Drafts.IValidateOrderDraft _validateOrderDraft;

	}
}
