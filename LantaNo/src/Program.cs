/*
 * Starts the Windows Forms application as a single instance guarded by a named mutex and keeps the
 * main form in a static field. Exceptions left unhandled on the UI thread or elsewhere are
 * appended to one log file under an Exceptions folder in the current directory. The log file name
 * is fixed once per process from the start time, so every exception of a run goes to the same
 * file.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace LantaNo
{
  static class Program
  {
    public static MainForm mainForm = null;
    /// <summary>
    /// Set once when the class initializes, so every LogException call in this process appends to
    /// one yyyyMMdd-HHmmss.dat file.
    /// </summary>
    public static string _logFile = DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".dat";

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main()
    {
      try
      {
        string createdNew = "LantaNo_Mutex";
        bool ok;
        // ok is false when a mutex of this name already exists, which means another instance is
        // running, so this process exits without showing anything.
        Mutex m = new Mutex(true, createdNew, out ok);
        if (!ok)
        {
          return;
        }

        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);

        // Routes UI-thread exceptions to the ThreadException handler; this mode has to be set
        // before any form is created.
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
        Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
        AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

        mainForm = new MainForm();
        Application.Run(mainForm);
        m.Close();
        m = null;
      }
      catch (Exception x)
      {
        MessageBox.Show("Program.Main Exception: " + x.Message);
      }
    }
    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
      Exception x = (Exception)e.ExceptionObject;
      LogException(x);
    }

    private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
      Exception ex = e.Exception;
      LogException(ex);
    }

    private static void LogException(Exception e)
    {
      // Resolved against the process's current directory, not the executable's folder.
      string file = Environment.CurrentDirectory + "\\Exceptions\\";
      string logFile = file + _logFile;
      string logDate = DateTime.Now.ToString("yyyyMMdd-HH:mm:ss.fff");

      if (!Directory.Exists(file))
      {
        Directory.CreateDirectory(file);
      }
      StreamWriter log = new StreamWriter(logFile, true);
      log.WriteLine("Exception Time: " + logDate);
      log.WriteLine(e.Message);
      log.WriteLine(e.StackTrace);
      log.WriteLine("**********************************");
      log.Dispose();
    }
  }
}
