/*
 * Turns a raw price into display text using a decimal format and a power-of-ten multiplier. A
 * format of zero or more prints value × 10^multiplier with that many decimals in the invariant
 * culture. A negative format switches to a whole-plus-fraction mode, whose pattern comes from an
 * IPriceIntern built by the client's string services.
 */
using BRIRETO.Clients.WinForms.Classes.Global;
using System;
using System.Globalization;
using BRIRETO.Api.Utils;

namespace BRIRETO.Clients.Charts.Utils
{
    public class PriceInternPrecise
    {
        private readonly IPriceIntern _priceIntern;
        private readonly double _value;
        private readonly bool _commonMode;
        private readonly int _priceMultiplier;
        private readonly int _priceFormat;


        public PriceInternPrecise(int priceFormat, int priceMultiplier, double tickSize, double value)
        {
            _priceIntern = Global.Client.Strings.CreatePriceIntern(priceFormat, priceMultiplier, tickSize, value);
            _value = value;
            _commonMode = priceFormat < 0;
            _priceMultiplier = priceMultiplier;
            _priceFormat = priceFormat;
        }

        /// <summary>
        /// For example, a multiplier of 2 gives 100, so a value of 1.2345 with format 2 prints
        /// "123.45".
        /// </summary>
        double MultiplierPower => Math.Pow(10, _priceMultiplier);

        public override string ToString()
        {
            if (!_commonMode)
                return (_value*MultiplierPower).ToString("f" + _priceFormat,
                    CultureInfo.InvariantCulture.NumberFormat as IFormatProvider);
            // Whole part of the scaled magnitude, with GFTools.Eps added before flooring.
            var i = Math.Floor(Math.Abs(_value*MultiplierPower) + GFTools.Eps);
            // The leftover fraction is expressed in units of -priceFormat; for example, format -32
            // and a scaled value of 101.5 give i = 101 and fract = 0.5 × 32 = 16.
            var fract = ((Math.Abs(_value*MultiplierPower) - i)*(-_priceFormat));
            // The sign is prepended separately because i and fract come from the absolute value;
            // the pattern receives i, fract and the unit count as arguments 0, 1 and 2.
            return string.Format((_value < 0 ? "-" : "") + _priceIntern.GetPriceFormatString(), i, fract, -_priceFormat);
        }
    }
}
