/*
 * Defines the JSON shapes exchanged with the vendor's logon, contract, price and backfill
 * services, plus packet classes used by the feed. Most types are plain bags of string properties.
 * Newtonsoft.Json serializes their lower-case names unchanged as JSON keys, so renaming a property
 * changes the wire format. Numbers and timestamps travel as strings, and the sockets convert them,
 * e.g. by scaling raw prices by the minimum price increment. UpdatePacket holds typed quote data
 * instead and flattens itself into a pipe string or an object array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using System.Security.Cryptography;
using Newtonsoft.Json;
using GarvaNor;

namespace LantaNo.Vendors.TransAct
{
    /// <summary>
    /// Sent by both sockets. HistorySocket serializes whatever the caller filled in, while
    /// RecapSocket sets cmd BACKFILL, a daily period and a six-day window as Unix-second strings.
    /// Unset properties are serialized as null by default.
    /// </summary>
    public class RequestBackfillType
    {
        public String cmd { get; set; }
        public String type { get; set; }
        public String session_key { get; set; }
        public String start_time { get; set; }
        public String end_time { get; set; }
        public String contract_id { get; set; }
        public String is_initial { get; set; }
        public String period { get; set; }
    }

    public class AccountsList
    {
        public List<List<String>> L { get; set; }
        public List<List<String>> T { get; set; }
        public List<List<String>> S { get; set; }
    }

    /// <summary>
    /// accounts_list is filled from the nested object of the same key in the reply.
    /// </summary>
    public class UserLogonResponse
    {
        public String cmd { get; set; }
        public String status { get; set; }
        public String username { get; set; }
        public String mode { get; set; }
        public AccountsList accounts_list { get; set; }
    }

    /// <summary>
    /// Has the same six fields as AccountLogonType, so both serialize to the same JSON shape and
    /// differ only in the values put into them.
    /// </summary>
    public class AuthLogonType
    {
        public String cmd { get; set; }
        public String username { get; set; }
        public String clear_pw { get; set; }
        public String api_key { get; set; }
        public String account_id { get; set; }
        public String mode { get; set; }
    }

    public class AccountLogonType
    {
        public String cmd { get; set; }
        public String username { get; set; }
        public String clear_pw { get; set; }
        public String api_key { get; set; }
        public String account_id { get; set; }
        public String mode { get; set; }
    }
    /// <summary>
    /// Hosts and ports arrive as strings and need parsing before use.
    /// </summary>
    public class AccountLogonResponseType
    {
        public String cmd { get; set; }
        public String status { get; set; }
        public String account_id { get; set; }
        public String session_key { get; set; }
        public String mode { get; set; }
        public String order_host { get; set; }
        public String order_port { get; set; }
        public String price_host { get; set; }
        public String price_port { get; set; }
    }
    public class PriceLogonType
    {
        public String cmd { get; set; }
        public String username { get; set; }
        public String account_id { get; set; }
        public String session_key { get; set; }
    }
    public class PriceLogonResponesType
    {
        public String cmd { get; set; }
        public String status { get; set; }
    }
    public class PriceSubscribeType
    {
        public String cmd { get; set; }
        public String contract_id { get; set; }
        public String session_key { get; set; }
        public String type { get; set; }
    }
    public class ContractsRequestType
    {
        public String cmd { get; set; }
        public String username { get; set; }
        public String account_id { get; set; }
        public String session_key { get; set; }
    }
    /// <summary>
    /// One tradable contract; contract_id is the value RecapSocket puts in its backfill request.
    /// Every value, including the price increments, is a string.
    /// </summary>
    public class ContractType
    {
        public String contract_id { get; set; }
        public String securitydesc { get; set; }
        public String minpriceincrement { get; set; }
        public String minpriceincrementamount { get; set; }
        public String symboldivider { get; set; }
        public String prior_session_close { get; set; }
        public String exchangeid { get; set; }
        public String description { get; set; }
        public String tickvalue { get; set; }
    }
    /// <summary>
    /// The constructor's empty list stays in place when the reply has no contracts_list key; an
    /// explicit JSON null still replaces it with null.
    /// </summary>
    public class ContractsRequestResponseType
    {
        public String cmd { get; set; }
        public String status { get; set; }
        public String account_id { get; set; }
        public List<ContractType> contracts_list { get; set; }

        public ContractsRequestResponseType()
        {
            contracts_list = new List<ContractType>();
        }
    }
    public class Pv
    {
        public String __invalid_name__19884 { get; set; }
    }
    /// <summary>
    /// One bar per line of a backfill reply. Prices are raw counts that the sockets multiply by the
    /// minimum price increment, timestamp is Unix seconds, and vol is read as a whole number.
    /// </summary>
    public class TransActHistoryResponse
    {
        public string contract_id { get; set; }
        public string timestamp { get; set; }
        public string high { get; set; }
        public string low { get; set; }
        public string close { get; set; }
        public string open { get; set; }
        public string vol { get; set; }
        public string num_of_trades { get; set; }
        public Pv pv { get; set; }
    }

    public class TransActPriceType
    {
        public String id { get; set; }
        public String pt { get; set; }
        public String v { get; set; }
        public String h { get; set; }
        public String l { get; set; }

        public List<String> ls { get; set; }
        public List<String> lp { get; set; }
        public List<String> t { get; set; }
        public List<String> bp { get; set; }
        public List<String> bs { get; set; }
        public List<String> ap { get; set; }
        public List<String> @as { get; set; }
    }

    /// <summary>
    /// A volume and price pair held in public fields.
    /// </summary>
    public class ValueType
    {
        public int Volume;
        public double Price;
    }
    /// <summary>
    /// One quote snapshot with ten bid levels and ten ask levels, flattened in a fixed field order
    /// by ToString and ToArray.
    /// </summary>
    public class UpdatePacket
    {
        public string Symbol { get; set; }
        public long Count { get; set; }
        public long LastSize { get; set; }
        public double Low { get; set; }
        public double High { get; set; }
        public double Last { get; set; }
        /// <summary>
        /// Both loops below walk the price arrays, so BidSizes and AskSizes must be at least as
        /// long as their price arrays.
        /// </summary>
        public double[] BidPrices = new double[10];
        public double[] AskPrices = new double[10];
        public int[] BidSizes = new int[10];
        public int[] AskSizes = new int[10];

        /// <summary>
        /// Produces Symbol|Last|LastSize|Low|High|, then ten price|size pairs for bids and ten for
        /// asks, and ends with Count without a trailing pipe. That makes 46 fields with the default
        /// arrays, and numbers use the current culture's formatting.
        /// </summary>
        public override string ToString()
        {
            StringBuilder result = new StringBuilder();
            String separator = "|";
            result.Append(this.Symbol).Append(separator);
            result.Append(this.Last).Append(separator);
            result.Append(this.LastSize).Append(separator);
            result.Append(this.Low).Append(separator);
            result.Append(this.High).Append(separator);
            for (int i = 0; i < this.BidPrices.Length; i++)
            {
                result.Append(this.BidPrices[i]).Append(separator);
                result.Append(this.BidSizes[i]).Append(separator);
            }
            for (int i = 0; i < this.AskPrices.Length; i++)
            {
                result.Append(this.AskPrices[i]).Append(separator);
                result.Append(this.AskSizes[i]).Append(separator);
            }
            result.Append(this.Count);

            return result.ToString();
        }

        /// <summary>
        /// Uses the same order as ToString but leaves out Count: 5 + 2×10 + 2×10 = 45 slots with
        /// the default arrays.
        /// </summary>
        public Object[] ToArray()
        {
            // Starts at 4 because each write pre-increments, so the first bid price lands in slot
            // 5 and the last ask size in slot 44.
            int index = 4;
            Object[] result = new object[5 + 2 * this.BidPrices.Length + 2 * this.AskPrices.Length];
            result[0] = this.Symbol;
            result[1] = this.Last;
            result[2] = this.LastSize;
            result[3] = this.Low;
            result[4] = this.High;
            for (int i = 0; i < this.BidPrices.Length; i++)
            {
                result[++index] = this.BidPrices[i];
                result[++index] = this.BidSizes[i];
            }
            for (int i = 0; i < this.AskPrices.Length; i++)
            {
                result[++index] = this.AskPrices[i];
                result[++index] = this.AskSizes[i];
            }
            return result;
        }

    }

    public class TransActDataPacket
    {
        public String x { get; set; }
    }

    /// <summary>
    /// Uses public fields rather than properties; Newtonsoft also serializes public fields, so
    /// these names are the JSON keys too.
    /// </summary>
    public class AdminUpdateType
    {
        public String cmd;
        public String username;
        public String password;
        public String api_key;
        public String action_username;
        public String mode;
    }
}
