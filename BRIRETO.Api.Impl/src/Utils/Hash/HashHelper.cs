/*
 * Computes a Base64 hash of one file, or of several files taken together, with the HashAlgorithm
 * type T and a fresh instance per call. The multi-file form feeds all files in array order into
 * one running hash. The result therefore depends on both the content and the order of the files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;

namespace BRIRETO.Api.Impl.Utils.Hash
{
    // Helper class for computing file hashes
    internal class HashHelper<T> where T : HashAlgorithm, new()
    {
        /// <summary>
        /// Used both as the FileStream buffer size and as the chunk size read per hashing step.
        /// </summary>
        private const int MaxSize = 1048576; //1Mb

        public static string ComputeFileHash(string fileName)
        {
            T hash = new T();
            using (FileStream reader = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, MaxSize))
            {
                string hashValue = Convert.ToBase64String(hash.ComputeHash(reader));
                reader.Close();
                return hashValue;
            }
        }

        public static string ComputeFilesHash(ProcessModule[] modules)
        {
            return ComputeFilesHash(Array.ConvertAll(modules, module => module.FileName));
        }

        public static string ComputeFilesHash(string[] fileNames)
        {
            T hash = new T();
            bool transformComplete = false;
            if (fileNames.Length > 0)
            {
                for (int i = 0; i < fileNames.Length; ++i)
                {
                    using (FileStream reader = new FileStream(fileNames[i], FileMode.Open, FileAccess.Read,
                        FileShare.Read, MaxSize))
                    {
                        byte[] buffer = new byte[1048576];
                        int bytesRead = reader.Read(buffer, 0, MaxSize);
                        // Full chunks are hashed as they arrive, and the loop ends on the first
                        // short read, whose bytes are handled below. For example, a 2.5 MB file
                        // read in full chunks gives two passes here and leaves 0.5 MB in the
                        // buffer.
                        while (bytesRead == MaxSize)
                        {
                            hash.TransformBlock(buffer, 0, bytesRead, buffer, 0);
                            bytesRead = reader.Read(buffer, 0, MaxSize);
                        }

                        // Only the last file closes the hash with TransformFinalBlock. Earlier
                        // files add their tail with TransformBlock, so the next file continues the
                        // same digest.
                        if (i == (fileNames.Length - 1))
                            hash.TransformFinalBlock(buffer, 0, bytesRead);
                        else
                            hash.TransformBlock(buffer, 0, bytesRead, buffer, 0);
                        reader.Close();
                    }
                }

                transformComplete = true;
            }

            // We want the caller of this method to be aware that the computation of the hash code failed.
            if (transformComplete == false)
                return ("");

            // If we get here, the hash code was calculated successfully.
            return Convert.ToBase64String(hash.Hash);
        }
    }
}
