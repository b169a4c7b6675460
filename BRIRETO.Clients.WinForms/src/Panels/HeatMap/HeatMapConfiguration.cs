/*
 * Holds the heat map panel settings as an XML-serializable class. The constructor assigns each
 * property the same value named in its DefaultValue attribute, and gives both contract lists empty
 * instances so they start non-null.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Panels.HeatMap.State.Behaviors;

namespace BRIRETO.Clients.WinForms.Panels.HeatMap
{
    [XmlSerializable]
    public class HeatMapConfiguration
    {
        [DefaultValue(false)]
        public bool IsViewMirrored
        {
            get;
            set;
        }

        [DefaultValue(Orientation.Horizontal)]
        public Orientation Orientation
        {
            get;
            set;
        }

        [DefaultValue(500)]
        public int VolatileBlinkInterval
        {
            get;
            set;
        }

        [DefaultValue(AlertStateBehaviorType.State)]
        public AlertStateBehaviorType AlertStateBehaviorType
        {
            get;
            set;
        }

        /// <summary>
        /// Unlike the other properties, the two contract lists carry no DefaultValue attribute;
        /// their starting value comes only from the constructor.
        /// </summary>
        public List<string> CustomContracts
        {
            get;
            set;
        }

        public List<string> ExcludedContracts
        {
            get;
            set;
        }

        /// <summary>
        /// These assignments mirror the DefaultValue attributes above, so change both together when
        /// altering a default.
        /// </summary>
        public HeatMapConfiguration()
        {
            IsViewMirrored = false;
            Orientation = Orientation.Horizontal;
            VolatileBlinkInterval = 500;
            CustomContracts = new List<string>();
            ExcludedContracts = new List<string>();
            AlertStateBehaviorType = AlertStateBehaviorType.State;
        }
    }
}
