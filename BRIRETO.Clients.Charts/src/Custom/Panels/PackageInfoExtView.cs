/*
 * Nested column classes turn PackageInfo records into sort values and display text: ID ordering, a
 * public flag, trial length and a subscription fee. Term is stored as an int and matched against
 * SubscriptionTerm values cast to int.
 */
using System;
using System.Windows.Forms;

using BRIRETO.Clients.Charts.Custom.CIPackages;
using BRIRETO.Clients.Charts.Custom.CustomIndicatorsWebService;
using BRIRETO.Clients.Charts.Custom.Utils;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;

using static BRIRETO.Clients.Charts.Custom.Utils.LicenseManager;

namespace BRIRETO.Clients.Charts.Custom.Panels
{
    public class PackageInfoExtView : ExtView<PackageInfo>
    {
        /// <summary>
        /// Orders whole items by ID alone, using the ID's own CompareTo.
        /// </summary>
        class PackageThisColumn : ThisColumn<PackageInfo>
        {
            public override int Compare(PackageInfo x, PackageInfo y)
            {
                return x.ID.CompareTo(y.ID);
            }
        }

        /// <summary>
        /// Sorts on the raw bool but displays the localized word Public or Private.
        /// </summary>
        class PublicColumn : Column<bool>
        {
            public PublicColumn()
                : base("Public", pi => pi.Public)
            {
            }

            public override string GetString(PackageInfo item)
            {
                return Resources.Localize(item.Public ? "Public" : "Private");
            }
        }

        class TrialColumn : Column<int>
        {
            public TrialColumn()
                : base("Trial Period", pi => pi.TrialPeriod)
            {
            }

            /// <summary>
            /// Values below 1, such as 0 or -3, show localized No; otherwise the base text is
            /// followed by localized " days".
            /// </summary>
            public override string GetString(PackageInfo item)
            {
                int trialDays = Get(item);
                if (trialDays < 1)
                    return Resources.Localize("No");

                return base.GetString(item) + Resources.Localize(" days");
            }
        }

        class SubscriptionFeeColumn : Column<double>
        {
            public SubscriptionFeeColumn()
                : base("Subscription Fee", Column<PackageInfo, double>.NoField)
            {
            }

            /// <summary>
            /// The base is given NoField, so this override supplies the value: Price times a
            /// per-term factor, e.g. Price 120 with Term Month gives 120 × 1/12 = 10; an unmatched
            /// Term leaves factor 0 and the result 0.
            /// </summary>
            public override double Get(PackageInfo item)
            {
                double factor = 0.0;
                switch (item.Term)
                {
                    case (int)SubscriptionTerm.Day:
                        factor = 1.0 / 365.0;
                        break;
                    case (int)SubscriptionTerm.Week:
                        factor = 1.0 / 52.0;
                        break;
                    case (int)SubscriptionTerm.Month:
                        factor = 1.0 / 12.0;
                        break;
                }
                return item.Price * factor;
            }

            public override string GetString(PackageInfo item)
            {
                // Prices that GFTools.EqualDouble treats as zero, and negative prices, display as
                // Free whatever the Term.
                if (GFTools.EqualDouble(item.Price, 0.0) || item.Price < 0)
                    return Resources.Localize("Free");

                string subsTerm = "";
                switch (item.Term)
                {
                    case (int)SubscriptionTerm.Day:
                        subsTerm = "per day";
                        break;
                    case (int)SubscriptionTerm.Week:
                        subsTerm = "per week";
                        break;
                    case (int)SubscriptionTerm.Month:
                        subsTerm = "per month";
                        break;
                }
                // Shows the stored Price, not the scaled value from Get; e.g. Price 9.5 with Term
                // Week gives $9.50 plus localized "per week". An unmatched Term localizes an empty
                // suffix.
                return "$" + item.Price.ToString("f2") + " " + Resources.Localize(subsTerm);
            }
        }
    }
}
