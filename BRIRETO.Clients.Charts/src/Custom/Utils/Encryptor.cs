/*
 * Protects compiled custom indicators and indicator packages written to disk: a file is the
 * marker "BRCI", a format byte, a random 16-byte IV and the content AES-encrypted (CBC, PKCS7) with
 * the application's content key. IsEncrypted tells such files from plain assemblies by the marker.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
    internal static class Encryptor
    {
        private static readonly byte[] Marker = Encoding.ASCII.GetBytes("BRCI");
        private const byte Format = 1;

        private static readonly Lazy<byte[]> Key = new Lazy<byte[]>(() =>
        {
            using (var derive = new Rfc2898DeriveBytes("BRIRETO.Clients.Charts.Custom", Encoding.ASCII.GetBytes("CustomIndicators"), 1000))
                return derive.GetBytes(32);
        });

        public static void Encrypt(Stream output, byte[] content)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = Key.Value;
                aes.GenerateIV();
                output.Write(Marker, 0, Marker.Length);
                output.WriteByte(Format);
                output.Write(aes.IV, 0, aes.IV.Length);
                using (var encryptor = aes.CreateEncryptor())
                {
                    var cipher = encryptor.TransformFinalBlock(content, 0, content.Length);
                    output.Write(cipher, 0, cipher.Length);
                }
            }
        }

        public static byte[] Decrypt(Stream input)
        {
            var header = ReadExactly(input, Marker.Length + 1);
            if (!IsHeader(header))
                throw new InvalidDataException("Not an encrypted custom indicator file");
            using (var aes = Aes.Create())
            {
                aes.Key = Key.Value;
                aes.IV = ReadExactly(input, 16);
                using (var rest = new MemoryStream())
                {
                    input.CopyTo(rest);
                    using (var decryptor = aes.CreateDecryptor())
                        return decryptor.TransformFinalBlock(rest.ToArray(), 0, (int)rest.Length);
                }
            }
        }

        public static bool IsEncrypted(string filePath)
        {
            try
            {
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    var header = new byte[Marker.Length + 1];
                    return fs.Read(header, 0, header.Length) == header.Length && IsHeader(header);
                }
            }
            catch (IOException)
            {
                return false;
            }
        }

        private static bool IsHeader(byte[] header)
        {
            for (int i = 0; i < Marker.Length; i++)
                if (header[i] != Marker[i]) return false;
            return header[Marker.Length] == Format;
        }

        private static byte[] ReadExactly(Stream input, int count)
        {
            var buffer = new byte[count];
            int read = 0, n;
            while (read < count && (n = input.Read(buffer, read, count - read)) > 0) read += n;
            if (read < count) throw new InvalidDataException("Encrypted custom indicator file is truncated");
            return buffer;
        }
    }
}
