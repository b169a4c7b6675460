/*
 * Helpers between the UI and the API client held in Global.Client: listing accounts, formatting
 * order commands and drafts as text, resolving contract symbols, stepping to neighbouring
 * contracts, checking trading sessions and reporting login failures. Contract navigation works in
 * two steps: GetBrotherContracts picks one series from the base contract, and GetNextMonthContract
 * or GetPrevMonthContract walk that series in its given order to find the neighbour by ID. Members
 * that touch the API read Global.Client on each call, so it must be set first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRIRETO.Api.Accounts;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Contracts.Base;
using BRIRETO.Api.Internal;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Orders.Commands;
using BRIRETO.Api.Values.Contracts;
using BRIRETO.Api.Values.Orders;
using BRIRETO.Api.Values.Users;
using BRIRETO.Clients.WinForms.Classes.Drafts;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.WinForms.Classes.Tools
{
    public static class APITools
    {
        /// <summary>
        /// Re-read on every access, so a later assignment to Global.Client is picked up.
        /// </summary>
        static IGFAdminClient Client => global::BRIRETO.Clients.WinForms.Classes.Global.Global.Client;

        /// <summary>
        /// Lazily yields the regular accounts and then the wash accounts; each enumeration queries
        /// the client again.
        /// </summary>
        public static IEnumerable<IAccount> AllAccounts
        {
            get
            {
                foreach (var account in Client.Accounts.Get())
                    yield return account;
                foreach (var account in Client.Accounts.Wash.Get())
                    yield return account;
            }
        }		

        /// <summary>
        /// Returns the command's version text, prefixed with "to " for a Modify command; without a
        /// version it falls back to the command type's name.
        /// </summary>
        public static string OrderCommandShort(IOrder order, ICommand cmd)
        {
            if (cmd.Version != null)
            {
                var d = cmd.Version.ToString();
                if (cmd.Type == CommandType.Modify)
                    d = "to " + d;
                return d;
            }
            return cmd.Type.ToString();
        }

        /// <summary>
        /// Starts from the command's state and appends result comments, result time, exchange order
        /// ID and sending software, each only when present. The time is left out for Create
        /// commands and for an unset MinValue timestamp; it gets a month/day prefix unless its UTC
        /// date is today's UTC date, while the clock shown is local time.
        /// </summary>
        public static string CommandComment(ICommand cmd)
        {
            var st = cmd.State.ToString();
            if (!string.IsNullOrEmpty(cmd.ResultComments))
                st += ": " + cmd.ResultComments;
            if (cmd.Type != CommandType.Create && cmd.ResultTimestamp != DateTime.MinValue)
            {
                st += Resources.Localize(" at ");
                if (cmd.ResultTimestamp.Date == DateTime.UtcNow.Date)
                    st += cmd.ResultTimestamp.ToLocalTime().ToString("HH:mm:ss.fff");
                else
                    st += cmd.ResultTimestamp.ToLocalTime().ToString("MMM/dd HH:mm:ss.fff");
            }

            if (!string.IsNullOrEmpty(cmd.ExchangeOrderID))
                st += Resources.Localize(" exch. ord. id: {0}", cmd.ExchangeOrderID);

            if (!string.IsNullOrEmpty(cmd.AppSoftware))
                st += Resources.Localize(", sent by {0}", cmd.AppSoftware);
            return st;
        }

        public static Option<IContract> GetContractOrNearest(string symbol) => Optional(GetContractOrNearest_(symbol));

        /// <summary>
        /// When the exact symbol is not found and the symbol has more than two characters, the last
        /// two are read as a month code and a year digit, and the rest as the base symbol whose
        /// nearest contract is taken instead.
        /// </summary>
        private static IContract GetContractOrNearest_(string symbol)
        {

            //Пришёл запрос прямой (Стабильность не гарантируется)
            IContract contract = Client.Contracts.Get(symbol);
            if (contract == null && symbol.Length > 2)
            {
                string baseSymbol = symbol.Substring(0, symbol.Length - 2);
                IBaseContract bc = Client.Contracts.Base.Get(baseSymbol);
                if (bc != null)
                {
                    contract = bc.GetNearestContract();
                }

                //Запрошен уже просроченный контракт на будущий год (NZM14? => NZM15/X/NZM15)
                string monthSymbol = symbol.Substring(symbol.Length - 2, 2);
                // Encodes the requested expiry as year digit times 100 plus month number: for a
                // symbol ending "M5", if 'M' maps to 6, monthNum is 506. A nearest contract whose
                // ExpirationMonth is below that is dropped, so the result is null rather than an
                // earlier expiry.
                int monthNum = Client.Strings.GetContractMonthNumber(monthSymbol[0]) + (monthSymbol[1] - '0') * 100;
                if (contract != null && contract.ExpirationMonth < monthNum)
                {
                    contract = null;
                }
            }

            return contract;
        }


        /// <summary>
        /// For a non-option, the series is every non-continuous contract of the same base; for an
        /// option, it is those with the same put/call side and the same strike. The order is that
        /// of BaseContract.Contracts, which the month navigation relies on.
        /// </summary>
        public static IEnumerable<IContract> GetBrotherContracts(IContract contract)
        {
            if (!contract.IsOption)
            {
                return contract.BaseContract.Contracts.Where(x => !x.IsContinuous);
            }
            return contract.BaseContract.Contracts.Where(x =>
                x.IsPut == contract.IsPut && Math.Abs(x.Strike - contract.Strike) < double.Epsilon);
        }

        /// <summary>
        /// Returns the element right after the one with the contract's ID; None when the input is
        /// null, is absent from the series (a continuous non-option contract, for one) or is last.
        /// </summary>
        public static LanguageExt.Option<IContract> GetNextMonthContract(IContract contract)
        {
            if (contract == null)
                return None;

            using (var it = GetBrotherContracts(contract).GetEnumerator())
            {
                while (it.MoveNext())
                {
                    if (contract.ID == it.Current?.ID)
                    {
                        if (it.MoveNext())
                            return Some(it.Current);
                        break;
                    }
                }
            }

            return None;
        }

        /// <summary>
        /// Keeps the previous element and returns it when the next one has the contract's ID. The
        /// first element has no predecessor, so a match there, an absent contract or a null input
        /// all give None.
        /// </summary>
        public static LanguageExt.Option<IContract> GetPrevMonthContract(IContract contract)
        {
            if (contract == null)
                return None;

            using (var it = GetBrotherContracts(contract).GetEnumerator())
            {
                if (it.MoveNext())
                {
                    var prev = it.Current;
                    while (it.MoveNext())
                    {
                        if (it.Current?.ID == contract.ID)
                            return Some(prev);

                        prev = it.Current;
                    }
                }
            }

            return None;
        }

        public static bool InsideSession(IContract contract, DateTime dtCheck)
        {
            return InsideSession(contract.StartTime, contract.StopTime, dtCheck);
        }

        /// <summary>
        /// Only the time of day of dtCheck counts. Equal start and stop mean all day, and a zero
        /// stop means end-of-day midnight. With 08:30–15:15 the window is inclusive; with
        /// 17:00–16:00 it wraps, so 18:00 and 09:00 are inside and 16:30 is not.
        /// </summary>
        public static bool InsideSession(TimeSpan startTime, TimeSpan stopTime, DateTime dtCheck)
        {
            if (startTime == stopTime)
                return true;

            var totalMinutes = dtCheck.TimeOfDay;

            if (Math.Abs(stopTime.TotalMinutes) < double.Epsilon)
                stopTime = TimeSpan.FromHours(24);

            if (startTime < stopTime)
                return (startTime <= totalMinutes) && (totalMinutes <= stopTime);
            return (startTime <= totalMinutes) || (totalMinutes <= stopTime);
        }

        /// <summary>
        /// Known reasons get a fixed message; any other reason shows a support message with the
        /// reason inserted and returns early, so only one alert appears.
        /// </summary>
        public static void DisplayLoginFailed(FailReason reason)
        {
            string str;
            switch (reason)
            {
                case FailReason.BadUserEnteredData:
                    str = "Login failed. User name or password is wrong.";
                    break;
                case FailReason.AlreadyLoggedIn:
                    str = "Login failed. User is connected from another location.";
                    break;
                case FailReason.WrongClientVersion:
                    str = "Login failed. Invalid client version.";
                    break;
                case FailReason.AccountExpired:
                    str = "Login failed. Account expired.";
                    break;
                case FailReason.AccountDisabled:
                    str = "Login failed. Account disabled.";
                    break;
                case FailReason.TooManyUnsuccessfulLoginAttempts:
                    str = "Login failed. Too many login attempts.";
                    break;
                case FailReason.SoftwareDisabled:
                    str = "Login failed. Software disabled.";
                    break;
                case FailReason.CannotConnect:
                    str = "Unable to establish connection to Veltrix servers.";
                    break;
                default:
                    MessageDialog.AlertLocalized(OwnerStyle.LastFocused, "Login failed. Please call support. [{0}]", reason);
                    return;
            }

            MessageDialog.AlertLocalized(OwnerStyle.LastFocused, str);
        }

        /// <summary>
        /// Extension returning the description, followed by the month name and two-digit year in
        /// invariant culture when the contract has an expiration; null gives an empty string.
        /// </summary>
        public static string GetContractTicketHeader(this IContract value)
        {
            if (value == null)
                return string.Empty;

            if (value.HasExpiration)
                return value.Description + " " + GetDateStr(value);
            return value.Description;
        }

        /// <summary>
        /// Gives an empty string when ExpirationMonth is 0, or when Year and Month make the
        /// DateTime constructor throw.
        /// </summary>
        static string GetDateStr(IContract value)
        {
            try
            {
                return value.ExpirationMonth == 0 ? String.Empty : new DateTime(value.Year, value.Month, 1).ToString("MMMM yy", CultureInfo.InvariantCulture);
            }
            catch
            {
                return String.Empty;
            }
        }

        
        /// <summary>
        /// Opening and closing map alike: true gives Buy, false gives Sell.
        /// </summary>
        public static OrderSide GetCloseSide(bool isBuy) { return GetSide(isBuy); }
        public static OrderSide GetOpenSide(bool isBuy) { return GetSide(isBuy); }
        public static OrderSide GetSide(bool isBuy) { return isBuy ? OrderSide.Buy : OrderSide.Sell; }



        /// <summary>
        /// A modify draft with a ContractID or no custom compound, whose original order already has
        /// fills, is shown with its total quantity; every other draft is rendered by the API
        /// client's Strings. Either way, the time suffix is appended.
        /// </summary>
        public static string DraftToString(UIOrderDraft draft)        
        {            
                      
            if (draft is UIModifyOrderDraft)
            {
                UIModifyOrderDraft modifyDraft = (UIModifyOrderDraft)draft;
                if (modifyDraft.ContractID != null || modifyDraft.CustomCompound.IsNone)
                {
                    IOrder originalOrder = global::BRIRETO.Clients.WinForms.Classes.Global.Global.Client.Orders.Get(modifyDraft.OriginalOrderID);
                    if (originalOrder.Fills.TotalQuantity > 0)
                        return string.Format(Resources.Localize("{0:ST} {0:L} (total qty {0:Q}) {0:EU}"), modifyDraft) + DraftToString(modifyDraft.Start, modifyDraft.End);
                }
            }

            return Client.Strings.DraftToString(draft.ToApiUnsafe()) + DraftToString(draft.Start, draft.End);
        }

        /// <summary>
        /// Start takes precedence: only one suffix, " at " plus start or " until " plus end, and
        /// none when both are unset.
        /// </summary>
        static string DraftToString(DateTime? start, DateTime? end)
        {
            if (!start.IsNull())
                return Resources.Localize(" at ") + DraftToString(start.Value);
            if (!end.IsNull())
                return Resources.Localize(" until ") + DraftToString(end.Value);
            return "";
        }

        /// <summary>
        /// Shows the local time alone on today's local date; otherwise it prefixes the culture's
        /// short date.
        /// </summary>
        static string DraftToString(DateTime time)
        {
            string s = "";
            if (time.ToLocalTime().Date != DateTime.Today)
                s += time.ToLocalTime().ToShortDateString() + " ";
            s += time.ToLocalTime().ToLongTimeString();
            return s;
        }

        /// <summary>
        /// Пустая позиция
        /// </summary>
        public static bool IsFlat(Classes.PositionWrappers.IPositionWrapper value)
        {
            // Flat means a net volume of exactly zero.
            return value.Net.Volume == 0;
        }

        /// <summary>
        /// Eagerly collects, in GFEnum's value order, each contract kind whose asset policy
        /// satisfies the predicate.
        /// </summary>
        public static IEnumerable<ContractKind> GetContractKinds(Predicate<AssetClassConditions.IAssetPolicy> predicate)
        {
            var result = new List<ContractKind>();

            foreach (ContractKind item in GFEnum<ContractKind>.GetValues())
            {
                if (predicate(AssetClassConditions.GetPolicy(item)))
                    result.Add(item);
            }

            return result;
        }

        internal static bool IsTradingDay(DateTime day)
        {
            // Only Saturday is excluded, so Sunday counts as a trading day.
            return day.DayOfWeek != System.DayOfWeek.Saturday;
        }
    }
}
