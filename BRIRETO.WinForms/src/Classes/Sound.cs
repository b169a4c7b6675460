using System;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Runtime.InteropServices;
using LanguageExt;
using static LanguageExt.Prelude;

namespace BRIRETO.WinForms.Classes
{
  public class Sound
  {
    public const string DefaultSoundName = "<default>";
    public const string NoneSoundName = "<none>";

    const int SND_ASYNC = 0x0001;
    const int SND_LOOP = 8; //repeat 
    const int SND_NOWAIT = 0x00002000;
    const int SND_FILENAME = 0x00020000;

    const int SND_NOSTOP = 0x10;


    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool MessageBeep(int type);

    [DllImport("WinMM.dll")]
    static extern bool PlaySound(byte[] wfname, int hMod, int fuSound);

    [DllImport("kernel32", SetLastError = true)]
    static extern IntPtr LoadLibrary(
        string lpFileName);

    [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
    static extern bool FreeLibrary([In] IntPtr hModule);

    // WinMM exists on Windows only; elsewhere no sound is played.
    static readonly IntPtr Handle = Environment.OSVersion.Platform == PlatformID.Win32NT ? LoadLibrary("WinMM.dll") : IntPtr.Zero;
    /// <summary>
    /// The trailing backslash lets a bare file name be appended directly.
    /// </summary>
    static readonly string SoundsPath = Path.GetDirectoryName(Application.ExecutablePath) + @"\sounds\";

    ~Sound()
    {
      if(Handle != IntPtr.Zero)
        FreeLibrary(Handle);
    }

    /// <summary>
    /// The check only confirms the file exists, as given or under the sounds folder; its contents
    /// are not examined.
    /// </summary>
    public static bool IsValidWav(string soundfile)
    {
      if(File.Exists(soundfile))
        return true;
      else
        return File.Exists(SoundsPath + soundfile);
    }
    public static void Play(string soundFile, bool isLoop)
    {
      if (Handle == IntPtr.Zero)
        return;
      
      GetSoundFilePath(soundFile).IfSome(path =>
      {
        // Playing on a pool thread keeps the caller from waiting on the native call.
        ThreadPool.QueueUserWorkItem(_ => Play(path, GetFdwSound(isLoop)));
      });
    }

    public static void StopPlay()
    {
      // Passing a null sound name to PlaySound stops whatever sound is currently playing.
      if (Handle != IntPtr.Zero)
        PlaySound(null, 0, 0);
    }

    public static void Play(string soundfile)
    {
      Play(soundfile, false);
    }
        
    static Option<string> GetSoundFilePath(string soundFile)
    {
      if (soundFile == NoneSoundName)
        return None;

      // Null or whitespace-only names fall back to DefaultSoundName, which then goes through the
      // same file lookups.
      if (soundFile == null || soundFile.Trim()=="")
        soundFile = DefaultSoundName;

      if (File.Exists(soundFile)) 
        return soundFile;

      string full = SoundsPath + soundFile;
      if (File.Exists(full))
        return full;

      // A name that matches no file is still passed on unchanged, so PlaySound receives it as a
      // file name.
      return soundFile;
    }
    static int GetFdwSound(bool isLoop)
    {
      // The flags combine to 0x22001, or 0x22009 when looping.
      return SND_ASYNC | SND_FILENAME | SND_NOWAIT | (isLoop ? SND_LOOP : 0);
    }
    static void Play(string soundfilePath, int fdwSound)
    {
      // The native signature takes raw bytes, so the path is ASCII-encoded with a trailing NUL
      // terminator. Any non-ASCII characters become '?'.
      PlaySound(Encoding.ASCII.GetBytes(soundfilePath + "\0"), 0, fdwSound);
    }
  }
}
