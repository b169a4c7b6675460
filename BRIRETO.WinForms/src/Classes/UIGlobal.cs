/*
 * Holds process-wide UI settings as statics: trading environment, event mode, service URLs,
 * startup workspace, labeling configuration, the main form, and a single XmlStorage created on
 * first use.
 */
using System.Windows.Forms;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.WinForms.Classes
{
  public class UIGlobal
  {
    public static string TradingEnvironment { get; set; } = "devel";

    public static bool OptimizedEvents { get; set; } = true;

    public static string SIPUrl { get; set; }
    public static string PerformanceAnalyzeServiceUrl { get; set; }
    public static string PcSpanUrl { get; set; }
    public static string AutochartistServiceUrl { get; set; }
    public static string StartupWorkspace { get; set; }
    public static string DataFeedEntitlementsUrl { get; set; }
    private static Form _mainForm;
    public static Form MainForm
    {
      get { return _mainForm; }
      set
      {
        _mainForm = value;
        // Each assignment adds a handler that records this form as the last active dialog owner
        // whenever it activates. A null value throws here.
        _mainForm.Activated += (_, __) => DialogBase.LastActiveForm = value;
      }
    }

    private static XmlStorage _storage;
    /// <summary>
    /// The storage is created on first read and the same instance is returned afterwards.
    /// </summary>
    public static XmlStorage Storage =>
      _storage ?? (_storage = new XmlStorage());

    public static LabelingConfig Labeling { get; set; }
  }
}
