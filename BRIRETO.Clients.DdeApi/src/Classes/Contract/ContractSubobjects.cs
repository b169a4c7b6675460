/*
 * Groups advised values by contract. A table keyed by contract symbol holds one subobject per
 * contract, and each subobject holds the cells for that contract's values. Table Add resolves the
 * value's name through Lookup, then gets or creates that symbol's subobject. The subobject checks
 * the parameter count, creates and refreshes a cell, and subscribes when its first cell arrives.
 * Refresh(contract) marks a subobject changed and queues one batched pass through a shared
 * InvokeControl. Remove drops the matching cell, and the table drops the subobject once it is
 * empty. After each login every symbol is resolved again and either rebound or dropped.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Connection;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Controls;

namespace BRIRETO.Clients.DdeApi.Classes.Contract
{
    /// <summary>
    /// Marks a cell type with the minimum number of Params an advised value must carry. The default
    /// is 2, so a null value, or a value with one parameter, fails ValidateParamLength.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AdvisedValueParamsDependent : Attribute
    {
        public int RequiredParamsCount { get; set; }

        public AdvisedValueParamsDependent()
        {
            RequiredParamsCount = 2;
        }

        public bool ValidateParamLength(AdvisedValue value)
        {
            return value != null && value.Params.Length >= RequiredParamsCount;
        }
    }

    public interface IContractSubobject
    {
        bool Changed { get; set; }
        bool IsEmpty { get; }

        void Refresh();
        void Add(AdvisedValue advisedValue);
        void Remove(AdvisedValue advisedValue);

        void ReplaceContract(IContract newContract);
    }

    public interface IContractSubobjectCell
    {
        void Refresh();
    }

    /// <summary>
    /// ValidateParamLength reads attributes with inherit set, so every derived cell type requires
    /// two parameters unless it declares its own attribute.
    /// </summary>
    [AdvisedValueParamsDependent]
    public abstract class ContractSubobjectCell<TParent> : IContractSubobjectCell
    {
        protected readonly TParent Parent;
        protected readonly AdvisedValue AdvisedValue;

        protected ContractSubobjectCell(TParent parent, AdvisedValue advisedValue)
        {
            AdvisedValue = advisedValue;
            Parent = parent;
        }

        public abstract void Refresh();

        /// <summary>
        /// Equality and hash follow only the AdvisedValue, so a freshly created cell for the same
        /// value matches the stored one; ContractSubobject.Remove relies on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            if (obj is ContractSubobjectCell<TParent> == false) return false;

            return AdvisedValue.Equals(((ContractSubobjectCell<TParent>)obj).AdvisedValue);
        }

        public override int GetHashCode()
        {
            return AdvisedValue.GetHashCode();
        }
    }

    public abstract class TableContractSubobjects<TContractSubobject> : Views.Tables.IExtTable, IDisposable where TContractSubobject : class, IContractSubobject
    {
        private readonly SortedList<string, TContractSubobject> _list = new SortedList<string, TContractSubobject>();

        protected abstract TContractSubobject Create(IContract contract);

        protected TableContractSubobjects(string tableName)
        {
            Name = tableName;
            // The handler is attached here and detached only in Dispose, so a table that is never
            // disposed stays referenced by the login event.
            Client.Connection.Aggregate.LoginCompleted += TalriTia_OnLoginCompleted;
        }

        private static ITalriTia Client { get { return Global.Client; } }

        virtual public void Dispose()
        {
            Client.Connection.Aggregate.LoginCompleted -= TalriTia_OnLoginCompleted;
        }

        private void TalriTia_OnLoginCompleted(ITalriTia _, LoginCompleteEventArgs __)
        {
            // Each stored symbol is resolved again: an unresolvable symbol loses its entry,
            // otherwise its subobject takes the new contract and subscribes again.
            foreach (var pair in _list)
            {
                Lookup.ResolveExactContract(pair.Key, contract =>
                {
                    if (contract == null)
                    {
                        _list.Remove(pair.Key);
                        return;
                    }

                    pair.Value.ReplaceContract(contract);
                });
            }
        }

        protected TContractSubobject GetSubobject(string contractName, bool orCreate)
        {
            // Names are upper-cased before the contract lookup, and an unknown contract returns
            // null even when orCreate is true.
            var contract = Client.Contracts.Get(contractName.ToUpper());
            if (contract == null)
            {
                return null;
            }

            return GetSubobject(contract, orCreate);
        }

        protected TContractSubobject GetSubobject(IContract contract, bool orCreate)
        {
            var index = _list.IndexOfKey(contract.Symbol);
            if (index != -1)
            {
                return _list.Values[index];
            }

            if (orCreate == false)
            {
                return null;
            }

            var o = Create(contract);
            _list.Add(contract.Symbol, o);
            return o;
        }

        public void Refresh(IContract contract)
        {
            var index = _list.IndexOfKey(contract.Symbol);
            if (index > -1)
            {
                var subtable = _list.Values[index];
                // Only subobjects already in the table are marked, and this check posts a
                // subobject at most once until its Refresh clears the flag.
                if (subtable.Changed == false)
                {
                    subtable.Changed = true;
                    PostModifications();
                }
            }
        }

        /// <summary>
        /// Coalesces posts: if three contracts change before the queued call runs, a single
        /// BeginInvoke refreshes all three subobjects.
        /// </summary>
        bool invoked = false;
        /// <summary>
        /// Static, so it is shared by all tables with the same TContractSubobject.
        /// </summary>
        private static readonly InvokeControl Control = new InvokeControl();
        private void PostModifications()
        {
            if (invoked) return;

            invoked = true;
            Control.BeginInvoke(new Action(SendModifications));
        }

        private void SendModifications()
        {
            // The flag is cleared before the loop, so a Refresh raised during this pass posts a
            // new pass.
            invoked = false;
            foreach (var subobject in _list.Values)
            {
                if (subobject.Changed)
                {
                    subobject.Refresh();
                }
            }
        }

        public void Add(AdvisedValue value)
        {
            Lookup.ResolveContract(value.Name, null, c =>
            {
                // A subobject is made only when the resolved symbol equals the upper-cased name
                // exactly; any other match, or none, writes the Unknown message into Data instead.
                var subtable = c != null && c.Symbol == value.Name.ToUpper() ? GetSubobject(value.Name, true) : null;
                if (subtable != null)
                {
                    subtable.Add(value);
                }
                else
                {
                    value.Data = "Unknown: " + value.Name;
                }
            });
        }

        public void Remove(AdvisedValue value)
        {
            var subtable = GetSubobject(value.Name, false);
            if (subtable != null)
            {
                subtable.Remove(value);
                if (subtable.IsEmpty)
                {
                    // Removing by the upper-cased name works because Add only creates subobjects
                    // whose symbol equals that name.
                    _list.Remove(value.Name.ToUpper());
                }
            }
        }

        public bool IsEmpty => _list.Count == 0;

        public string Name { get; }
    }

    public abstract class ContractSubobject<TCell> : IContractSubobject where TCell : IContractSubobjectCell
    {
        protected ContractSubobject(IContract Contract)
        {
            this.Contract = Contract;
        }

        private readonly List<TCell> _cells = new List<TCell>();

        protected abstract TCell Create(AdvisedValue value);

        public IContract Contract
        {
            get; private set;
        }

        public bool Changed { get; set; }

        protected abstract void Subscribe();
        protected abstract void Unsubscribe();

        /// <summary>
        /// Rebinds after login: it clears Changed and calls Subscribe for the new contract.
        /// </summary>
        public void ReplaceContract(IContract newContract)
        {
            Contract = newContract;
            Changed = false;

            Subscribe();
        }
    
        /// <summary>
        /// A wrong parameter count is reported in Data, while a ValidateParams failure returns
        /// silently. Subscribe runs only when the first cell is added.
        /// </summary>
        public void Add(AdvisedValue advisedValue)
        {
            if (ValidateParamLength(advisedValue) == false)
            {
                advisedValue.Data = "Incorrect number of arguments: " + advisedValue.Name;
                return;
            }

            if (ValidateParams(advisedValue) == false) return;

            var cell = Create(advisedValue);
            _cells.Add(cell);

            cell.Refresh();

            if (_cells.Count == 1)
            {
                Subscribe();
            }
        }

        public void Remove(AdvisedValue advisedValue)
        {
            // The new cell serves only as a key: List.Remove finds the stored cell through the
            // AdvisedValue-based Equals and removes the first match, doing nothing if there is
            // none.
            var cell = Create(advisedValue);
            _cells.Remove(cell);

            if (IsEmpty)
            {
                Unsubscribe();
            }
        }

        public bool IsEmpty => _cells.Count == 0;
        
        public void Refresh()
        {
            // Changed is cleared first so that the table can post this subobject again.
            Changed = false;
            foreach (var cell in _cells)
            {
                cell.Refresh();
            }
        }

        public bool ValidateParamLength(AdvisedValue value)
        {
            // A cell type with no attribute accepts any parameter count; otherwise the first
            // attribute found decides.
            var attributes = typeof(TCell).GetCustomAttributes(typeof(AdvisedValueParamsDependent), true);
            return attributes.Length == 0 || ((AdvisedValueParamsDependent)attributes[0]).ValidateParamLength(value);
        }

        /// <summary>
        /// Hook for derived subobjects; the base accepts every value.
        /// </summary>
        public virtual bool ValidateParams(AdvisedValue value)
        {
            return true;
        }
    }
}
