/*
 * Wraps RijndaelSimple behind a two-method interface: Encrypt and Decrypt take only the text and a
 * password, and both add the same salt, hash name, iteration count, initialization vector and key
 * size held in this instance's fields.
 */
using System;
using BRIRETO.Common.Encryption;

namespace BRIRETO.Common.Encryption
{
    public class EncryptionTool
    {
        /// <summary>
        /// Encrypt and Decrypt both read these fields, so changing any one of them changes the
        /// settings on both paths at once.
        /// </summary>
        private String saltValue = "SALT_PLACEHOLDER",
                       hashAlgorithm = "SHA1";
        private int passwordIterations = 2;
        private string initVector = "IV_PLACEHOLDER16";
        private int keySize = 256;

        /// <summary>
        /// This encryptes the text
        /// </summary>
        /// <param name="plainText"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public String Encrypt(String plainText, String password)
        {
            return RijndaelSimple.Encrypt(plainText,
                                 password,
                                 saltValue,
                                 hashAlgorithm,
                                 passwordIterations,
                                 initVector,
                                 keySize);
        }

        /// <summary>
        /// This decryptes the text
        /// </summary>
        /// <param name="encryptedText"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public String Decrypt(String encryptedText, String password)
        {
            // Keep this argument list identical to Encrypt's so that both directions run with the
            // same settings.
            return RijndaelSimple.Decrypt(encryptedText,
                                 password,
                                 saltValue,
                                 hashAlgorithm,
                                 passwordIterations,
                                 initVector,
                                 keySize);
        }

    }
}
