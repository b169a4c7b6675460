/*
 * Holds one price, clamped to [MinValue, MaxValue] and snapped to the tick grid whenever Value is
 * set, and converts it to and from text. A non-negative priceFormat counts decimals; a negative
 * one names a fractional denominator such as -32, written as whole part and ticks ("99 16"). Text
 * is scaled by 10 to the power priceMultiplier, so the stored value is the displayed number
 * divided by that.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace BRIRETO.Domain.Common
{
    public class PriceIntern
    {
        enum Mode
        {
            DECIMAL = 0,
            COMMON
        }

        const double MinMinValue = -999999999999999;
        const double MaxMaxValue = 999999999999999;
        readonly int _priceMultiplier;
        private readonly Mode _mode;
        readonly int _priceFormat;
        readonly double _tickSize;
        readonly Lazy<Regex> _valuePattern;
        double? _value;
        double _minValue;
        double _maxValue = 1000000000;

        /// <summary>
        /// The default minimum is 0, unless the starting value is negative, in which case that
        /// value becomes the minimum.
        /// </summary>
        public PriceIntern(int priceFormat, int priceMultiplier, double tickSize, double? value)
            : this(priceFormat, priceMultiplier, tickSize, value, Math.Min(0, value ?? 0), 1000000000)
        {
        }

        public PriceIntern(int priceFormat, int priceMultiplier, double tickSize, double? value, double minvalue, double maxvalue)
        {
            _priceFormat = priceFormat;
            _mode = GetMode(priceFormat);
            _priceMultiplier = priceMultiplier;
            _tickSize = tickSize;

            // The bounds are assigned before Value so that the first AdjustValue clamps against
            // them; these direct writes bypass the clamping done by the MinValue and MaxValue
            // setters.
            _minValue = minvalue;
            _maxValue = maxvalue;
            Value = value;
            _valuePattern = new Lazy<Regex>(() => GetValuePattern(_mode, _priceFormat, _tickSize));
        }

        private static bool HasFractionalCents(int priceFormat, double tickSize)
        {
            // e.g. 32nds
            var ticksPerPoint = -priceFormat * tickSize + GFTools.Eps;
            // True when the tick is a whole number of 1/denominator steps and the denominator is a
            // multiple of 100: for -3200 with tickSize 0.0025, 3200 × 0.0025 = 8.
            return (priceFormat % 100 == 0) && GFTools.EqualDouble(Math.Truncate(ticksPerPoint) - ticksPerPoint, 0);
        }

        private static Regex GetValuePattern(Mode mode, int priceFormat, double tickSize)
        {
            if (Mode.COMMON == mode)
            {
                // With fractional cents the first group may carry up to two decimals ("99.01 18");
                // otherwise it is a bare integer ("99 16"). Dot and comma are both accepted as the
                // decimal point.
                return HasFractionalCents(priceFormat, tickSize)
                    ? new Regex(@"^(-?\d{1,15}(?:(?:\.|,)\d{1,2})?) (\d{1,15}(?:(?:\.|,)\d{1,15})?)$")
                    : new Regex(@"^(-?\d{1,15}) (\d{1,15}(?:(?:\.|,)\d{1,15})?)$");
            }

            return new Regex(@"^-?\d{1,15}((\.|,)\d{0," + priceFormat + "})?$");
        }

        private Mode GetMode(int priceFormat)
        {
            if (priceFormat < 0)
            {
                var i = -priceFormat;
                // -32 is a power of two and -3200 is 100 times one, so both are COMMON; -10, -1
                // and -100 throw, because IsPow2 starts at 2.
                if (IsPow2(i) || (i % 100 == 0 && IsPow2(i / 100)))
                    return Mode.COMMON;
                throw new Exception("PriceFormat is wrong. Negative values can be only -2,-4 etc");
            }

            return Mode.DECIMAL;
        }

        private double MultiplierPower
        {
            get
            {
                return Math.Pow(10, _priceMultiplier);
            }
        }

        public double? Value
        {
            get { return _value; }
            set { _value = value == null ? (double?)null : AdjustValue(value.Value); }
        }

        private double AdjustValue(double value)
        {
            // Max value should be capped first,
            // or else we get huge numbers after rounding up when MaxValue is too close to the upper bound
            var toRound = value > MaxValue ? MaxValue : (value < MinValue ? MinValue : value);

            // For ticks that divide 1 evenly, only the part after the whole number is rounded.
            // With tick 0.25 and 100.3, fractPart is 100 and ticks is 1.2, which rounds to 1,
            // giving 100.25.
            if (_tickSize < 1 && IsPartOf1(_tickSize))
            {
                var fractPart = Math.Floor(toRound + GFTools.Eps);
                var ticks = (toRound - fractPart) / _tickSize;
                // Math.Round uses banker's rounding, so 100.125 with tick 0.25 is half a tick off,
                // goes to the even count 0 and yields 100.0.
                var ticksRounded = Math.Round(ticks);
                if (Math.Abs(ticks - ticksRounded) < GFTools.Eps)
                    return toRound;

                var digits = 15; // double can contain about 15 meanful digits
                // In decimal mode the result is rounded to priceFormat + 3 digits, for example 5
                // for two decimals, to drop binary error from the tick multiplication.
                if (_mode != Mode.COMMON)
                    digits = Math.Min(digits, _priceFormat + 3); // allow 3 extra digits for proper rounding
                return fractPart + Math.Round(_tickSize * ticksRounded, digits);
            }

            // Other ticks snap the whole value: tick 5 and value 103 give Math.Round(20.6) = 21,
            // so the result is 105.
            return Math.Round(toRound / _tickSize) * _tickSize;
        }

        public bool FromString(string value, CultureInfo culture)
        {
            if (culture == null)
                culture = System.Globalization.CultureInfo.CurrentCulture;
            // A null value becomes "0.0", which matches only decimal patterns with at least one
            // decimal place; in COMMON mode it returns false.
            if (value == null)
                value = "0.0";

            var match = _valuePattern.Value.Match(value);
            if (match.Success == false)
                return false;

            if (Mode.COMMON == _mode)
            {
                var fractPart = Math.Abs(Double.Parse(match.Groups[1].Value.Replace(',', '.').Replace(".", culture.NumberFormat.NumberDecimalSeparator), NumberStyles.Float, culture));
                var ticks = Double.Parse(match.Groups[2].Value.Replace(',', '.').Replace(".", culture.NumberFormat.NumberDecimalSeparator), NumberStyles.Float, culture);
                // Ticks at or above the denominator are replaced by one tick below it: with -32
                // and tickSize 1/32 that is 32 − 1 = 31, so "99 40" reads as 99 31/32.
                if (ticks >= -_priceFormat)//not nice but can happen while editing
                {
                    ticks = (-_priceFormat) + (_tickSize * _priceFormat); //get avoid of this tick
                }

                // "99 16" with -32 gives 99 + 16/32 = 99.5, and "99.01 18" with -3200 gives
                // 99.015625; the result is negated if the text began with a minus, then divided by
                // MultiplierPower.
                var intPart = ticks / (-_priceFormat);
                var val = fractPart + intPart;
                if (match.Groups[1].Value.StartsWith("-"))
                    val = -val;
                Value = val / MultiplierPower;
                return true;
            }

            Value = Double.Parse(value.Replace(',', '.').Replace(".", culture.NumberFormat.NumberDecimalSeparator), NumberStyles.Float, culture) / MultiplierPower;
            return true;
        }

        /// <summary>
        /// Retries once with InvariantCulture when Double.Parse under the current culture throws
        /// FormatException; a second failure propagates.
        /// </summary>
        public bool FromString(string value)
        {
            try
            {
                return FromString(value, null);
            }
            catch (FormatException)
            {
                // There are/were exisitng cases when UI (IBClient) is used with windows that have non-English
                // locale, e.g.: Russian and entering prices in 9.32 format does not work.
                // To solve this - invariant culture is used in case of failure.
                return FromString(value, CultureInfo.InvariantCulture);
            }
        }

        public string ToString(CultureInfo culture)
        {
            if (culture == null)
                culture = System.Globalization.CultureInfo.CurrentCulture;

            if (Value == null)
                return string.Empty;

            if (_mode == Mode.COMMON)
            {
                double val = Value.Value * MultiplierPower;

                if (HasFractionalCents(_priceFormat, _tickSize))
                {
                    // For -3200 the minimum step is 1/3200 = 0.0003125, nine characters long, so
                    // the value is rounded to 8 digits before it is split.
                    var minTick = -1d / _priceFormat;
                    var zeroes = minTick.ToString(culture).Length - 1;
                    var roundedVal = Math.Round(val, zeroes);
                    // Truncating through decimal keeps two decimals without rounding up: 99.015625
                    // gives 99.01, and the remainder 0.005625 × 3200 = 18 is shown as "99.01 18".
                    var flooredVal = (double)Math.Truncate((decimal)roundedVal * 100) / 100; // avoid rounding to the upper bound
                    var main = new PriceIntern(2, 0, 0.01, flooredVal);
                    // A small negative such as -0.005 truncates to 0, whose text has no minus, so
                    // the sign is added here.
                    var sign = (val < 0 && main.Value >= 0) ? "-" : "";
                    var ticks = Math.Abs(roundedVal - flooredVal);
                    return sign + main.ToString(culture) + " " + ((int)Math.Round(-ticks * _priceFormat)).ToString();
                }
                
                // 99.5 with -32 gives whole part 99 and 0.5 × 32 = 16 ticks, which
                // GetPriceFormatString turns into "99 16".
                double fractPart = Math.Floor(Math.Abs(val) + GFTools.Eps);
                double ticks2 = (Math.Abs(val) - fractPart) * (-_priceFormat);

                return string.Format((val < 0 ? "-" : "") + GetPriceFormatString(), fractPart, ticks2, -_priceFormat);
            }

            var text = Value.Value * MultiplierPower;
            return text.ToString("f" + _priceFormat, culture);
        }

        public override string ToString()
        {
            return ToString(null);
        }

        public void Inc()
        {
            // A null Value stays null; otherwise the step passes through the setter, so the result
            // is clamped and re-rounded.
            Value = Value + _tickSize;
        }

        public void Dec()
        {
            Value = Value - _tickSize;
        }

        public double MinValue
        {
            get { return _minValue; }
            set
            {
                // Kept between MinMinValue and the current MaxValue; a Value below the new minimum
                // is pulled up, while a null Value is left alone because the lifted comparison is
                // false.
                if (value < MinMinValue)
                    _minValue = MinMinValue;
                else if (value > MaxValue)
                    _minValue = MaxValue;
                else
                    _minValue = value;
                if (Value < _minValue)
                    Value = _minValue;
            }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                if (value > MaxMaxValue)
                    _maxValue = MaxMaxValue;
                else if (value < MinValue)
                    _maxValue = MinValue;
                else
                    _maxValue = value;
                if (Value > _maxValue)
                    Value = _maxValue;
            }
        }

        public string GetPriceMask()
        {
            return GetPriceMask(_priceFormat, _mode, _tickSize, MultiplierPower);
        }

        private static string GetPriceMask(int priceFormat, Mode mode, double tickSize, double multiplierPower)
        {
            if (priceFormat == 0)
                return "*#";
            return "*#" + GetFractPartMask(priceFormat, mode, tickSize, multiplierPower);
        }

        private static string GetFractPartMask(int priceFormat, Mode mode, double tickSize, double multiplierPower)
        {
            if (Mode.COMMON == mode)
            {
                // Adds one '#' per digit of the denominator after a space, so -32 gives " ##". If
                // a tick is smaller than one step, as tickSize 1/64 with -32 gives 0.5, ".#" is
                // appended.
                var intPart = " " + "".PadRight(("" + -priceFormat).Length, '#');
                var fractPart = "";
                var tickVal = tickSize * -priceFormat * multiplierPower;
                if (tickVal < 1)
                {
                    var t = ("" + tickVal).Substring(1); //".3" or ".01"
                    fractPart = t.Substring(0, 1).PadRight(t.Length, '#');
                }
                return intPart + fractPart;
            }
            return ".".PadRight(priceFormat + 1, '#');
        }

        public string GetPriceFormatString()
        {
            if (_priceFormat == 0)
                return "{0:0}";
            string mask;
            if (_mode == Mode.COMMON)
            {
                var intPart = "".PadRight(("" + -_priceFormat).Length, '0');
                var fractPart = "";
                var tickVal = _tickSize * -_priceFormat * MultiplierPower;
                if (tickVal < 1 && tickVal != 0)
                {
                    var t = ("" + tickVal).Substring(1); //".3" or ".01"
                    // The tick text follows the current culture, so a comma is turned into '.',
                    // the decimal point of custom numeric formats; -32 with tickSize 1/64 yields "
                    // {1:00.0}".
                    fractPart = t.Substring(0, 1).PadRight(t.Length, '0').Replace(',', '.');
                }
                mask = " {1:" + intPart + fractPart + "}";
            }
            else
            {
                mask = "{1:#" + ".".PadRight(_priceFormat + 1, '0') + "}";
            }
            return "{0:0}" + mask;
        }

        private static bool IsPow2(int i)
        {
            for (int p = 2; p <= i; p *= 2)
                if (p == i)
                    return true;
            return false;
        }

        private static bool IsPartOf1(double d)
        {
            var reciprocal = 1 / d;
            // True when 1/d is within 0.001 of a whole number: 0.25 gives 4 and passes, while 0.3
            // gives 3.33 and fails.
            return Math.Abs(Math.Round(reciprocal) - reciprocal) < 0.001;
        }
    }
}
