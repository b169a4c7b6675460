/*
 * Sets or reads a double, using NaN as the Auto marker: NaN selects Auto, and any other number
 * selects the value option and fills the box.
 */
namespace BRIRETO.Clients.Charts.Utils
{
    public class AutoDoubleEditor : AutoNumericEditor<System.Double>
    {
        public override System.Double Value
        {
            // In Auto mode the box content is ignored and NaN is returned.
            get { return IsAutoChecked ? System.Double.NaN : (System.Double)NudValue; }
            set
            {
                if (System.Double.IsNaN(value))
                    IsAutoChecked = true;
                else
                {
                    IsValueChecked = true;
                    NudValue = (System.Decimal)value;
                }
            }
        }
    }
}
