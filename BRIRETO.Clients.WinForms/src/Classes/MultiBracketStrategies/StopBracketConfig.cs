/*
 * Holds the settings of a stop bracket order, either a plain stop or a trailing stop, as they are
 * edited in a property grid and stored as XML attributes. The setters clamp their input: Factor to
 * at least 0, and TrailingTrigger and TrailingStop to at least 1. For a trailing stop with a
 * positive Factor, the code keeps the rule TrailingStop < Factor + TrailingTrigger in two ways.
 * The nested validators throw when a grid entry would break it, and the Type and Factor setters
 * reset the three values to a fixed valid set when it is already broken.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Clients.WinForms.Controls;
using BRIRETO.WinForms.Classes;
using static BRIRETO.WinForms.Controls.PropertyGrid;

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies {
    [XmlSerializable, TypeConverter(typeof(StopBracketConfigConverter))]
    public class StopBracketConfig : BracketOrderConfig{
        public const int TrailingStopDefault = 1;
        public const int TrailingTriggerDefault = 1;
        public const string FactorDisplayName = "Factor";
        public const string TrailingTriggerDisplayName = "Trailing Trigger Factor";
        public const string TrailingStopDisplayName = "Trailing Stop Factor";
        
        [DisplayName("Type"), RefreshProperties(RefreshProperties.All), XmlAttribute, Description("Order type for Stop: Stop or Trailing Stop.")]
        public StopType Type{
            get { return _stopType; }
            set{
                _stopType = value;
                // Switching to TRSTP can reset Factor and both trailing values if they break the
                // invariant.
                EnsureTrailingStopInvariant(); }
        }
        
        [DisplayName(FactorDisplayName), RefreshProperties(RefreshProperties.Repaint), XmlAttribute, TypeConverter(typeof(FactorWithoutPlusConverter<FactorValidator>)), Editor(typeof(FactorEditor), typeof(UITypeEditor)), Description("Initial Stop in ticks, points or currency."), OnlyNumericInput]
        public override int Factor{
            get { return _Factor; }
            set {
                // Negative input becomes 0, and a Factor of 0 turns off every invariant check.
                _Factor = Math.Max(0, value);
                EnsureTrailingStopInvariant();
            }
        }
        
        [DisplayName("Trailing Mode"), RefreshProperties(RefreshProperties.Repaint), XmlAttribute, Description("How often the stop moves after Trigger is hit.")]
        public TrailingStopMode TrailingMode { get; set; }
        
        [DisplayName(TrailingTriggerDisplayName), RefreshProperties(RefreshProperties.Repaint), XmlAttribute, Editor(typeof(FactorEditor), typeof(UITypeEditor)), TypeConverter(typeof(FactorWithoutPlusConverter<TrailingFactorValidator>)), Description("Amount the trade needs to move in your favor before the stop moves (trails)."), OnlyNumericInput]
        public int TrailingTrigger {
            get { return _trailingTrigger;}
            // Clamped to at least 1. This setter does not check the invariant; only the grid
            // validator does that for this property.
            set { _trailingTrigger = Math.Max(TrailingTriggerDefault, value); }
        }
        [DisplayName(TrailingStopDisplayName), RefreshProperties(RefreshProperties.Repaint), XmlAttribute, Editor(typeof(FactorEditor), typeof(UITypeEditor)), TypeConverter(typeof(FactorWithoutPlusConverter<TrailingFactorValidator>)), Description("Amount the stop moves after the Trigger is hit."), OnlyNumericInput]
        public int TrailingStop{
            get { return _trailingStop; }
            // Clamped to at least 1. As with TrailingTrigger, only the grid validator checks the
            // invariant here.
            set { _trailingStop = Math.Max(TrailingStopDefault, value); }
        }
        
        private int _trailingStop = TrailingStopDefault;
        private int _trailingTrigger = TrailingTriggerDefault;
        private StopType _stopType = StopType.STP;
        
        public class FactorValidator : BRIRETO.Clients.WinForms.Controls.FactorValidator{
            public override int MinValue{
                get { return 0; }
            }
            public override int MaxValue{
                get { return 1000; }
            }
            /// <summary>
            /// Puts the candidate value in place of the property being edited, found by its display
            /// name, and checks the invariant against the config's other current values. An
            /// instance that is not a StopBracketConfig gets the value back untouched.
            /// </summary>
            public override int Validate(ITypeDescriptorContext context, CultureInfo culture, int value){
                var config = context.Instance as StopBracketConfig;
                
                if (config != null) {
                    value = TruncateValue(context, culture, value);
                    ValidateTrailingStop(config, context.PropertyDescriptor, value);
                }

                return value;
            }
        }
        /// <summary>
        /// Raises the minimum to 1, matching the setter clamps, and keeps the maximum of 1000 from
        /// the base validator.
        /// </summary>
        public class TrailingFactorValidator : FactorValidator{
            public override int MinValue{ get { return TrailingTriggerDefault; } }
        }

        public StopBracketConfig Clone() {
            // The initializer sets Factor before Type, so the invariant runs only once Type is
            // set. At that point the clone still has trailing values of 1 and 1, which pass for
            // any Factor of 1 or more.
            var clone = new StopBracketConfig {Factor = Factor, Type = Type, TrailingStop = TrailingStop, TrailingTrigger = TrailingTrigger, TrailingMode = TrailingMode};
            clone.SetOwner(Owner);
            return clone;
        }

        /// <summary>
        /// Example: TRSTP with Factor 2, Trigger 1 and Stop 5 fails because 5 &lt; 3 is false. The
        /// values are reset to Factor 4, Trigger 1 and Stop 1, which passes because 1 &lt; 5. It
        /// writes _Factor directly so that the Factor setter is not entered again.
        /// </summary>
        private void EnsureTrailingStopInvariant(){
            if(!(Type == StopType.TRSTP && Factor > 0))
                return;

            if (TrailingStopInvariant(TrailingStop, Factor, TrailingTrigger))
                return;

            // ensure invariant after value of Factor, _trailingStop or _trailingTrigger is changed
            const int factor = 4, trailingTrigger = 1, trailingStop = 1;
            _trailingStop = TrailingStopDefault;
            _Factor = factor;
            _trailingTrigger = trailingTrigger;
        }
        /// <summary>
        /// Example: Factor 3 and Trigger 2. Entering a TrailingStop of 5 throws, because 5 &lt; 5
        /// is false, while 4 is accepted. Plain stops and a Factor of 0 or less are never checked.
        /// </summary>
        private static void ValidateTrailingStop(StopBracketConfig config, PropertyDescriptor prop, int value){
            if (config.Type != StopType.TRSTP) 
                return;
            
            var trailingStop = config.TrailingStop;
            if (prop.DisplayName == TrailingStopDisplayName){
                trailingStop = value;
            }
            
            var factor = config.Factor;
            if (prop.DisplayName == FactorDisplayName)
                factor = value;
            
            if (factor <= 0)
                return;
            
            var trailingTrigger = config.TrailingTrigger;
            if (prop.DisplayName == TrailingTriggerDisplayName){
                trailingTrigger = value;
            }
            
            if (TrailingStopInvariant(trailingStop, factor, trailingTrigger))
                return;
            
            // The message names the rejected value, the edited property, and the three properties
            // in the rule Stop < Factor + Trigger.
            throw new ArgumentOutOfRangeException(Resources.Localize("Value {0} tick(s) of {1} violates invariant of TrailingStop: " + Environment.NewLine + "{2} < {3} + {4}" + Environment.NewLine, value, prop.DisplayName, TrailingStopDisplayName, FactorDisplayName, TrailingTriggerDisplayName), (Exception)null);
        }
        /// <summary>
        /// The comparison is strict, so equality breaks the rule.
        /// </summary>
        private static bool TrailingStopInvariant(int trailingStop, int factor, int trailingTrigger){
            return trailingStop < factor + trailingTrigger;
        }
    }
}
