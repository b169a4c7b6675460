/*
 * Lists browsable contracts with their initial and maintenance margins. Each margin has its own
 * nested column class, which reads a string property from the contract and returns it unchanged as
 * display text.
 */
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Clients.WinForms.Dialogs.SymbolLookup;
using BRIRETO.Filtering.Fields;

namespace BRIRETO.Clients.WinForms.Views.Views
{
    public class BaseBrowsableContractView : ExtView<BrowsableContract>
    {
        public BaseBrowsableContractView()
            : base(ThisColumn,
                    new InitialMarginColumn(),
                    new MaintenanceMarginColumn())
        { }

        public class InitialMarginColumn : ExtView<BrowsableContract>.Column<string>
        {
            public InitialMarginColumn()
                : base("Initial Margin",
                        (BrowsableContract bc) => bc.InitialMargin)
            { }

            /// <summary>
            /// Returns the stored text directly, so the grid shows the margin exactly as the
            /// contract supplies it, with no number formatting.
            /// </summary>
            public override string GetString(BrowsableContract item)
            {
                return item.InitialMargin;
            }
        }

        public class MaintenanceMarginColumn : ExtView<BrowsableContract>.Column<string>
        {
            public MaintenanceMarginColumn()
                : base("Maintenance Margin",
                        (BrowsableContract bc) => bc.MaintenanceMargin, false)
            { }

            /// <summary>
            /// Like the initial margin column, passes the string through unchanged.
            /// </summary>
            public override string GetString(BrowsableContract item)
            {
                return item.MaintenanceMargin;
            }
        }
    }
}
