/*
 * Stores an order draft in a form that XML serialization can write. The contract and compound legs
 * are kept as symbol strings and prices as text, and are resolved again through the global client
 * when read. FromDraft copies a UI draft in, and ToDraft or CreateDraft rebuild one.
 * ResolveContracts starts a lookup for a symbol that does not resolve yet and calls back once the
 * main contract and every leg resolve. Leg quantities are stored multiplied by the order quantity
 * and divided back by their GCD on rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Api;
using BRIRETO.Api.Allocation;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Legs;
using BRIRETO.Api.Orders.ExtendedData;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using BRIRETO.Clients.WinForms.Classes.CustomCompounds;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Domain.Common;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;

// ReSharper disable PossibleNullReferenceException
namespace BRIRETO.Clients.WinForms.Classes
{
    [XmlSerializable]
    public class OrderDraftSerializable
    {
        /// <summary>
        /// The picker minimum and maximum mean that no related time is set. SetRelatedTimeTo
        /// applies only values strictly inside that range.
        /// </summary>
        public OrderDraftSerializable()
        {
            RelatedStart = DateTimePicker.MinimumDateTime;
            RelatedEnd = DateTimePicker.MaximumDateTime;
        }

        public OrderDraftSerializable(UIOrderDraft draft): this()
        {
            FromDraft(draft);
        }

        public string AccountOrBlockSpec { get; set; }
        public string PriceString { get; set; }
        public string PriceString2 { get; set; }
        /// <summary>
        /// Prices are parsed on every read against the currently resolved contract. Setting null
        /// stores an empty string, which reads back as null.
        /// </summary>
        [XmlIgnore]
        public double? Price
        {
            get => ParsePrice(ResolvedContract, PriceString);
            set => PriceString = value.ToString();
        }
        [XmlIgnore]
        public double? Price2
        {
            get => ParsePrice(ResolvedContract, PriceString2);
            set => PriceString2 = value.ToString();
        }

        /// <summary>
        /// Without a contract the text is read as a plain double, and unreadable text gives NaN.
        /// With a contract, the contract's price format is tried first, then double.Parse, which
        /// throws on unreadable text.
        /// </summary>
        private static double? ParsePrice(IContract contract, string priceStr)
        {
            if (string.IsNullOrEmpty(priceStr))
                return null;
            if (contract == null)
                return double.TryParse(priceStr, out var v) ? v : double.NaN;
            var priceIntern = ((ITalriTia)Global.Global.Client).Strings.CreatePriceIntern(contract, 0, int.MinValue, int.MaxValue);
            return priceIntern.FromString(priceStr) ? priceIntern.Value.Value : double.Parse(priceStr);
        }
        
        [XmlSerializable]
        public class CustomCompoundSerializable
        {
            public CustomCompoundSerializable()
            {
                Legs = new List<CustomCompoundLegSerializable>();
            }

            /// <summary>
            /// Leg quantities are stored as absolute values, and direction is kept in Side.
            /// </summary>
            public CustomCompoundSerializable(UICustomCompoundTemplate customCompound): this()
            {
                CompoundType = customCompound.CompoundType;
                foreach (UICustomCompoundLegTemplate uiCustomCompoundLegTemplate in customCompound.Legs)
                    Legs.Add(new CustomCompoundLegSerializable
                             {
                                 Symbol = uiCustomCompoundLegTemplate.Contract?.Symbol, 
                                 Quantity = Math.Abs(uiCustomCompoundLegTemplate.Quantity),
                                 Side = uiCustomCompoundLegTemplate.Side,
                                 BaseSymbol = uiCustomCompoundLegTemplate.Contract?.BaseSymbol
                             });
            }

            /// <summary>
            /// A positive leg quantity means buy. Zero or a negative quantity means sell.
            /// </summary>
            public CustomCompoundSerializable(IContract contract) : this()
            {
                CompoundType = contract.CompoundType;
                foreach (Leg leg in contract.Legs)
                    Legs.Add(new CustomCompoundLegSerializable
                             {
                                 Symbol = leg.Contract?.Symbol, 
                                 Quantity = Math.Abs(leg.Quantity),
                                 Side = leg.Quantity > 0? OrderSide.Buy: OrderSide.Sell,
                                 BaseSymbol = leg.Contract?.BaseSymbol
                             });
            }

            public CompoundType CompoundType { get; set; }
            public string StrategyName { get; set; }
            public List<CustomCompoundLegSerializable> Legs { get; set; }

            [XmlSerializable]
            public class CustomCompoundLegSerializable
            {
                public CustomCompoundLegSerializable()
                {
                    // Symbols start empty rather than null.
                    Symbol = BaseSymbol = string.Empty;
                }

                public string Symbol { get; set; }
                public string BaseSymbol { get; set; }
                public OrderSide Side { get; set; }
                public int Quantity { get; set; }

                private ITalriTia Client => Global.Global.Client;

                [XmlIgnore]
                public IContract ResolvedContract
                {
                    // Each read asks the client again for the contract. Setting null stores an
                    // empty symbol.
                    get => Client.Contracts.Get(Symbol);
                    set => Symbol = value != null ? value.Symbol : "";
                }
            }
        }

        [XmlIgnore]
        public IContract ResolvedContract
        {
            // An empty symbol gives null without a lookup.
            get => string.IsNullOrEmpty(Symbol) ? null : Client.Contracts.Get(Symbol);
            set => Symbol = value != null ? value.Symbol : "";
        }

        [XmlIgnore]
        public bool IsModifyDraft { get; set; }
        
        public double TrailingDelta { get; set; }
        public bool IsEquityTrailing { get; set; }
        public double EqTrailingAmount { get; set; }
        public double TrailingReference { get; set; }
        public bool IsEqTrailingAmountInPercent { get; set; }

        public int IcebergVolume { get; set; }
        public string ExtendedData { get; set; }
        public string ExtendedData2 { get; set; }
        public string Symbol { get; set; }
        public string BaseSymbol { get; set; }
        public OrderSide Side { get; set; }
        public OrderType Type { get; set; }
        public int Quantity { get; set; }
        public double Amount { get; set; }
        public bool IsAmount { get; set; }
        public OrderFlags Flags { get; set; }
        public ExecInst ExecInst { get; set; }
        public DateTime? Start { get; set; }
        public DateTime? End { get; set; }
        public DateTime RelatedStart { get; set; }
        public DateTime RelatedEnd { get; set; }
        public CustomCompoundSerializable CustomCompoundDefinition { get; set; }

        /// <summary>
        /// Yields {symbol, base symbol} pairs for the main contract and the legs that have a symbol
        /// but do not resolve yet. It is evaluated lazily, so each enumeration checks again.
        /// </summary>
        IEnumerable<string[]> SymbolsToResolve
        {
            get
            {
                if (ResolvedContract == null && !string.IsNullOrEmpty(Symbol))
                    yield return new[] { Symbol, BaseSymbol };

                if (CustomCompoundDefinition != null)
                    foreach (var leg in CustomCompoundDefinition.Legs)
                    {
                        if (leg.ResolvedContract == null && !string.IsNullOrEmpty(leg.Symbol))
                            yield return new[] { leg.Symbol, leg.BaseSymbol };
                    }
            }
        }

        /// <summary>
        /// True when there is no compound definition or every leg resolves.
        /// </summary>
        bool AreCustomCompoundLegsResolved
        {
            get
            {
                if (CustomCompoundDefinition != null)
                    foreach (var leg in CustomCompoundDefinition.Legs)
                    {
                        if (leg.ResolvedContract == null)
                            return false;
                    }
                return true;
            }
        }

        ITalriTia Client => Global.Global.Client;

        public void FromDraft(UIOrderDraft draft)
        {
            // The allocation block name is preferred over the account spec, and "" is stored when
            // neither is set. ToDraft tries the name as an account first, then as a block.
            AccountOrBlockSpec = draft.AllocationBlock.Map(ab => ab.Name).OrElse(() => draft.Account.Map(a => a.Spec)).IfNone("");
            Symbol = draft.Contract != null ? draft.Contract.Symbol : string.Empty;
            BaseSymbol = draft.Contract != null ? draft.Contract.BaseSymbol : string.Empty;
            Side = draft.Side;
            Type = draft.Type;
            Quantity = draft.Quantity;
            Price = draft.Price;
            Price2 = draft.Price2;
            Flags = draft.Flags;
            // Uses the draft's custom compound if present. Otherwise it uses the legs of a
            // compound contract, and otherwise null.
            CustomCompoundDefinition = draft
                                       .CustomCompound
                                       .Map(cc => new CustomCompoundSerializable(cc))
                                       .IfNoneUnsafe(() => (draft.Contract?.IsCompound ?? false) ? new CustomCompoundSerializable(draft.Contract) : null);
            // Leg quantities are scaled by the order quantity and normalized again in
            // GetCustomCompound. Example: legs 2 and 4 at quantity 3 are stored as 6 and 12, and
            // come back as legs 1 and 2 at quantity 6.
            if (CustomCompoundDefinition != null)
                foreach (var leg in CustomCompoundDefinition.Legs)
                    leg.Quantity *= Quantity;
            ExecInst = draft.ExecInst;
            Start = draft.Start;
            End = draft.End;
            IsEquityTrailing = false;

            // Iceberg data takes precedence, and trailing data is read only when the draft has no
            // iceberg data.
            var icebergData = draft.IcebergData;
            if (icebergData != null)
                IcebergVolume = icebergData.ShowVolume;
            else if (draft.TrailingStopData != null)
            {
                TrailingDelta = draft.TrailingStopData.Delta;
                TrailingReference = draft.TrailingStopData.ReferencePrice;
            }
        }

        public UINewOrderDraft CreateDraft()
        {
            var res = new UINewOrderDraft();
            ToDraft(res);
            return res;
        }

        /// <summary>
        /// Only as many prices as the order type uses are copied; the rest are cleared to null.
        /// </summary>
        public void ToDraft(UIOrderDraft draft)
        {
            draft.Type = Type;
            draft.Quantity = Quantity;
            draft.Price = Type.GetPriceCount() >= 1 ? Price : null;
            draft.Price2 = Type.GetPriceCount() >= 2 ? Price2 : null;
            draft.Flags = Flags;
            draft.ExecInst = ExecInst;
            draft.Start = Start;
            draft.End = End;

            // A modify draft gets only order fields and a quantity. The quantity is the GCD of the
            // leg quantities, each at least 1, or the stored quantity. Contract, side, account and
            // compound stay untouched. Example: legs 6 and 9 give 3.
            if (draft is UIModifyOrderDraft)
            {
                var gcd = CustomCompoundDefinition == null ? Quantity : MathExt.GCD(CustomCompoundDefinition.Legs.Select(leg => Math.Max(1, Math.Abs(leg.Quantity))).ToArray());
                draft.Quantity = gcd;
                return;
            }

            draft.Contract = ResolvedContract;
            draft.Side = Side;
            if (!string.IsNullOrEmpty(AccountOrBlockSpec))
            {
                draft.Account = Optional(Client.Accounts.Get(AccountOrBlockSpec));
                if (draft.Account.IsNone)
                    draft.UIAllocationBlock = Client.Allocation.Get(AccountOrBlockSpec)?.ToUI(Client);
            }
            // Trailing stop types get reference and delta, and iceberg gets its show volume.
            switch (draft.Type)
            {
                case OrderType.TrailingStopLoss:
                case OrderType.TrailingStopLimit:
                    draft.SetTSData(TrailingReference, TrailingDelta);
                    break;
                case OrderType.Iceberg:
                    draft.SetIcebergData(IcebergVolume);
                    break;
            }

            // GetCustomCompound may also overwrite draft.Quantity. None becomes null here.
            draft.CustomCompound = GetCustomCompound(draft).ValueUnsafe();
        }
        
        /// <summary>
        /// Fails with None, and clears the draft's compound, if any leg is unresolved or has
        /// quantity below 1. Otherwise it sets the draft quantity to the legs' GCD and divides each
        /// leg by it, fetching each contract again by ID.
        /// </summary>
        Option<UICustomCompoundTemplate> GetCustomCompound(UIOrderDraft draft)
        {
            if (CustomCompoundDefinition == null)
                return None;
            foreach (CustomCompoundSerializable.CustomCompoundLegSerializable leg in CustomCompoundDefinition.Legs)
                if (leg.ResolvedContract == null || leg.Quantity < 1)
                {
                    draft.CustomCompound = (UICustomCompoundTemplate)null;
                    return None;
                }
            var gcd = MathExt.GCD(CustomCompoundDefinition.Legs.Select(leg => Math.Abs(leg.Quantity)).ToArray());
            draft.Quantity = gcd;
            return new UICustomCompoundTemplate(
                CustomCompoundDefinition.CompoundType, 
                CustomCompoundDefinition.Legs.Select(leg => new UICustomCompoundLegTemplate(
                    Client.Contracts.Get(leg.ResolvedContract.ID), leg.Side, (int)(leg.Quantity / gcd))).ToList());
        }

        /// <summary>
        /// Prices are compared as stored text, not parsed values. Account, base symbol, iceberg
        /// volume, amount and related times are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;

            if (obj == null)
                return false;

            var od = obj as OrderDraftSerializable;
            if (od != null && 
                Symbol == od.Symbol &&
                Side == od.Side &&
                Type == od.Type &&
                Quantity == od.Quantity &&
                PriceString == od.PriceString &&
                PriceString2 == od.PriceString2 &&
                Flags == od.Flags &&
                ExecInst == od.ExecInst &&
                Start == od.Start &&
                End == od.End &&
                ExtendedData == od.ExtendedData &&
                ExtendedData2 == od.ExtendedData2 &&
                TrailingDelta == od.TrailingDelta &&
                TrailingReference == od.TrailingReference &&
                IsEqTrailingAmountInPercent == od.IsEqTrailingAmountInPercent &&
                EqTrailingAmount == od.EqTrailingAmount)
                
            {
                //There is no definition at all
                if (od != null && CustomCompoundDefinition == null && od.CustomCompoundDefinition == null)
                    return true;
                //Both have custom compound definitions
                if (od != null && CustomCompoundDefinition != null && od.CustomCompoundDefinition != null)
                {
                    //Check if there is the same action
                    if (CustomCompoundDefinition.CompoundType != od.CustomCompoundDefinition.CompoundType)
                        return false;
                    //If they have the same legs count
                    if (CustomCompoundDefinition.Legs.Count != od.CustomCompoundDefinition.Legs.Count)
                        return false;
                    //Check the legs    
                    for (int i = 0; i < CustomCompoundDefinition.Legs.Count; i++)
                    {
                        // Legs are compared by position on symbol, side and quantity. Strategy
                        // name and base symbols are ignored. A definition on only one side makes
                        // the drafts unequal.
                        var thisLeg = CustomCompoundDefinition.Legs[i];
                        var thatLeg = od.CustomCompoundDefinition.Legs[i];
                        if (thisLeg.Symbol != thatLeg.Symbol ||
                            thisLeg.Side != thatLeg.Side ||
                            thisLeg.Quantity != thatLeg.Quantity)
                            return false;
                    }
                    return true;
                }
            }
            //Not all the conditions met
            return false;
        }

        /// <summary>
        /// Uses only the symbol, which Equals also requires to match, so equal drafts share a hash.
        /// A null symbol hashes as "".
        /// </summary>
        public override int GetHashCode()
        {
            return (Symbol ?? "").GetHashCode();
        }

        public Option<ResolveContractTask> ResolveContracts(bool orNearest, Action<OrderDraftSerializable> callback)
        {
            return ResolveContracts(orNearest, (orderDraftSerializable, task) => callback(orderDraftSerializable));
        }

        /// <summary>
        /// Returns from inside the loop, so only the first unresolved symbol starts a lookup. When
        /// nothing needs resolving it returns None and never calls back. The base symbol is passed
        /// only when nearest matching is allowed. The callback runs only if every leg resolves and
        /// the main symbol is empty or resolves.
        /// </summary>
        public Option<ResolveContractTask> ResolveContracts(bool orNearest, Action<OrderDraftSerializable, ResolveContractTask> callback)
        {
            foreach (var symbols in SymbolsToResolve)
            {
                var symbol = symbols[0];
                var baseSymbol = orNearest ? symbols[1] : null;
                return Hub.Lookup.ResolveContract(symbol, baseSymbol, (contract, task) =>
                {
                    //If we managed to resolve all custom compound legs as well, complete
                    if (AreCustomCompoundLegsResolved)
                    {
                        if (string.IsNullOrEmpty(Symbol) || ResolvedContract != null)
                            callback(this, task);
                    }
                });
            }
            return None;
        }

        /// <summary>
        /// Only the time of day is used, placed on today's date. Example: RelatedStart 09:30:00
        /// sets Start to today at 09:30.
        /// </summary>
        public void SetRelatedTimeTo(UIOrderDraft draft)
        {
            var today = DateTime.Today;
            if (RelatedStart > DateTimePicker.MinimumDateTime)
                draft.Start = today.AddHours(RelatedStart.Hour).AddMinutes(RelatedStart.Minute).AddSeconds(RelatedStart.Second);
            if (RelatedEnd < DateTimePicker.MaximumDateTime)
                draft.End = today.AddHours(RelatedEnd.Hour).AddMinutes(RelatedEnd.Minute).AddSeconds(RelatedEnd.Second);
        }
    }
}
