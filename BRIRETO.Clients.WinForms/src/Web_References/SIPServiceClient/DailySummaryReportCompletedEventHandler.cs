namespace BRIRETO.Clients.WinForms.Web_References.SIPServiceClient {
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
  public delegate void DailySummaryReportCompletedEventHandler(object sender, DailySummaryReportCompletedEventArgs e);
}
