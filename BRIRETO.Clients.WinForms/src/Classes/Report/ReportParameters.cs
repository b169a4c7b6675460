/*
 * Carries the settings for one report: the account, name and title, and which selectors and date
 * or time fields to show. It also holds an order or ticket identifier, the period type and which
 * export buttons to show. It has no logic; each value is read as set.
 */
using BRIRETO.Api.Accounts;
using BRIRETO.Clients.WinForms.Classes.Report.Periods;

namespace BRIRETO.Clients.WinForms.Classes.Report
{
    public class ReportParameters
    {
        public IAccount SelectedAccount { get; set; }

        public string ReportName { get; set; }

        public string Title { get; set; }

        public bool SelectAccount { get; set; }

        public bool SelectBaseSymbol { get; set; }

        public bool ShowDate { get; set; }

        public bool ShowTime { get; set; }

        public int OrderID_TicketID { get; set; }

        /// <summary>
        /// This is the same enumeration that PeriodItemCollection switches on to build its period
        /// list and pick its default.
        /// </summary>
        public PeriodType PeriodType { get; set; }

        public bool ShowExportToTXTButton { get; set; }

        public bool ShowExportToZipButton { get; set; }

        public bool ShowExportToCsvButton { get; set; }

        public bool ShowExportToPdfButton { get; set; }

        public bool ShowExportToExcelButton { get; set; }
    }
}
