/*
 * Turns an option contract's expiration into a value that can be sorted, compared and shown in an
 * options chain. The constructor copies the date, kind and base symbol from the contract. ToString
 * builds the label from those fields, and CompareTo supplies the ordering that both Equals
 * overloads rely on.
 */
using System;
using BRIRETO.Api.Contracts;
using BRIRETO.Domain.Common.HashTools;

namespace BRIRETO.Clients.WinForms.Controls.OptionsChain
{
    public struct ExpDateTime : IComparable<ExpDateTime>, IEquatable<ExpDateTime>
    {
        /// <summary>
        /// Set once in the constructor; it decides whether ToString puts the base symbol in front
        /// of the label.
        /// </summary>
        private readonly bool _useBase;
        
        public ExpDateTime(IContract optionContract, bool useBase)
        {
            _useBase = useBase;
            Time = optionContract.ExpirationDate;
            ExpirationType = optionContract.ExpirationType;
            BaseSymbol = optionContract.BaseSymbol;
        }

        public string BaseSymbol { get; }

        public DateTime Time { get; }
        
        public BRIRETO.Api.Values.Contracts.ExpirationType ExpirationType { get; }

        public override string ToString()
        {
            var timeString = Time.ToString("MMM dd, yyyy");
            if (ExpirationType == Api.Values.Contracts.ExpirationType.Regular)
            {
                if (!_useBase) return timeString;
                return $"{BaseSymbol} {timeString}";
            }

            // Any kind other than Standard gets its short tag before the date, and the base symbol
            // goes ahead of the tag when enabled.
            if (!_useBase) return $"{ShortFor(ExpirationType)} {timeString}";
            return $"{BaseSymbol} {ShortFor(ExpirationType)} {timeString}";
        }

        private string ShortFor(BRIRETO.Api.Values.Contracts.ExpirationType type)
        {
            switch (type)
            {
                case BRIRETO.Api.Values.Contracts.ExpirationType.Quarterly:
                    // Integer division groups months into quarters, so months 1–3 give Q1 and
                    // August gives (7/3)+1 = 3, which is Q3.
                    var quarter = ((Time.Month - 1)/3) + 1;
                    return $"Q{quarter}";
                case BRIRETO.Api.Values.Contracts.ExpirationType.Weekly1:
                    return "WK1";
                case BRIRETO.Api.Values.Contracts.ExpirationType.Weekly2:
                    return "WK2";
                case BRIRETO.Api.Values.Contracts.ExpirationType.Weekly3:
                    return "WK3";
                case BRIRETO.Api.Values.Contracts.ExpirationType.Weekly4:
                    return "WK4";
                case BRIRETO.Api.Values.Contracts.ExpirationType.Weekly5:
                    return "WK5";
                default:
                    // Kinds without a listed tag show the enum member's own name.
                    return type.ToString();
            }
        }
        
        public int CompareTo(ExpDateTime other)
        {
            var result = Time.CompareTo(other.Time);
            // Ordinal comparison makes the symbol order case-sensitive and independent of culture.
            if (result == 0) result = String.Compare(this.BaseSymbol, other.BaseSymbol, StringComparison.Ordinal);
            // Enum values compare by their underlying numbers.
            if (result == 0) result = this.ExpirationType.CompareTo(other.ExpirationType);

            return result;
        }

        public bool Equals(ExpDateTime other)
        {
            // Two values are equal only when the date, symbol and kind all compare equal.
            return CompareTo(other) == 0;
        }
        
        public override bool Equals(object obj)
        {
            // A null or a different type gives false.
            return obj is ExpDateTime && Equals((ExpDateTime) obj);
        }
        
        public override int GetHashCode()
        {
            return HashCode.Generate(true, BaseSymbol, Time, ExpirationType);
        }
    }
}
