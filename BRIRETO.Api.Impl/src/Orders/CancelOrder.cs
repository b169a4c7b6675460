/*
 * Turns a client cancel request into a Cancel command on an existing order. It first checks the
 * optional sender location and tag 50 against configured properties, then takes a local command ID
 * and builds the command in Sent state. The cancel message is sent only when the order's ID is a
 * working ID; otherwise the command is just recorded. An unknown order ID throws
 * KeyNotFoundException.
 */
using System.Collections.Generic;
using System.Linq;
using BRIRETO.Api.Impl.Config;
using BRIRETO.Api.Impl.Logging;
using BRIRETO.Api.Impl.Messages;
using BRIRETO.Api.Impl.Orders.Commands;
using BRIRETO.Api.Impl.Orders.T50;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Utils;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Domain.Common;
using LanguageExt;
using static BRIRETO.Api.Values.Orders.CommandState;

namespace BRIRETO.Api.Impl.Orders
{
    internal class CancelOrder : ICancelOrder
    {
        private readonly IOrders _orders;
        private readonly ISendMsg _sendMsg;
        private readonly IGetNextLocalOrderID _getNextLocalOrderID;
        private readonly IProperties _properties;
        private readonly IApiLog _log;

        #region Constructors

        public CancelOrder(IOrders orders, ISendMsg sendMsg, IGetNextLocalOrderID getNextLocalOrderID,
            IProperties properties, IApiLog log)
        {
            _orders = orders;
            _sendMsg = sendMsg;
            _getNextLocalOrderID = getNextLocalOrderID;
            _properties = properties;
            _log = log;
        }

        #endregion

        #region ICancelOrder Members

        public void Cancel(OrderID orderID, Option<Location> senderLocation, Option<Tag50> tag50)
        {
            _orders.Get(orderID).Match(
                order => { Cancel(order, senderLocation, tag50); },
                () => { throw new KeyNotFoundException($"No order with ID {orderID}"); });
        }

        #endregion

        #region Private Methods

        private void Cancel(Order order, Option<Location> senderLocation, Option<Tag50> tag50)
        {
            // Both checks run before anything is logged, sent or recorded, so a rejected request
            // leaves the order untouched.
            ValidateSenderLocationExceptional(senderLocation);
            ValidateTag50Exceptional(tag50);
            _log.LogApp($"Cancel order request: {order}");
            var cancelID = CommandID.Create(_getNextLocalOrderID.Get());
            // If the local ID is already in use, the code takes one below the smallest existing
            // key. For example, keys 5 and 9 give 4. The new ID is checked only once.
            if (order.Commands.ContainsKey(cancelID))
            {
                _log.LogCore($"Next local ID={cancelID} already contains in commands list.");
                cancelID = CommandID.Create(order.Commands.Keys.Min(id => id.Value) - 1);
            }

            // The submission type is copied from the first command in the list, which assumes the
            // order already has at least one command.
            var command = CommandFuncs.CreateNew(cancelID, CommandType.Cancel, Sent,
                order.Commands.First().Value.SubmissionType, order);
            if (order.ID.IsWorkingID)
            {
                _sendMsg.Send(command.ToCancelOrderMsg(senderLocation, tag50));
            }

            // The command is added after sending, so if Send throws, no cancel command is
            // recorded.
            order.Commands.Add(command);
        }

        private void ValidateSenderLocationExceptional(Option<Location> senderLocation)
        {
            // A sender location is allowed only when the LocationOverride property is defined.
            if (senderLocation.IsSome && !_properties.IsDefined(Domain.Common.PropertyTags.LocationOverride))
            {
                throw new ProhibitedSenderLocationException();
            }
        }

        private void ValidateTag50Exceptional(Option<Tag50> tag50)
        {
            // Prohibited rejects a supplied tag and Required rejects a missing one; any other
            // permission accepts both.
            var permission = _properties.GetTag50OverridePermission();

            if (tag50.IsSome && permission == Tag50OverridePermission.Prohibited)
                throw new Tag50ProhibitedException();
            if (tag50.IsNone && permission == Tag50OverridePermission.Required)
                throw new Tag50RequiredException();
        }

        #endregion
    }
}
