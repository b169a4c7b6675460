/*
 * Manages the fixed set of four leg control groups on the multi-asset ticket, of which only the
 * first LegCount are active for the current strategy. UpdateControls reconfigures every group when
 * the strategy changes, disabling and clearing unused ones and filtering each lookup by its leg's
 * description. Rule checks, suggested values and contract suggestions go through the strategy
 * policy, which reads StrategyLegs. CheckContractValid probes a candidate by placing it in a leg's
 * SuggestedAPIContract for one rule check. ForEach and Convert cover only the active legs, while
 * the enumerator and InitializeControls cover all four.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using System.Windows.Forms;
using BRIRETO.Api.Contracts.Lookup;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Clients.WinForms.Values;
using BRIRETO.Domain.Strategies;
using BRIRETO.Domain.Strategies.Values;
using BRIRETO.Utils;
using BRIRETO.Utils.Interlocked;
using CustomCompoundLegSerializable = BRIRETO.Clients.WinForms.Classes.OrderDraftSerializable.CustomCompoundSerializable.CustomCompoundLegSerializable;


namespace BRIRETO.Clients.WinForms.Panels.OrderTicket.CustomCompounds
{

    internal class CompoundLegs : IEnumerable<CompoundLeg>
    {
        private const int MaxLegCount = 4;
        private CompoundLeg[] _strategyLegs;
        private readonly MultiAssetTicket _ticket;
        private readonly List<CompoundLeg> _legs = new List<CompoundLeg>(MaxLegCount);

        /// <summary>
        /// Indexes all four legs, active or not, so callers must pass 0 to 3.
        /// </summary>
        public CompoundLeg this[int legIndex] => _legs[legIndex];

        public CompoundLegs(MultiAssetTicket ticket, Control.ControlCollection controls)
        {
            _ticket = ticket;
            for (var i = 0; i < MaxLegCount; i++)
                _legs.Add(new CompoundLeg(i, controls));
        }

        /// <summary>
        /// Cached array of the first LegCount legs, which GetOrSet rebuilds whenever the ticket's
        /// leg count differs from the cached length. For example, going from 2 to 3 legs yields a
        /// new array of legs 0, 1 and 2. A LegCount above four would index past the list.
        /// </summary>
        public CompoundLeg[] StrategyLegs => this.GetOrSet(ref _strategyLegs, () =>
        {
            var result = new CompoundLeg[_ticket.LegCount];
            for (var i = 0; i < result.Length; i++)
                result[i] = _legs[i];
            return result;
        });

        public bool IsEnabled
        {
            set => ForEach(leg => leg.SetMode(value ? CompoundLeg.Mode.New : CompoundLeg.Mode.Disabled));
        }

        public void InitializeControls(AssetPolicyType assetPolicyType, ContractLookup.CustomColorHandler colorHandler = null)
        {
            foreach (var leg in _legs)
            {
                leg.SideControl.UpdateAssetClass(AssetClassConditions.GetPolicy(assetPolicyType));
                leg.ContractControl.DropDownSymbolColorCallback = colorHandler;
            }
        }

        public LegDescription[] GetDescriptions(IStrategyPolicy strategy, BRIRETO.Api.Values.Orders.OrderSide? side = null)
        {
            // LegDescriptions holds one description set per possible side of the first leg, so leg
            // 0's side in each set picks which set applies.
            var possibleSides = GetPossibleSides(strategy, 0);
            var selectedSide = (side == null) ? _legs[0].Side : side?.ToStrategies();
            // A side with no matching set, such as None, makes FindIndex return -1, and Math.Max
            // turns that into the first set.
            var selectedSideIndex = Math.Max(0, possibleSides.FindIndex(s => s == selectedSide));
            return strategy.LegDescriptions[selectedSideIndex];
        }

        public void UpdateControls(IStrategyPolicy strategy)
        {
            SuspendLayout();
            try
            {
                foreach (var leg in _legs)
                {
                    var sideControl = leg.SideControl;
                    var contractControl = leg.ContractControl;
                    // Legs beyond the strategy's leg count, or all legs when there is no strategy,
                    // are disabled and stripped of quantity, contract, hints and side.
                    if (strategy == null || leg.Index >= _ticket.LegCount)
                    {
                        leg.SetMode(CompoundLeg.Mode.Disabled);
                        leg.Weight = 0;

                        // ToolTip is used when user can't see the control
                        // (i.e. a button that has its Link in the ToolTip)
                        // So ToolTip must be always reset
                        contractControl.ToolTip = null;

                        // Clear the contract on disabling
                        leg.APIContract = null;
                        // Clear the contract hint
                        leg.ContractControl.HintText = null;
                        // Clear the option chain context
                        leg.ContractControl.RemoveOptionChainContext();

                        sideControl.SelectedIndex = -1;
                        sideControl.DisabledBackColor = Color.FromKnownColor(KnownColor.ButtonFace);
                        sideControl.DisabledForeColor = Color.FromKnownColor(KnownColor.GrayText);

                        sideControl.Invalidate();
                    }
                    else
                    {
                        var weightControl = leg.QtyControl;
                        var possibleSides = GetPossibleSides(strategy, leg.Index);
                        // Leg 0 is processed first, so its side is set before GetDescriptions
                        // reads it below, both for leg 0 and for the legs after it.
                        if (leg.Side != possibleSides[0])
                            leg.Side = possibleSides[0];
                        sideControl.DisabledBackColor = sideControl.BackColor;
                        sideControl.DisabledForeColor = sideControl.ForeColor;

                        var optionType = SymbolLookupCriteriaOptionType.None;
                        var description = GetDescriptions(strategy)[leg.Index];
                        if (description.IsPut != null)
                            optionType = description.IsPut.Value ? SymbolLookupCriteriaOptionType.Put : SymbolLookupCriteriaOptionType.Call;

                        contractControl.ToolTip = description.ToString();
                        // TrimEnd drops the trailing separator when StrikeRule is empty, e.g.
                        // "Put, " becomes "Put".
                        contractControl.HintText = string.Join(", ", new[]
                        {
                            BRIRETO.Domain.Common.Tools.GetEnumDescription(optionType),
                            description.StrikeRule
                        }).TrimEnd(", ".ToCharArray());
                        contractControl.ContractKindFilter = new BRIRETO.Api.Values.Contracts.ContractKind[] { description.ContractKind.ToApi() };
                        contractControl.Request.Criteria.OptionType = optionType;

                        // Reset suggested strike is on strategy legs
                        contractControl.Request.Criteria.SetStrikeRange(StrikeRangeMsgFuncs.Default);
                        // Cleanup criteria of search method since it was set for all legs, not only for the current leg
                        contractControl.Request.Criteria.ParentContract = null;
                        contractControl.Request.Criteria.BaseContract = null;
                        contractControl.ExcludeContracts = null;
                        contractControl.OnlyContractAllowed = null;

                        // Reset quantity on selection
                        leg.Weight = 1;
                        weightControl.Increment = 1;
                        leg.SetMode(CompoundLeg.Mode.New);
                        // Only enable first control
                        sideControl.Enabled = leg.Index == 0 && possibleSides.Count > 1;
                    }
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        public Dictionary<int, LegValidationResult> CheckLegs(SuggestedStrategyPolicy strategy, int changedIndex, bool validateContracts = false)
        {
            // When the strategy is null the result is an empty dictionary. When rules fail, the
            // strategy first updates suggested values around changedIndex.
            Dictionary<int, LegValidationResult> invalidResults = null;
            // If strategy is not valid (i.e. showing the wrong number of leg controls on UI)
            // ..then no need to check rules
            if (strategy != null && !strategy.CheckRules(StrategyLegs, out invalidResults).IsOK)
            {
                // If we have > 1 rule (i.e ATM + Relative Strike)
                // ..then we don't want to update all leg values evry time
                strategy.UpdateSuggestedValues(StrategyLegs, changedIndex);

                // With validateContracts, each leg failing on NotAllowedStrike is switched to its
                // lookup's OnlyContractAllowed value.
                if (validateContracts)
                    foreach (var pairInvalid in invalidResults.Where(i => i.Value == LegValidationResult.NotAllowedStrike))
                    {
                        var leg = _legs[pairInvalid.Key];
                        leg.APIContract = leg.ContractControl.OnlyContractAllowed;
                    }
            }
            return invalidResults ?? new Dictionary<int, LegValidationResult>();
        }

        public void ClearValues(bool contractOnly = false)
            => ForEach(leg => leg.ClearValues(contractOnly));

        /// <summary>
        /// Draft legs map to controls by position, so at most four may be passed.
        /// </summary>
        public void SetDraftValues(IList<CustomCompoundLegSerializable> draftLegs)
        {
            for (var i = 0; i < draftLegs.Count; i++)
                this[i].SetDraftValues(draftLegs[i]);
        }

        public void SetMode(IList<CustomCompoundLegSerializable> draftLegs, CompoundLeg.Mode mode)
        {
            for (var i = 0; i < draftLegs.Count; i++)
                this[i].SetMode(mode);
        }

        public IEnumerable<CustomCompoundLegSerializable> GetDraftValues(IStrategyPolicy strategy)
        {
            // Drafts are yielded lazily, in the order the strategy sorts the active legs rather
            // than by index.
            var sortedLegs = strategy.SortLegs(StrategyLegs);
            foreach (var leg in sortedLegs)
                yield return leg.GetDraftValues();
        }

        /// <summary>
        /// Returns the side of the given leg in each description set, one entry per set.
        /// </summary>
        private static List<OrderSide> GetPossibleSides(IStrategyPolicy strategy, int legIndex)
            => strategy.LegDescriptions.Select(d => d[legIndex].Side).ToList();

        public void SetSides(IStrategyPolicy strategy, BRIRETO.Api.Values.Orders.OrderSide side)
        {
            if (strategy != null)
            {
                var descriptions = GetDescriptions(strategy, side);
                // Each active leg takes its side from the description set that matches the
                // requested side.
                ForEach(leg => leg.Side = descriptions[leg.Index].Side);
            }
        }

        /// <summary>
        /// One pricer item per active leg, carrying the selected API contract rather than any
        /// suggested one.
        /// </summary>
        public System.Collections.Generic.List<PricerItem> GetPricerItems()
            => Convert(leg => new PricerItem
            {
                Side = leg.Side.ToApi(),
                Qty = leg.Weight,
                Contract = leg.APIContract
            }).ToList();

        private void SuspendLayout()
            => ForEach(leg => leg.SuspendLayout());

        private void ResumeLayout()
            => ForEach(leg => leg.ResumeLayout());

        private IEnumerable<T> Convert<T>(Func<CompoundLeg, T> predicate)
        {
            foreach (var leg in StrategyLegs)
                yield return predicate.Invoke(leg);
        }

        private void ForEach(Action<CompoundLeg> action)
        {
            foreach (var leg in StrategyLegs)
                action.Invoke(leg);
        }

        /// <summary>
        /// Returns the cached array unless it is null or its length no longer equals LegCount; in
        /// that case it stores and returns a fresh one.
        /// </summary>
        private T[] GetOrSet<T>(ref T[] source, Func<T[]> getValue) where T : ICompoundLeg
            => (source is null || source.Length != _ticket.LegCount) ? (source = getValue()) : source;

        /// <summary>
        /// Enumerates all four legs, unlike ForEach and Convert, which stop at LegCount.
        /// </summary>
        public IEnumerator<CompoundLeg> GetEnumerator() => _legs.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void SuggestContracts(SuggestedStrategyPolicy strategy, bool suggestFirstAvailable = false, InterlockedCounter updateCounter = null, int maxRecords = 15)
        {
            // Nothing is suggested until the first leg has a contract, since every search is built
            // from its base symbol.
            var mainContract = _legs[0].APIContract;
            if (mainContract == null)
                return;
            ForEach(leg =>
            {
                var i = leg.Index;
                
                // Suggest only for unknown contracts
                var dateRule = GetDescriptions(strategy)[i].ExpirationDateRule;
                // For a non-future main contract whose expiration rule is empty or contains '=',
                // the main contract's month character is appended so the search stays in the same
                // month. Otherwise only the base symbol is searched.
                var suggestMonthSymbol = !mainContract.IsFuture && (string.IsNullOrEmpty(dateRule) || dateRule.Contains("="));
                var suggestSymbol = mainContract.BaseSymbol + (suggestMonthSymbol ? mainContract.MonthChar.ToString() : "");

                if (leg.APIContract != null)
                    return;
                var request = leg.ContractControl.Request;
                request.Criteria.SymbolText = BRIRETO.Api.Contracts.Criteria.TextSearch.CreateStartsWith(suggestSymbol);

                // The callback filters results through the strategy rules and fills the leg only
                // when exactly one candidate remains or suggestFirstAvailable is set. It captures
                // i so the original leg is updated.
                new ContractLookupProvider(maxRecords).DoRequest(request, contracts =>
                {
                    var items = contracts.Where(c => CheckContractValid(strategy, i, c)).ToList();
                    if (items.Any())
                    {
                        if (suggestFirstAvailable || items.Count == 1)
                            _legs[i].APIContract = items.First();
                    }
                });
            });
        }

        public bool CheckContractValid(SuggestedStrategyPolicy strategy, int checkIndex, BRIRETO.Api.Contracts.IContract contract)
        {
            Dictionary<int, LegValidationResult> invalidResults = null;
            if (strategy != null)
            {
                // The candidate is set only for the duration of CheckRules, during which the leg's
                // Contract property reports it, and it is cleared right after.
                _legs[checkIndex].SuggestedAPIContract = contract;
                strategy.CheckRules(StrategyLegs, out invalidResults);
                _legs[checkIndex].SuggestedAPIContract = null;
            }
            // The contract counts as valid when there is no strategy, no invalid results, or the
            // checked leg is not among them.
            return invalidResults == null || (!invalidResults.ContainsKey(checkIndex));
        }

    }
}
