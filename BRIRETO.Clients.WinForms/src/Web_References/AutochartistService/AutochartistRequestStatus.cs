namespace BRIRETO.Clients.WinForms.Web_References.AutochartistService {
  using System.Xml.Serialization;

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/AutochartistService")]
  public enum AutochartistRequestStatus {
    
    /// <remarks/>
    UnknownError,
    
    /// <remarks/>
    Done,
    
    /// <remarks/>
    IncorrectRequest,
    
    /// <remarks/>
    NotAuthorized,
  }
}
