/*
 * Declares Write, which stores a byte array at the given file path.
 */
using BRIRETO.Utils.Files;

namespace BRIRETO.Clients.WinForms.Dialogs.Update {
  public interface IWriteFileBytes {
    void Write(string filePath, byte[] result);
  }
}
