namespace BRIRETO.Clients.WinForms.Web_References.UpdateManager {
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
  public delegate void CheckUpdateBranchedCompletedEventHandler(object sender, CheckUpdateBranchedCompletedEventArgs e);
}
