// Part of the plain stand-in for the trading server, which can't be had here (see Program.cs): its contracts file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRIRETO.Api.Msgs.Contracts;
using BRIRETO.Api.Msgs.Contracts.Base;
using BRIRETO.Api.Msgs.Contracts.Criteria;
using BRIRETO.Api.Msgs.Contracts.Load;
using BRIRETO.Api.Msgs.Contracts.Lookup;
using BRIRETO.Api.Msgs.Currencies;
using BRIRETO.Api.Msgs.Exchanges;
using BRIRETO.Api.Msgs.Users;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Contracts.Lookup;
using BRIRETO.Domain.Common.Contracts;

namespace TradingServer
{
    /// <summary>A contract of the file with what the messages don't carry: its symbol, base, parent and the walk's start price.</summary>
    internal sealed class Listed
    {
        public ContractMsg Msg;
        public BaseContractMsg Base;
        public Listed Parent;
        public string Symbol;
        public double StartPrice;
        public double Commission;
        /// <summary>A calendar spread's legs (the leg quantities in Msg.Compound): its fills go to them.</summary>
        public List<Listed> Legs;
    }

    /// <summary>The contracts file: currencies, exchanges, groups, base contracts, contracts (expiration in months from today), user properties.</summary>
    internal sealed class Catalog
    {
        public readonly List<CurrencyMsg> Currencies = new List<CurrencyMsg>();
        public readonly List<ExchangeMsg> Exchanges = new List<ExchangeMsg>();
        public readonly List<ContractGroupMsg> Groups = new List<ContractGroupMsg>();
        public readonly Dictionary<int, BaseContractMsg> Bases = new Dictionary<int, BaseContractMsg>();
        public readonly Dictionary<int, Listed> Contracts = new Dictionary<int, Listed>();
        public readonly List<UserPropertyMsg> Properties = new List<UserPropertyMsg>();
        public readonly List<string[]> Accounts = new List<string[]>();
        public readonly List<BRIRETO.Api.Msgs.Risk.MarginMsg> Margins = new List<BRIRETO.Api.Msgs.Risk.MarginMsg>();
        private readonly Dictionary<int, double> _commissions = new Dictionary<int, double>();

        public static Catalog Load(string path, DateTime today)
        {
            var catalog = new Catalog();
            foreach (var line in File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                catalog.Add(line.Split(';'), today);
            return catalog;
        }

        private static double D(string s) => double.Parse(s, CultureInfo.InvariantCulture);

        private void Add(string[] f, DateTime today)
        {
            switch (f[0])
            {
                case "currency":
                    Currencies.Add(new CurrencyMsg { ID = int.Parse(f[1]), Name = f[2] });
                    break;
                case "exchange":
                    Exchanges.Add(new ExchangeMsg { ID = int.Parse(f[1]), Name = f[2] });
                    break;
                case "group":
                    Groups.Add(new ContractGroupMsg { ID = int.Parse(f[1]), Name = f[2] });
                    break;
                case "property":
                    Properties.Add(new UserPropertyMsg { Name = f[1], Value = f[2] });
                    break;
                case "base":
                    var b = new BaseContractMsg
                    {
                        ID = int.Parse(f[1]), Name = f[2], Symbol = f[2], Description = f[3],
                        ContractKind = (ContractKind)Enum.Parse(typeof(ContractKind), f[4]),
                        ExchangeID = int.Parse(f[5]), GroupID = int.Parse(f[6]), CurrencyID = int.Parse(f[7]),
                        ContractSize = D(f[8]), PriceFormat = int.Parse(f[9]), PriceMultiplier = 0, StrikeDisplayFactor = 1,
                        StopTime = TimeSpan.FromHours(24) - TimeSpan.FromSeconds(1), DayClose = TimeSpan.FromHours(24) - TimeSpan.FromSeconds(1)
                    };
                    Bases.Add(b.ID, b);
                    _commissions.Add(b.ID, D(f[10]));
                    break;
                case "account":
                    Accounts.Add(f);
                    break;
                case "spread":
                    var legs = new[] { Contracts[int.Parse(f[3])], Contracts[int.Parse(f[4])] }.ToList();
                    var spreadBase = Bases[int.Parse(f[2])];
                    var spread = new Listed
                    {
                        Base = spreadBase, StartPrice = D(f[5]), Commission = _commissions[spreadBase.ID], Legs = legs,
                        Symbol = spreadBase.Symbol + ContractMonthYear.ExpirationMonthToStringMYY(legs[0].Msg.ExpirationMonth),
                        Msg = new ContractMsg
                        {
                            ID = int.Parse(f[1]), BaseContractID = spreadBase.ID, TickSize = legs[0].Msg.TickSize, ContractSize = legs[0].Msg.ContractSize,
                            ExpirationDate = legs[0].Msg.ExpirationDate, ExpirationTime = legs[0].Msg.ExpirationTime, ExpirationMonth = legs[0].Msg.ExpirationMonth,
                            ContractKind = spreadBase.ContractKind, IsSubscribable = true,
                            Compound = new CompoundMsg
                            {
                                CompoundType = CompoundType.CommonLegCalendarSpread,
                                Legs = new List<CompoundLegMsg> { new CompoundLegMsg { ContractID = legs[0].Msg.ID, Quantity = 1, Weight = 1 }, new CompoundLegMsg { ContractID = legs[1].Msg.ID, Quantity = -1, Weight = 1 } }
                            }
                        }
                    };
                    Contracts.Add(spread.Msg.ID, spread);
                    break;
                case "margin":
                    Margins.Add(new BRIRETO.Api.Msgs.Risk.MarginMsg { BaseContractID = int.Parse(f[1]), Initial = D(f[2]), Maintenance = D(f[3]) });
                    break;
                case "contract":
                    var bc = Bases[int.Parse(f[2])];
                    var month = today.AddMonths(int.Parse(f[3]));
                    var expiration = ThirdFriday(month.Year, month.Month);
                    var c = new Listed
                    {
                        Base = bc, StartPrice = D(f[5]), Commission = _commissions[bc.ID],
                        Msg = new ContractMsg
                        {
                            ID = int.Parse(f[1]), BaseContractID = bc.ID, TickSize = D(f[4]), ContractSize = bc.ContractSize,
                            ExpirationDate = expiration, ExpirationTime = expiration, ExpirationMonth = month.Year * 100 + month.Month,
                            ContractKind = bc.ContractKind, IsSubscribable = true
                        }
                    };
                    c.Symbol = bc.Symbol + ContractMonthYear.ExpirationMonthToStringMYY(c.Msg.ExpirationMonth);
                    if (f.Length > 6)
                    {
                        c.Parent = Contracts[int.Parse(f[6])];
                        c.Parent.Msg.HasOptions = true;
                        c.Msg.ParentID = c.Parent.Msg.ID;
                        c.Msg.Strike = D(f[7]);
                        c.Msg.IsPut = f[8] == "P";
                        c.Symbol += " " + ComposeContractName.ComposeSuffix(true, c.Msg.IsPut, (float)c.Msg.Strike, bc.StrikeDisplayFactor);
                    }

                    Contracts.Add(c.Msg.ID, c);
                    break;
                default:
                    throw new InvalidDataException("Unknown record " + f[0]);
            }
        }

        private static DateTime ThirdFriday(int year, int month)
        {
            var first = new DateTime(year, month, 1, 0, 0, 0, DateTimeKind.Utc);
            return first.AddDays(((int)DayOfWeek.Friday - (int)first.DayOfWeek + 7) % 7 + 14);
        }

        /// <summary>The contracts with the parents of the options and the legs of the spreads among them, parents and legs first, as the client adds them.</summary>
        public static List<ContractMsg> WithParents(IEnumerable<Listed> contracts) =>
            contracts.SelectMany(c => c.Parent == null ? (c.Legs ?? new List<Listed>()).Concat(new[] { c }) : new[] { c.Parent, c })
                .Distinct().OrderBy(c => c.Parent != null || c.Legs != null).Select(c => c.Msg).ToList();

        // Symbol lookup: a text criterion must match (symbol or description or base symbol), then the expression, as the client evaluates it.
        public IEnumerable<Listed> Lookup(BRIRETO.Api.Msgs.Order.Sent.Contracts.SymbolLookupRequestMsg r) =>
            Ordered(Contracts.Values.Where(c =>
                (Text(r.SymbolText, c.Symbol) || Text(r.DescriptionText, c.Base.Description) || Text(r.BaseSymbolText, c.Base.Symbol)) &&
                (r.Expression == null || Matches(r.Expression, c))));

        public IEnumerable<Listed> Load(IContractLoadExpressionMsg expression) =>
            Ordered(Contracts.Values.Where(c => expression == null || Matches(expression, c)));

        private static IEnumerable<Listed> Ordered(IEnumerable<Listed> contracts) =>
            contracts.OrderBy(c => c.Base.ContractKind).ThenBy(c => c.Msg.ExpirationMonth).ThenBy(c => c.Symbol, StringComparer.Ordinal);

        private static bool Text(TextSearchMsg search, string text)
        {
            if (search?.Text == null) return false;
            var s = search.Text.ToUpperInvariant();
            text = (text ?? "").ToUpperInvariant();
            switch (search.Mode)
            {
                case TextSearchMode.Contains: return text.Contains(s);
                case TextSearchMode.StartsWith: return text.StartsWith(s, StringComparison.Ordinal);
                default: return text == s;
            }
        }

        private static bool Matches(object expression, Listed c)
        {
            switch (expression)
            {
                case SymbolLookupExpressionNodeMsg n:
                    return n.Operator == SymbolLookupExpressionOperator.And
                        ? Matches(n.Left, c) && Matches(n.Right, c)
                        : Matches(n.Left, c) || Matches(n.Right, c);
                case ContractLoadExpressionNodeMsg n:
                    return n.Operator == ContractLoadExpressionOperator.And
                        ? Matches(n.Left, c) && Matches(n.Right, c)
                        : Matches(n.Left, c) || Matches(n.Right, c);
                case SymbolTextCriterionMsg m: return Text(m.SymbolText, c.Symbol);
                case DescriptionTextCriterionMsg m: return Text(m.DescriptionText, c.Base.Description);
                case BaseSymbolTextCriterionMsg m: return Text(m.BaseSymbolText, c.Base.Symbol);
                case BaseContractIDCriterionMsg m: return c.Base.ID == m.BaseContractID;
                case ParentContractIDCriterionMsg m: return c.Parent?.Msg.ID == m.ParentContractID;
                case ContractKindsCriterionMsg m: return m.ContractKinds == null || m.ContractKinds.Count == 0 || m.ContractKinds.Contains(c.Base.ContractKind);
                case HasOptionsCriterionMsg m: return !m.WithOptions || c.Msg.HasOptions;
                case OptionTypeCriterionMsg m:
                    return m.OptionType == SymbolLookupCriteriaOptionType.Both || m.OptionType == SymbolLookupCriteriaOptionType.Put && c.Msg.IsPut ||
                           m.OptionType == SymbolLookupCriteriaOptionType.Call && !c.Msg.IsPut;
                case StrikeRangeCriterionMsg m:
                    return (m.MinStrikePrice == null || c.Msg.Strike >= m.MinStrikePrice - 1e-9) && (m.MaxStrikePrice == null || c.Msg.Strike <= m.MaxStrikePrice + 1e-9);
                case ExchangeIDCriterionMsg m: return c.Base.ExchangeID == m.ExchangeID;
                case ContractGroupIDCriterionMsg m: return c.Base.GroupID == m.ContractGroupID;
                case CompoundTypeCriterionMsg m: return m.CompoundType == (c.Msg.Compound?.CompoundType ?? CompoundType.Unknown);
                case LegIDCriterionMsg m: return c.Legs?.Any(l => l.Msg.ID == m.LegID) == true;
                case LockingTypeCriterionMsg m: return m.LockingType != SymbolLookupCriteriaLockingType.Locked; // nothing is locked here
                default: return true; // ContractTypeCriterionMsg: every contract is a normal one
            }
        }
    }
}
