/*
 * Holds a currency's code, display name and symbol as a serializable value object, with each field
 * defaulting to an empty string.
 */
using System;

namespace BRIRETO.Common.Objects
{
    [Serializable()]
    public class Currency
    {
        private String _currencyCode = String.Empty;
        private String _symbol = String.Empty;
        private String _name = String.Empty;

        public String CurrencyCode
        {
            get { return this._currencyCode; }
            set { this._currencyCode = value; }
        }

        public String Symbol
        {
            get { return this._symbol; }
            set { this._symbol = value; }
        }

        public String Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public override String ToString()
        {
            // Example: code "EUR", name "Euro" and symbol "€" give "EUR (Euro) '€'"; when no field
            // is set, the result is " () ''".
            return String.Format("{0} ({1}) '{2}'", this._currencyCode, this._name, this._symbol);
        }
    }
}
