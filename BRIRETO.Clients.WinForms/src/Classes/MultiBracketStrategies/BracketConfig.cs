/*
 * Holds one bracket: a contract quantity, a profit-target order, a stop order and an OCO switch.
 * The target and stop each keep a back-reference to this bracket and read their quantity from it,
 * so every path that assigns them re-links the owner. The matching converter orders the bracket's
 * rows in a property grid. It also builds a one-line summary from the limit and stop converters'
 * texts.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;
using BRIRETO.WinForms.Classes;
using static BRIRETO.WinForms.Controls.PropertyGrid;

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
    [XmlSerializable]
    [TypeConverter(typeof(BracketConfigTypeConverter))]
    public class BracketConfig : ICloneable
    {
        private int _quantity;

        /// <summary>
        /// The field initializers have already created _limit and _stop, so this links both
        /// defaults to the new bracket.
        /// </summary>
        public BracketConfig()
        {
            Limit.SetOwner(this);
            Stop.SetOwner(this);
        }

        [XmlAttribute]
        [DisplayName("Quantity")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("Number of contracts.")]
        [OnlyNumericInput]
        public int Quantity
        {
            get => _quantity;
            // Negative input is clamped, so setting -5 stores 0. A zero quantity disables the
            // bracket.
            set => _quantity = Math.Max(0, value);
        }

        /// <summary>
        /// A bracket counts only with a positive quantity. This is not serialized, because it is
        /// derived.
        /// </summary>
        [XmlIgnore]
        internal bool Enabled => Quantity > 0;

        [DisplayName("Target")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public LimitBracketConfig Limit
        {
            get => _limit;
            // Re-linking the owner keeps the assigned order reading this bracket's Quantity, even
            // if it came from another bracket.
            set
            {
                _limit = value;
                _limit.SetOwner(this);
            }
        }
        private LimitBracketConfig _limit = new LimitBracketConfig();

        [DisplayName("Stop")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public StopBracketConfig Stop
        {
            get => _stop;
            set
            {
                _stop = value;
                _stop.SetOwner(this);
            }
        }
        private StopBracketConfig _stop = new StopBracketConfig();

        [XmlAttribute]
        [DisplayName("OCO")]
        [TypeConverter(typeof(BoolOnOffConverter))]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Description("If On then One Cancels Other, if Off then when one order of the bracket is filled the other order will not be cancelled.")]
        public bool OCO
        {
            get => _oco;
            set => _oco = value;
        }
        private bool _oco = true;

        /// <summary>
        /// OCO applies only when both legs are active. With OCO on but a zero target factor, IsOCO
        /// is false.
        /// </summary>
        internal bool IsOCO
        {
            get => OCO && Limit.Enabled && Stop.Enabled;
        }

        /// <summary>
        /// Limit.Clone and Stop.Clone copy the source's owner, but the Limit and Stop setters then
        /// re-link the copies to the new bracket.
        /// </summary>
        public BracketConfig Clone()
        {
            var bracketConfig = new BracketConfig
            {
                Quantity = Quantity,
                OCO = OCO,
                Limit = Limit.Clone(),
                Stop = Stop.Clone()
            };
            return bracketConfig;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    public class BracketConfigTypeConverter : BRIRETO.WinForms.Classes.LocalizedExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Rows are listed in the order given here, not alphabetically.
            return base.GetProperties(context, value, attributes).Sort(new[] { nameof(BracketConfig.Enabled), nameof(BracketConfig.Quantity), nameof(BracketConfig.Limit), nameof(BracketConfig.OCO), nameof(BracketConfig.Stop) });
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                BracketConfig config = value as BracketConfig;
                // A zero-quantity bracket is summarized as the localized "Disabled" without
                // looking at its legs.
                if (!config.Enabled)
                    return Resources.Localize("Disabled");
                // The limit converter returns an empty string when the target is not enabled.
                string str = (string)new LimitBracketConfigConverter().ConvertTo(config.Limit, typeof(string));
                // The separator is added only when both sides have text. For example, Quantity 2
                // with both legs enabled and OCO on gives "<target> OCO <stop>". With OCO off it
                // gives "<target>, <stop>".
                if (str.Length > 0 && config.Stop.Enabled)
                {
                    if (config.IsOCO)
                        str += " OCO ";
                    else if (config.Stop.Qty > 0)
                        str += ", ";
                }
                str += (string)new StopBracketConfigConverter().ConvertTo(config.Stop, typeof(string));
                // Both legs produced no text, so the localized "Empty" is shown instead.
                if (str == string.Empty)
                    str = Resources.Localize("Empty");
                return str;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
