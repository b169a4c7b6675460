/*
 * Price alerts set from the quote board, the DOM or the alerts manager: each watches one contract
 * for a price at or above (Sign > 0) or at or below (Sign < 0) its level. The global list fires an
 * alert once, on the first price that reaches it (Check, fed by the client's price updates),
 * removes it and tells AlertTriggered: the Trader hands it on to its alerts (SimpleEventManager),
 * which present it as the Price Alert event is set up (sound, event list or message).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.Classes;

namespace BRIRETO.Clients.WinForms.Classes.Global
{
    [XmlSerializable]
    public class PriceAlert
    {
        private IContract _contract;

        public PriceAlert()
        {
        }

        public PriceAlert(IContract contract, double price, int sign, string text)
        {
            Contract = contract;
            Price = price;
            Sign = sign;
            Text = text;
        }

        [XmlAttribute] public string Symbol = string.Empty;
        [XmlAttribute] public double Price;
        [XmlAttribute] public int Sign = 1;
        [XmlAttribute] public string Text = string.Empty;

        [XmlIgnore]
        public IContract Contract
        {
            get => _contract ?? (_contract = Global.Client?.Contracts.Get(Symbol));
            set
            {
                _contract = value;
                Symbol = value?.Symbol ?? string.Empty;
            }
        }

        [XmlIgnore]
        public bool IsExpired => Contract != null && Contract.HasExpiration && Contract.ExpirationDate < DateTime.Now;

        public bool IsReached(double price) => Sign > 0 ? price >= Price : price <= Price;

        public override string ToString() => $"{Symbol} {(Sign > 0 ? ">=" : "<=")} {Price} {Text}".TrimEnd();
    }

    public class PriceAlertList : IEnumerable<PriceAlert>
    {
        private readonly List<PriceAlert> _alerts = new List<PriceAlert>();

        public event EventHandler AlertAdded;
        public event EventHandler AlertRemoved;
        public event EventHandler AlertsCleared;
        public event EventHandler<EventArgs<PriceAlert>> AlertTriggered;

        public bool Empty => _alerts.Count == 0;

        public void Add(PriceAlert alert)
        {
            _alerts.Add(alert);
            AlertAdded?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(PriceAlert alert)
        {
            if (_alerts.Remove(alert))
                AlertRemoved?.Invoke(this, EventArgs.Empty);
        }

        public void Clear()
        {
            _alerts.Clear();
            AlertsCleared?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerable<PriceAlert> Find(IContract contract) =>
            _alerts.Where(alert => alert.Symbol == contract.Symbol).ToList();

        /// <summary>The contract's alert at the price (within half a tick), of the given side or, with sign 0, of any.</summary>
        public PriceAlert Find(IContract contract, double price, int sign = 0) =>
            _alerts.Find(alert => alert.Symbol == contract.Symbol
                                  && Math.Abs(alert.Price - price) < Math.Max(contract.TickSize, double.Epsilon) / 2
                                  && (sign == 0 || Math.Sign(alert.Sign) == Math.Sign(sign)));

        public void RemoveExpired()
        {
            foreach (var alert in _alerts.Where(alert => alert.IsExpired).ToList())
                Remove(alert);
        }

        /// <summary>Fires (and drops) the contract's alerts the price reaches.</summary>
        public void Check(IContract contract, double price)
        {
            if (contract == null || double.IsNaN(price)) return;
            foreach (var alert in Find(contract).Where(alert => alert.IsReached(price)).ToList())
            {
                Remove(alert);
                AlertTriggered?.Invoke(this, new EventArgs<PriceAlert>(alert));
            }
        }

        public IEnumerator<PriceAlert> GetEnumerator() => _alerts.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
