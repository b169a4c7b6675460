/*
 * Groups exactly three brackets for one strategy, together with a disconnect flag. It exposes the
 * brackets as Bracket1 to Bracket3, as an indexer, and as read-only totals. The totals add up the
 * target and stop quantities of the enabled brackets, and the strategy quantity is the larger of
 * the two sums. The display price type is not stored in the instance: it reads and writes the
 * static FactorConverter.Type, so every instance and every converter summary share it. Clone
 * deep-copies the three brackets through BracketConfig.Clone.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
    [XmlSerializable]
    [TypeConverter(typeof(MultiBracketConfigConverter))]
    public class MultiBracketConfig : ICloneable
    {
        #region Types, Constants, Delegates

        /// <summary>
        /// The array size and both loops depend on this. The Bracket1 to Bracket3 properties cover
        /// indexes 0 to 2.
        /// </summary>
        internal const int Count = 3;
        private delegate int Prop(BracketConfig item);

        #endregion

        #region Fields

        /// <summary>
        /// Every slot is filled in the constructor. A slot is replaced only through the Bracket
        /// properties or Clone.
        /// </summary>
        private readonly BracketConfig[] _configs = new BracketConfig[Count];

        #endregion

        #region Constructors, Destructors

        public MultiBracketConfig()
        {
            for (int i = 0; i < Count; i++)
                _configs[i] = new BracketConfig();
        }

        #endregion

        #region Properties

        [XmlAttribute]
        [DisplayName("Stop on disconnect")]
        [Description("Should server-side strategy stop on client disconnect")]
        public bool StopOnClientDisconnection { get; set; }

        [Category("Brackets")]
        [DisplayName("Display price as")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public PriceType PriceType
        {
            // This is a pass-through to static state, so changing it on one instance changes the
            // display for all, and Clone does not copy it.
            get => FactorConverter.Type;
            set => FactorConverter.Type = value;
        }

        [Category("Brackets")]
        public BracketConfig Bracket1
        {
            get => _configs[0];
            set => _configs[0] = value;
        }

        [Category("Brackets")]
        public BracketConfig Bracket2
        {
            get => _configs[1];
            set => _configs[1] = value;
        }

        [Category("Brackets")]
        public BracketConfig Bracket3
        {
            get => _configs[2];
            set => _configs[2] = value;
        }

        /// <summary>
        /// The index is not checked here, so values outside 0 to 2 throw IndexOutOfRangeException
        /// from the array.
        /// </summary>
        public BracketConfig this[int index] => _configs[index];

        /// <summary>
        /// The limit quantity is the owner's Quantity. If Bracket1 has Quantity 2, Bracket2 has 3
        /// and Bracket3 has 0, the total is 5, even for a target with Factor 0.
        /// </summary>
        [Category(" Total")]
        [DisplayName("Limits Qty")]
        public int TotalLimits => Sum(c => c.Limit.Qty);

        [Category(" Total")]
        [DisplayName("Stops Qty")]
        public int TotalStops => Sum(c => c.Stop.Qty);

        /// <summary>
        /// With 5 limit contracts and 3 stop contracts, the strategy quantity is 5.
        /// </summary>
        [Category(" Total")]
        [DisplayName("Strategy Qty")]
        public int TotalBase => Math.Max(TotalLimits, TotalStops);

        #endregion

        #region Public, Private, Internal methods

        /// <summary>
        /// Brackets whose Quantity is 0 are skipped, so they add nothing to any total.
        /// </summary>
        private int Sum(Prop p)
        {
            int result = 0;
            foreach (var cfg in _configs)
                if (cfg.Enabled)
                    result += p(cfg);
            return result;
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Each bracket is copied through BracketConfig.Clone, so editing the clone leaves the
        /// source untouched.
        /// </summary>
        public MultiBracketConfig Clone()
        {
            var clone = new MultiBracketConfig { StopOnClientDisconnection = StopOnClientDisconnection };

            for (int i = 0; i < Count; i++)
                clone._configs[i] = _configs[i].Clone();

            return clone;
        }

        #endregion
    }

    public class MultiBracketConfigConverter : BRIRETO.WinForms.Classes.LocalizedExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Orders the price type and the three brackets. The total and disconnect rows are not
            // named here.
            return base.GetProperties(context, value, attributes).Sort(
                new[] {
                    nameof(MultiBracketConfig.PriceType),
                    nameof(MultiBracketConfig.Bracket1),
                    nameof(MultiBracketConfig.Bracket2),
                    nameof(MultiBracketConfig.Bracket3) });
        }
    }
}
