namespace BRIRETO.Clients.WinForms.Web_References.AutochartistService {
  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
  public delegate void GetAutochartistResponseCompletedEventHandler(object sender, GetAutochartistResponseCompletedEventArgs e);
}
