/*
 * Connects a strategy action, a button with selectable cases, to the order strategies available
 * for one contract. ReloadStrategies builds the list from client properties, and GetStrategyCases
 * flattens it into cases with headers and null separators. A case click or SetStrategy picks the
 * current strategy, initialises it for the contract and updates the button text. Each change
 * raises Update with an UpdateType. AssignAction must run before anything that touches
 * _actStrategy, and Dispose unsubscribes from it.
 */
using System;
using System.Collections.Generic;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.WinForms.ActionList;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies;
using BRIRETO.WinForms.Classes;
using Action = BRIRETO.WinForms.ActionList.Action;

namespace BRIRETO.Clients.WinForms.Classes.Strategy.Management
{
    public class StrategyUIHost
    {
        public class UpdateEventArgs : EventArgs
        {
            public readonly UpdateType UpdateType;
            public UpdateEventArgs(UpdateType updateType)
            {
                UpdateType = updateType;
            }
        }

        private IContract _contract;
        private readonly List<IOrderStrategy> _strategies = new List<IOrderStrategy>();
        private IOrderStrategy _customStrategy;
        private Action _actStrategy;

        /// <summary>
        /// Falls back to 1 when no strategy is chosen.
        /// </summary>
        public int StrategyQty => _customStrategy?.Quantity ?? 1;

        public IOrderStrategy CustomStrategy
        {
            get
            {
                return _customStrategy;
            }
            set
            {
                // Re-assigning the same strategy skips Init.
                if (_customStrategy == value)
                    return;
                _customStrategy = value;
                InitCustomStrategy();
            }
        }

        public static string ConfigureItemName => BRIRETO.WinForms.Classes.Resources.Localize("Configure...");

        public IContract Contract
        {
            get { return _contract; }
            set
            {
                // Any assignment re-initialises the current strategy, even when the contract is
                // unchanged.
                _contract = value;
                InitCustomStrategy();
            }
        }

        /// <summary>
        /// Needs both a connected client and a chosen strategy.
        /// </summary>
        public bool StrategyEnabled => Client?.Connection.Aggregate.IsConnected == true && CustomStrategy != null;


        private ITalriTia Client => Global.Global.Client;

        public void AssignAction(Action actStrategy)
        {
            _actStrategy = actStrategy;
            actStrategy.CaseClick += actStrategy_CaseClick;
            actStrategy.Click += actStrategy_Click;
        }

        public void Dispose()
        {
            _actStrategy.CaseClick -= actStrategy_CaseClick;
            _actStrategy.Click -= actStrategy_Click;
        }

        public enum UpdateType { Enabled, Disabled, Configured, CaseClicked }
        public event EventHandler Update;


        void actStrategy_Click(object sender, EventArgs e)
        {
            Action action = _actStrategy;
            // Toggles the check, refreshes the text, then reports Enabled or Disabled from the new
            // state.
            action.Checked = !action.Checked;
            UpdateText();
            RaiseUpdate(_actStrategy.Checked ? UpdateType.Enabled : UpdateType.Disabled);
        }

        private void UpdateText()
        {
            var pair = _actStrategy.SelectedCase as StrategyPair;
            if (pair == null)
                return;
            // The Configure item leaves the text alone, so the button keeps showing the real
            // choice.
            if (pair.Item != null && pair.Item.ToString() == ConfigureItemName)
                return;
            // Checked shows the pair's text; unchecked shows the generic "Strategy".
            _actStrategy.Text = _actStrategy.Checked ? pair.ToString() : "Strategy";
        }

        private void actStrategy_CaseClick(Action sender, object Case)
        {
            if (Case is StrategyPair casePair)
            {
                SetStrategyCase(casePair);
            }
            UpdateStrategies();

            // StrategyPair.ToString returns the item text, so a pair holding the Configure item
            // counts as Configured.
            var updateType = Case.ToString() == ConfigureItemName ? UpdateType.Configured : UpdateType.CaseClicked;

            RaiseUpdate(updateType);
            if (updateType == UpdateType.Configured)
                UpdateText();
        }

        private void SetStrategyCase(StrategyPair pair)
        {
            if (pair != null)
            {
                // The setter initialises the strategy; setting the item afterwards lets a
                // ServerStrategyContainer open its dialog for the Configure item.
                CustomStrategy = pair.Strategy;
                if (pair.Item != null)
                    CustomStrategy.SelectedItem = pair.Item;
                UpdateText();
            }
        }

        private void RaiseUpdate(UpdateType updateType)
        {
            Update?.Invoke(this, new UpdateEventArgs(updateType));
        }

        private void InitCustomStrategy()
        {
            if (CustomStrategy != null && _contract != null)
            {
                CustomStrategy.Init(_contract);
            }
        }

        public void ReloadStrategies()
        {
            // The current item is captured before the list is rebuilt so it can be re-applied to
            // the new current strategy.
            _strategies.Clear();
            object selectedItem = null;
            if (_customStrategy != null)
                selectedItem = _customStrategy.SelectedItem;

            // Each strategy is listed only if its client property is defined; a server template
            // needs both "ServerStrategies" and its own "<Type>Strategy", and a type already
            // listed is skipped.
            if (IsDefined("MultiBracketStrategy"))
                _strategies.Add(new MultiBracketStrategy());
            if (IsDefined("GL Strategy"))
                _strategies.Add(new GLStrategy());
            if (IsDefined("ServerStrategies"))
            {
                foreach (var strInfo in Client.Strategies.GetTemplates())
                    if (IsDefined(strInfo.Type + "Strategy"))
                        if (_strategies.Find(s => s.Type == strInfo.Type) == null)
                            _strategies.Add(new ServerStrategyContainer(strInfo.Type));
            }

            if (_strategies.Count > 0)
            {
                // After a reload the first listed strategy becomes current, set through the field,
                // so Init runs below only if a contract is set.
                _customStrategy = _strategies[0];
            }

            if (_customStrategy != null && Contract != null)
            {
                _customStrategy.Init(Contract);
                if (selectedItem != null)
                    _customStrategy.SelectedItem = selectedItem;
            }
            UpdateStrategies();
        }

        private bool IsDefined(string propertyName)
        {
            return Client.Properties.IsDefined(propertyName);
        }

        void UpdateStrategies()
        {
            // With no current strategy the cases are left as they are.
            if (_customStrategy != null)
            {
                _actStrategy.Cases = GetStrategyCases();
                // The selected case is a new pair; it matches a listed case through
                // StrategyPair.Equals.
                _actStrategy.SelectedCase = new StrategyPair(CustomStrategy, CustomStrategy.SelectedItem);
            }
        }

        StrategyPair FindStrategy(string name)
        {
            // Matches on display text; the first match wins.
            foreach (var pairObj in GetStrategyCases())
            {
                if (pairObj is StrategyPair pair && pair.ToString() == name)
                    return pair;
            }
            return null;
        }

        /// <summary>
        /// An unknown name unchecks the action; an empty name only sets the checked state.
        /// </summary>
        public void SetStrategy(string name, bool bChecked)
        {
            if (!string.IsNullOrEmpty(name))
            {
                var pair = FindStrategy(name);
                if (pair != null)
                {
                    if (bChecked)
                        _actStrategy.Checked = false; //service unchecking has to produce none checked state
                    SetStrategyCase(pair);
                    UpdateStrategies();
                    _actStrategy.Checked = bChecked;
                }
                else
                    _actStrategy.Checked = false;
            }
            else
            {
                _actStrategy.Checked = bChecked;
            }
            UpdateText();
        }

        /// <summary>
        /// Example: strategies A with items a1, a2 and B with item b1 give A-header, a1, a2, null,
        /// B-header, b1; a single strategy gives only its items, with no headers or separators.
        /// Null items pass through as separators.
        /// </summary>
        private IEnumerable<object> GetStrategyCases()
        {
            
            if (CustomStrategy == null)
                yield break;
            bool first = true;
            foreach (var str in _strategies)
            {
                if (!first && _strategies.Count > 1)
                    yield return null;
                if (_strategies.Count > 1) yield return new StrategyPair(str, null);
                first = false;
                foreach (var case_ in str.GetItems())
                {
                    if (case_ == null)
                        yield return null;
                    else
                        yield return new StrategyPair(str, case_);
                }
            }
        }
    }
}
