namespace BRIRETO.Clients.WinForms.Web_References.PerformanceAnalyzeService {
  using System.Xml.Serialization;

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
  public enum RequestStatus {
    
    /// <remarks/>
    Done,
    
    /// <remarks/>
    IncorrectRequest,
    
    /// <remarks/>
    NotAuthorized,
    
    /// <remarks/>
    NoInitialLiq,
    
    /// <remarks/>
    DataConsistencyError,
    
    /// <remarks/>
    PositionsConsistencyError,
    
    /// <remarks/>
    UnknownError,
  }
}
