/*
 * Opens a URL with the shell's default handler, then with IExplore.exe. Only if both launches
 * throw does it show the page in a non-modal in-app VideoTutorialDialog.
 */
#region

using System.Diagnostics;
using BRIRETO.Clients.Trader.Dialogs;
using BRIRETO.WinForms.Classes;

#endregion

namespace BRIRETO.Clients.Trader.Dialogs
{
  internal static class ShowWebPage
  {
    public static void Show(string url, string caption)
    {
      if (!OpenExternalBrowser(url))
        OpenInternalBrowser(caption, url);
    }

    private static void OpenInternalBrowser(string caption, string url)
    {
      var form = new VideoTutorialDialog(url, caption, UIGlobal.Labeling.Icon);
      form.Show();
    }

    private static bool OpenExternalBrowser(string url)
    {
      // try to open default browser
      try
      {
        // Any exception from either launch is swallowed so that the next option is tried.
        Process.Start(url);
        return true;
      }
      catch
      {
        // ignored
      }

      // try options
      try
      {
        Process.Start(new ProcessStartInfo("IExplore.exe", url));
        return true;
      }
      catch
      {
        // ignored
      }

      return false;
    }
  }
}
