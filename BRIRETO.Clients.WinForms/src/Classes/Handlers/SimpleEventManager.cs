/*
 * Turns the client's order events and the triggered price alerts into the alerts the user set up (GlobalConfig.AlertPresentations,
 * edited in the sound alerts and confirm-and-notify dialogs). For an event the first of its
 * presentation's configurations (the extra ones before the first) whose text filter, time range and
 * subject field match decides: nothing at NoPresentation, else its sound plays, and at PopupMessage or
 * StandaloneAlertBox the message also pops up.
 */
using System;
using System.Linq;
using BRIRETO.Api;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Classes.Filters.Events;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;

namespace BRIRETO.Clients.WinForms.Classes.Handlers
{
    public sealed class SimpleEventManager : IDisposable
    {
        private readonly ITalriTia _client;

        public SimpleEventManager(ITalriTia client)
        {
            _client = client;
            _client.Orders.OrderStateChanged += OnOrderStateChanged;
            _client.Orders.OrderFilled += OnOrderFilled;
            _client.Orders.CommandUpdated += OnCommandUpdated;
        }

        /// <summary>Told of each alert given: the event, its message and the configuration that matched.</summary>
        public event Action<EventType, string, AlertConfig> Alerted;

        /// <summary>Gives the event's alert; the matching configuration, or null when none is due.</summary>
        public AlertConfig Raise(EventType eventType, string message, object subject)
        {
            var presentation = Global.Global.GlobalConfig.AlertPresentations[eventType];
            var config = presentation.GetPriorityConfigs().FirstOrDefault(c => c.IsMatch(message, DateTime.Now, subject, eventType));
            if (config == null || config.Level == PresentationLevel.NoPresentation)
                return null;

            Alerted?.Invoke(eventType, message, config);
            if (config.Level == PresentationLevel.PopupMessage || config.Level == PresentationLevel.StandaloneAlertBox)
                MessageDialog.AlertModeless(OwnerStyle.MainForm, message, null, null, config.Sound, config.LoopSound);
            else
                Sound.Play(config.Sound, config.LoopSound);
            return config;
        }

        private void Raise(EventType eventType, IOrder order, string details = null) =>
            Raise(eventType, $"{Event.EventText(eventType)}: {order}{(string.IsNullOrEmpty(details) ? "" : " " + details)}", order);

        private void OnOrderStateChanged(ITalriTia client, OrderStateChangedEventArgs e)
        {
            switch (e.Order.CurrentState)
            {
                case OrderState.Working when e.PreviousOrderState != OrderState.PartiallyFilled:
                    Raise(EventType.OrderAccepted, e.Order);
                    break;
                case OrderState.Rejected:
                case OrderState.Failed:
                    Raise(EventType.OrderRejected, e.Order);
                    break;
                case OrderState.Cancelled:
                    Raise(EventType.OrderCancelled, e.Order);
                    break;
                case OrderState.Filled:
                    Raise(EventType.OrderFilled, e.Order);
                    break;
                case OrderState.Completed:
                    Raise(EventType.OrderCompleted, e.Order);
                    break;
            }
        }

        /// <summary>A triggered price alert (PriceAlertList.AlertTriggered of the loaded settings' list).</summary>
        public void OnPriceAlertTriggered(object sender, EventArgs<PriceAlert> e) =>
            Raise(EventType.PriceAlert, $"{Event.EventText(EventType.PriceAlert)}: {e.Value}", e.Value);

        private void OnOrderFilled(ITalriTia client, OrderFilledEventArgs e) => Raise(EventType.FillReceived, e.Order);

        private void OnCommandUpdated(ITalriTia client, CommandUpdatedEventArgs e)
        {
            if (e.Command.State != CommandState.Rejected && e.Command.State != CommandState.Fail)
                return;
            if (e.Command.Type == CommandType.Modify)
                Raise(EventType.ModifyFailed, e.Order, e.Command.ResultComments);
            else if (e.Command.Type == CommandType.Cancel)
                Raise(EventType.CancelFailed, e.Order, e.Command.ResultComments);
        }

        public void Dispose()
        {
            _client.Orders.OrderStateChanged -= OnOrderStateChanged;
            _client.Orders.OrderFilled -= OnOrderFilled;
            _client.Orders.CommandUpdated -= OnCommandUpdated;
        }
    }
}
