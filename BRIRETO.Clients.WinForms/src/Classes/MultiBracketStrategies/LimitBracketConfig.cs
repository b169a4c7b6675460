/*
 * Holds the target leg of a bracket: a non-negative distance factor and an order type. The nested
 * validator limits the factor in the editor to 0 through 1000. The converter summarizes an enabled
 * target as quantity, contract symbol, type and formatted factor, and lists Factor before Type in
 * the grid.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.Api.Values;
using BRIRETO.Clients.WinForms.Controls;
using static BRIRETO.WinForms.Controls.PropertyGrid;

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
    /// <summary>
    /// Inherits its quantity and enabled rule from BracketOrderConfig. This class only adds the
    /// clamp on the factor and the order type.
    /// </summary>
    [XmlSerializable]
    [TypeConverter(typeof(LimitBracketConfigConverter))]
    public class LimitBracketConfig : BracketOrderConfig
    {
        [DisplayName("Factor")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        [TypeConverter(typeof(FactorWithoutPlusConverter<LimitBracketConfig.FactorValidator>))]
        [Editor(typeof(FactorEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [Description("Profit target in ticks, points or currency.")]
        [OnlyNumericInput]
        public override int Factor
        {
            get => _Factor;
            // Negative factors become 0. Since Enabled needs a non-zero factor, entering 0 turns
            // the target off.
            set => _Factor = Math.Max(0, value);
        }

        [DisplayName("Type")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        [Description("Order type for Target: Limit or Market if Touched.")]
        public LimitType Type
        {
            get => _limitType;
            set => _limitType = value;
        }
        private LimitType _limitType = LimitType.LMT;

        /// <summary>
        /// The copy keeps the same owner. When it is assigned through BracketConfig.Limit, the
        /// setter moves it to the new bracket.
        /// </summary>
        public LimitBracketConfig Clone()
        {
            var lbc = new LimitBracketConfig { Type = Type, Factor = Factor };
            lbc.SetOwner(Owner);
            return lbc;
        }
        
        /// <summary>
        /// Sets the bounds the factor editor checks against. The clamp in the setter only enforces
        /// the lower bound.
        /// </summary>
        public class FactorValidator : Controls.FactorValidator
        {
            public override int MinValue => 0;
            public override int MaxValue => 1000;
        }
    }

    public class LimitBracketConfigConverter : BRIRETO.WinForms.Classes.LocalizedExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                LimitBracketConfig config = value as LimitBracketConfig;
                string text = string.Empty;
                // For example, an owner Quantity of 2, Type LMT and Factor 8 gives "2 <symbol> LMT
                // <factor text>". The symbol and the factor text come from the shared
                // FactorConverter state.
                if (config.Enabled)
                    text = string.Format("{0} {1} {2} {3}", config.Qty, FactorConverter.Contract.Symbol, config.Type, FactorConverter.Convert(config.Factor, true));
                return text;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Lists Factor above Type in the property grid.
            return base.GetProperties(context, value, attributes).Sort(new[] { nameof(LimitBracketConfig.Factor), nameof(LimitBracketConfig.Type) });
        }
    }
}
