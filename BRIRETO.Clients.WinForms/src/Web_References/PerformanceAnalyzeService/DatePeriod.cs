namespace BRIRETO.Clients.WinForms.Web_References.PerformanceAnalyzeService {
  using System.Xml.Serialization;

  /// <remarks/>
  [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.7.2612.0")]
  [System.SerializableAttribute()]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://schemas.datacontract.org/2004/07/PerformanceAnalyzeService.Data")]
  public enum DatePeriod {
    
    /// <remarks/>
    TodayFIFO,
    
    /// <remarks/>
    Today,
    
    /// <remarks/>
    Yesterday,
    
    /// <remarks/>
    ThisWeek,
    
    /// <remarks/>
    LastWeek,
    
    /// <remarks/>
    ThisMonth,
    
    /// <remarks/>
    LastMonth,
    
    /// <remarks/>
    Last3Month,
    
    /// <remarks/>
    Last6Month,
    
    /// <remarks/>
    Last12Month,
    
    /// <remarks/>
    ThisYear,
    
    /// <remarks/>
    LastYear,
  }
}
