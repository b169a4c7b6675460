/*
 * Holds how much chart history to load as a kind (days, weeks or bars), a count and an active
 * flag. An inactive range prints as localized inactive text and an active one as count and kind,
 * while equality compares all three parts.
 */
namespace BRIRETO.Clients.Charts.Custom.Utils
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;

    using BRIRETO.WinForms.Classes;

    public struct DataRange
    {
        [TypeConverter(typeof(LocalizedEnumConverter))]
        public enum RangeType
        {
            Days = 0,
            Weeks,
            Bars
        }

        /// <summary>
        /// Stores the values unchecked, so zero or negative counts are accepted; a default instance
        /// is inactive with 0 Days.
        /// </summary>
        public DataRange(RangeType rangeType, int value, bool is_initialized)
        {
            this.Range = rangeType;
            this.Value = value;
            this.IsInitialized = is_initialized;
        }

        public bool IsInitialized { get; set; }
        
        public RangeType Range { get; set; }
       
        public int Value { get; set; }

        public override string ToString()
        {
            if (!this.IsInitialized)
            {
                return Resources.Localize("Non Active");
            }
            else
            {
                // The kind prints by its enum name, so a count of 5 with Weeks gives "5 Weeks".
                return string.Format("{0} {1}", this.Value, this.Range);
            }
        }

        public override bool Equals(object obj)
        {
            if (!(obj is DataRange))
            {
                return false;
            }

            var r = (DataRange)obj;
            return this.Range == r.Range && this.Value == r.Value && this.IsInitialized == r.IsInitialized;
        }

        public override int GetHashCode()
        {
            // Hashing only the count keeps equal ranges hashing alike, while 5 Days and 5 Bars
            // share a hash.
            return this.Value.GetHashCode();
        }

        public static bool operator ==(DataRange range1, DataRange range2)
        {
            return range1.Equals(range2);
        }

        public static bool operator !=(DataRange range1, DataRange range2)
        {
            return !range1.Equals(range2);
        }
    }
}
