/*
 * Maps a subscription Key to a per-session data file path, and turns contract symbols into text
 * that can go in a file name. The session folder is created the first time SessionFolder is read,
 * under PriceStorage.StoragePath, and every Adapter then shares it unless the setter replaces it.
 * Filename joins the folder with Key.ToString(), and Exists checks that file. Key pairs a
 * subscription type with a contract ID, and BarComparer orders bars by open time.
 */
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Api.Msgs;
using BRIRETO.Api.Msgs.Price.Received.Subscriptions;
using BRIRETO.Api.Msgs.Subscriptions;
using BRIRETO.Api.Values;
using BRIRETO.Api.Values.Subscriptions;
using BRIRETO.Clients.MarketReplay.Ticks;
using BRIRETO.Filtering;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;
using static LanguageExt.Prelude;

namespace BRIRETO.Clients.MarketReplay
{
    public class Adapter
    {
        protected internal readonly Key Key;

        /// <summary>
        /// Static, so every adapter in the process writes into the same session folder.
        /// </summary>
        static string _sessionFolder;

        internal static string SessionFolder
        {
            get
            {
                if (_sessionFolder == null)
                {
                    // The folder name is the local time as two-digit year, day, month, hour,
                    // minute and second, so one folder is made per process unless the setter
                    // replaces it.
                    _sessionFolder = PriceStorage.StoragePath +
                        "\\" + DateTime.Now.ToString("yyddMMHHmmss") + "\\";
                    if (!Directory.Exists(_sessionFolder)) Directory.CreateDirectory(_sessionFolder);
                }
                return _sessionFolder;
            }
            set
            {
                _sessionFolder = value;
            }
        }

        /// <summary>
        /// Derived adapters can override this to point somewhere other than the current recording
        /// session.
        /// </summary>
        protected virtual string Folder
        {
            get
            {
                return SessionFolder;
            }
        }

        protected string Filename
        {
            get
            {
                // Example: a key with type HLC and symbol "AB.C" gives
                // "<folder>\HLC_ABpointC_ele.data".
                return string.Format("{0}\\{1}.data", Folder, Key);
            }
        }

        public bool Exists
        {
            get
            {
                return File.Exists(Filename);
            }
        }

        protected Adapter(Key key)
        {
            Key = key;
        }

        public static string ObfuscateSymbol(string s)
        {
            // Replaces each punctuation character that may be unsafe in a file name with a word,
            // so "AB:C-1" becomes "ABcolonCminus1".
            return s.Replace(":", "colon")
                    .Replace(",", "comma")
                    .Replace(".", "point")
                    .Replace("/", "slash")
                    .Replace("\\", "bslash")
                    .Replace("+", "plus")
                    .Replace("-", "minus");
        }

        public static string DefuscateSymbol(string s)
        {
            return s.Replace("colon", ":")
                    .Replace("comma", ",")
                    .Replace("point", ".")
                    .Replace("slash", "/")
                    .Replace("bslash", "\\")
                    .Replace("plus", "+")
                    .Replace("minus", "-");
        }
    }

    internal class BarComparer : IComparer<BarMsg>
    {
        public int Compare(BarMsg x, BarMsg y)
        {
            return x.OpenTimestamp.CompareTo(y.OpenTimestamp);
        }
    }

    public class Key
    {
        public readonly SubscriptionType Type;
        public readonly int ContractID;

        public Key(SubscriptionType type, int contractID)
        {
            Type = type;
            ContractID = contractID;
        }

        public IContract Contract
        {
            get
            {
                return Global.Client.Contracts.Get(new ContractID(ContractID));
            }
        }

        public override bool Equals(object obj)
        {
            // Equality compares hash codes only, so two keys are equal whenever the combined value
            // below matches.
            return obj is Key && GetHashCode() == obj.GetHashCode();
        }
        public override int GetHashCode()
        {
            // Shifts the contract ID left 8 bits and XORs in the enum value; ContractID 3 with a
            // type value of 2 gives 770.
            return (ContractID << 8) ^ (int)Type;
        }
        public override string ToString()
        {
            // Uses the numeric ID when the client's contract list has no entry for this key.
            string contract = Contract != null ? Adapter.ObfuscateSymbol(Contract.Symbol) : ContractID.ToString();
            return string.Format("{0}_{1}_ele", Type, contract);
        }
    }
}
