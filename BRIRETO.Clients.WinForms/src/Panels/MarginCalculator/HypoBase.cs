/*
 * Holds one hypothetical position keyed by symbol and keeps the symbol and the resolved contract
 * in step. Setting Symbol clears the contract and starts a lookup, while setting Contract copies
 * its symbol straight into the field. When the lookup answers, a missing contract clears the
 * symbol, and a found one fills a zero quantity with the favorites default. The caller's handler
 * then runs and a Contract change is raised. Sorting puts new-item rows first, then items without
 * a contract, then newer instances ahead of older ones.
 */
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using System;
using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;

namespace BRIRETO.Clients.WinForms.Panels.MarginCalculator
{
    [XmlSerializable]
    public class HypoBase : IComparable, IComparable<HypoBase>, INotifyPropertyChanged
    {
        static int _InternalID;
        /// <summary>
        /// Each instance takes the next process-wide number, and Interlocked keeps it unique across
        /// threads; it is used only for ordering.
        /// </summary>
        readonly int _HypoBaseID = Interlocked.Increment(ref _InternalID);

        protected string _Symbol;
        protected IContract _Contract;
        public event PropertyChangedEventHandler PropertyChanged;

        protected HypoBase(IContract contract)
        {
            Contract = contract;
            Enabled = true;
        }

        protected HypoBase(string symbol)
        {
            Symbol = symbol;
            Enabled = true;
        }

        protected HypoBase()
        {
        }

        [XmlAttribute]
        public bool Enabled
        {
            get;
            set;
        }

        [XmlAttribute]
        public string Symbol
        {
            get
            {
                return _Symbol;
            }

            set
            {
                if (_Symbol != value)
                {
                    _Symbol = value;
                    _Contract = null;
                    // The lookup is skipped when there is no client or no connection, so the
                    // contract stays null until ResolveContract is called again.
                    ResolveContract(null);
                }
            }
        }

        [XmlAttribute]
        public int Qty
        {
            get;
            set;
        }

        [XmlIgnore]
        public IContract Contract
        {
            get
            {
                return _Contract;
            }

            set
            {
                if (!Equals(_Contract, value))
                {
                    _Contract = value;
                }

                // The field is written directly so that no lookup starts, and a null contract
                // leaves the symbol null.
                _Symbol = _Contract?.Symbol;
            }
        }

        [XmlIgnore]
        public object Tag
        {
            get;
            set;
        }

        public T Clone<T>() where T : HypoBase
        {
            // The copy is shallow: it shares Contract, Tag and event subscribers and keeps the
            // same ordering number.
            return MemberwiseClone() as T;
        }

        internal void ResolveContract(Action<IContract> handler)
        {
            if (string.IsNullOrEmpty(_Symbol))
                return;

            if (Global.Client != null && Global.Client.Connection.Aggregate.IsConnected)
            {
                Hub.Lookup.ResolveExactContract(_Symbol, (c) =>
                {
                    _Contract = c;
                    // For example, a found contract with Qty 5 keeps 5, and only Qty 0 takes the
                    // favorites default, with 1 as the fallback passed in.
                    if (_Contract == null)
                        _Symbol = null;
                    else if (Qty == 0)
                        Qty = Global.GlobalConfig.Favorites.GetDefaultQty(_Contract, 1);

                    handler?.Invoke(_Contract);
                    OnPropertyChanged(nameof(Contract));
                });
            }
        }

        public virtual int CompareTo(HypoBase other)
        {
            // A null other, or this item being a HypoNewItem, always sorts first.
            if (other == null || this is HypoNewItem)
                return -1;

            if (other is HypoNewItem)
                return 1;

            if (Contract == null)
                return other.Contract == null ? other._HypoBaseID.CompareTo(_HypoBaseID) : -1;

            if (other.Contract == null)
                return 1;

            // The order is reversed on purpose: with numbers 3 and 7, item 7 returns -1 and sorts
            // first, so the newest comes first.
            return other._HypoBaseID.CompareTo(_HypoBaseID);
        }

        public int CompareTo(object obj)
        {
            return CompareTo(obj as HypoBase);
        }

        protected virtual void OnPropertyChanged(String propertyName)
        {
            // The handler is copied to a local first, so an unsubscribe between the check and the
            // call cannot leave it null.
            PropertyChangedEventHandler Handler = PropertyChanged;
            if (Handler != null)
            {
                Handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
