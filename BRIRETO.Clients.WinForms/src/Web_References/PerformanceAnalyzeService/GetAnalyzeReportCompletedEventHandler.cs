namespace BRIRETO.Clients.WinForms.Web_References.PerformanceAnalyzeService {
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
  public delegate void GetAnalyzeReportCompletedEventHandler(object sender, GetAnalyzeReportCompletedEventArgs e);
}
