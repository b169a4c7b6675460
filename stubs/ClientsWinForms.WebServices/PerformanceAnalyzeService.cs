/*
 * Stand-in for the performance analysis service's SOAP proxy (web reference
 * PerformanceAnalyzeService): with no analysis server every request is answered Done with no
 * statistics, which the panel shows as an empty report. ReportRequest and InitialLiq are the
 * request and data types the panel and its models use.
 */
using System;
using System.ComponentModel;

namespace BRIRETO.Clients.WinForms.Web_References.PerformanceAnalyzeService
{
    public class ReportRequest
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public DatePeriod Period { get; set; }
        public int AccountID { get; set; }
        public int ContractID { get; set; }
        public bool ContractIDSpecified { get; set; }
    }

    public class InitialLiq
    {
        public int CurrencyID { get; set; }
        public string Currency { get; set; }
        public double Value { get; set; }
        public DateTime Date { get; set; }
    }

    public class PerformanceAnalyzeService : Component
    {
        public string Url { get; set; }

        public event GetAnalyzeReportCompletedEventHandler GetAnalyzeReportCompleted;

        public void GetAnalyzeReportAsync(ReportRequest request) =>
            StandInCall.Complete(() => GetAnalyzeReportCompleted?.Invoke(this, new GetAnalyzeReportCompletedEventArgs(
                new object[] { new ReportResponse { RequestStatus = RequestStatus.Done, RequestStatusSpecified = true, Statistics = new PrecalculatedStatistics[0] } },
                null, false, null)));
    }
}
