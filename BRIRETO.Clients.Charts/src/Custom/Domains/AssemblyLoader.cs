/*
 * Loads a custom indicator assembly from disk. A .dll that the Encryptor does not flag is loaded
 * straight from its path. Any other file, or a flagged .dll, is read into memory, decrypted if
 * flagged, and loaded from the raw bytes into the current AppDomain.
 */
using System;
using System.IO;
using System.Reflection;
using BRIRETO.Clients.Charts.Custom.Utils;

namespace BRIRETO.Clients.Charts.Custom.Domains
{
  /// <summary>
  ///   A loader which loads plain or encrypted custom indicator assemblies.
  /// </summary>
  internal class AssemblyLoader
  {
    public Assembly Load(string sFile)
    {
      if (!File.Exists(sFile))
      {
        throw new FileNotFoundException("Custom Indicator assembly file not found: " + sFile);
      }
      return sFile.ToLower().EndsWith(".dll") && !Encryptor.IsEncrypted(sFile) ? Assembly.LoadFile(sFile) : AppDomain.CurrentDomain.Load(LoadFile(sFile));
    }

    private byte[] LoadFile(string filename)
    {
      var isEncrypted = Encryptor.IsEncrypted(filename);
      using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
      {
        if (isEncrypted)
        {
          return Encryptor.Decrypt(fs);
        }
        // The whole unencrypted file goes into one buffer sized from its length, so the int cast
        // limits this path to files under 2 GB.
        var buffer = new byte[(int)fs.Length];
        fs.Read(buffer, 0, buffer.Length);
        return buffer;
      }
    }
  }
}
