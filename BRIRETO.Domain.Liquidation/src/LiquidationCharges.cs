/*
 * Holds a list of liquidation charges, each with an XML-attribute category, reason and amount, and
 * selects the ones that apply to a user category.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BRIRETO.Domain.Liquidation.Values;

namespace BRIRETO.Domain.Liquidation
{
    public class LiquidationCharge
    {
        [XmlAttribute]
        public string Category;
        [XmlAttribute]
        public CashChangeReason Reason;
        [XmlAttribute]
        public double Charge;
    }

    public class LiquidationCharges
    {
        public List<LiquidationCharge> Charges;
        public IEnumerable<LiquidationCharge> GetValidChargesFor(string usercategory)
        {
            // A null or empty category applies to every user; otherwise the match ignores case
            // using the invariant culture.
            return Charges.Where(c => string.IsNullOrEmpty(c.Category) || c.Category.Equals(usercategory, System.StringComparison.InvariantCultureIgnoreCase));
        }
    }
}
