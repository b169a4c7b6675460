/*
 * The shared base for the two orders of a bracket, the target and the stop. It holds a distance
 * factor and takes its quantity from the owning BracketConfig, which is linked through SetOwner.
 */
using System.Xml.Serialization;
using BRIRETO.Api.Values;
using BRIRETO.Clients.WinForms.Controls;

namespace BRIRETO.Clients.WinForms.Classes.MultiBracketStrategies
{
    public abstract class BracketOrderConfig
    {
        public const int FactorDefault = 4;

        protected BracketConfig Owner;

        /// <summary>
        /// An unlinked order reports 0, which also makes it disabled.
        /// </summary>
        [XmlIgnore]
        internal virtual int Qty => Owner == null ? 0 : Owner.Quantity;

        [XmlIgnore]
        public virtual int Factor
        {
            get => _Factor;
            set => _Factor = value;
        }
        protected int _Factor = FactorDefault;

        /// <summary>
        /// Both conditions must hold. For example, Factor 4 with an owner Quantity of 0 is
        /// disabled.
        /// </summary>
        [XmlIgnore]
        internal virtual bool Enabled => Factor != 0 && Qty > 0;

        public void SetOwner(BracketConfig owner)
        {
            Owner = owner;
        }
    }
}
