/*
 * Shared types for filtered list panels: an alert callback, a generic interface with a settable
 * FilterDescription, and an ExternalFilterMode enum.
 */
using BRIRETO.Filtering.FilterDescriptions;
using System.Windows.Forms;
using BRIRETO.Common;
using BRIRETO.Clients.WinForms.Classes;
using BRIRETO.Clients.WinForms.Classes.Alerts;
using BRIRETO.Clients.WinForms.Properties;
using BRIRETO.Collections;
using BRIRETO.Filtering;
using LanguageExt;
using BRIRETO.Api.Internal;
using BRIRETO.Utils;
using BRIRETO.WinForms;
using BRIRETO.WinForms.Filtering;

namespace BRIRETO.Clients.WinForms.Panels {
  public delegate void AlertProvider(string message, EventType eventType);

  /// <summary>
  /// Lets callers read or replace the filter applied to items of type T.
  /// </summary>
  public interface IFilteredListPanel<T> {
    FilterDescription<T> FilterDescription { get; set; }
  }

  public enum ExternalFilterMode { All, Selected, Filtered, FilteredOrSelected }
}
