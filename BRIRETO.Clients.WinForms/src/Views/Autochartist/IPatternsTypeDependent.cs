/*
 * Marks a component whose behaviour depends on a settable AutochartistRequestType.
 */
using BRIRETO.Clients.WinForms.Web_References.AutochartistService;

namespace BRIRETO.Clients.WinForms.Views.Autochartist {
  public interface IPatternsTypeDependent {
    AutochartistRequestType PatternsType { get; set; }
  }
}
