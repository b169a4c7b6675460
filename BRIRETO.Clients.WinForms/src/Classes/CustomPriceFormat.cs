/*
 * The trader's own price display per symbol (PriceFormatSelector): a format code (a decimal count,
 * or -2^n for x/2^n fractions) and a power-of-ten multiplier; -100 in either keeps the contract's
 * own. Kept in GlobalConfig for quotes and for average prices.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using BRIRETO.Api.Contracts;

namespace BRIRETO.Clients.WinForms.Classes
{
    [XmlSerializable]
    public class ContractPriceFormat
    {
        public const int DefaultCode = -100;

        [XmlAttribute] public string Symbol;
        [XmlAttribute] public int CustomFormat = DefaultCode;
        [XmlAttribute] public int CustomMultiplier = DefaultCode;

        public ContractPriceFormat()
        {
        }

        public ContractPriceFormat(string symbol)
        {
            Symbol = symbol;
        }

        [XmlIgnore]
        public IContract Contract => Global.Global.Client?.Contracts.Get(Symbol);

        [XmlIgnore]
        public bool Default => CustomFormat == DefaultCode && CustomMultiplier == DefaultCode;

        [XmlIgnore]
        public int Format => CustomFormat != DefaultCode ? CustomFormat : Contract?.PriceFormat ?? 0;

        [XmlIgnore]
        public int Multiplier => CustomMultiplier != DefaultCode ? CustomMultiplier : Contract?.PriceMultiplier ?? 0;

        public string PriceToString(IContract contract, double price) => ToString(contract, price, false);

        internal string ToString(IContract contract, double price, bool inverse)
        {
            var format = CustomFormat != DefaultCode ? CustomFormat : contract.PriceFormat;
            var multiplier = CustomMultiplier != DefaultCode ? CustomMultiplier : contract.PriceMultiplier;
            return Global.Global.Client.Strings.PriceToString(format, inverse ? -multiplier : multiplier, contract.TickSize, price);
        }
    }

    public class CustomPriceFormatEventArgs : EventArgs
    {
        public CustomPriceFormatEventArgs(ContractPriceFormat contractPriceFormat)
        {
            ContractPriceFormat = contractPriceFormat;
        }

        /// <summary>The changed entry; null when the whole set changed.</summary>
        public ContractPriceFormat ContractPriceFormat { get; }
    }

    [XmlSerializable]
    public class CustomPriceFormat
    {
        [XmlSerializable]
        public List<ContractPriceFormat> Items = new List<ContractPriceFormat>();

        public event EventHandler<CustomPriceFormatEventArgs> Changed;

        public ContractPriceFormat this[string symbol] => Items.Find(item => item.Symbol == symbol);

        public void Add(ContractPriceFormat format)
        {
            Items.RemoveAll(item => item.Symbol == format.Symbol);
            Items.Add(format);
            OnChanged(format);
        }

        /// <summary>Drops entries back at both defaults and tells the listeners.</summary>
        public void OnChanged(ContractPriceFormat format)
        {
            if (format.Default) Items.Remove(format);
            Changed?.Invoke(this, new CustomPriceFormatEventArgs(format));
        }

        public string PriceToString(IContract contract, double price) =>
            this[contract.Symbol]?.PriceToString(contract, price) ?? contract.PriceToString(price);

        /// <summary>A price shown through the inverse multiplier (columns that divide by the multiplier).</summary>
        public string InvPriceToString(IContract contract, double price) =>
            this[contract.Symbol]?.ToString(contract, price, true) ?? contract.PriceToString(price);
    }
}
