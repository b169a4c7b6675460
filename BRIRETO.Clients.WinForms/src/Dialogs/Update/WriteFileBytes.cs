/*
 * Writes a byte array to a file on disk.
 */
using System.IO;

namespace BRIRETO.Clients.WinForms.Dialogs.Update
{
    public interface IWriteFileBytes
    {
        void Write(string filePath, byte[] result);
    }

    public class WriteFileBytes : IWriteFileBytes
    {
        public void Write(string filePath, byte[] result)
        {
            // Writes downloaded update installer to disk

            FileStream outStream;
            // FileMode.Create creates the file or truncates an existing one.
            outStream = new FileStream(filePath, FileMode.Create);
            try
            {
                outStream.Write(result, 0, result.Length);
            }
            finally
            {
                // Closing in finally releases the file handle even when Write throws; the
                // exception still propagates to the caller.
                outStream.Close();
            }
        }
    }
}
