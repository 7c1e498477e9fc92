/*
 * Decrypts a hybrid-encrypted blob. An RSA key, loaded once from XML, unwraps a per-message AES
 * key. That AES key then decrypts the remaining bytes into a string.
 */
using System.IO;
using System.Security.Cryptography;
using System;

namespace Assets.Game.Util
{
    public static class CryptoHelper
    {
        const string Key = "<RSAKeyValue>RSA_PRIVATE_KEY_PLACEHOLDER</RSAKeyValue>";
        
        static readonly RSACryptoServiceProvider Rsa = new RSACryptoServiceProvider();
        /// <summary>
        /// The static constructor runs before the first Decrypt call, so the RSA parameters are in
        /// place for every call.
        /// </summary>
        static CryptoHelper()
        {
            Rsa.FromXmlString(Key);
        }

        public static string Decrypt(byte[] raw)
        {
            using (var ms = new MemoryStream(raw))
            {
                // Header layout: a 4-byte key length, a 4-byte IV length and one skipped byte,
                // followed by the RSA-wrapped key and the IV. The ciphertext starts right after
                // these.
                var kLen = new byte[4];
                var ivLen = new byte[4];
                ms.Read(kLen, 0, 4);
                ms.Read(ivLen, 0, 4);
                ms.ReadByte();
                // BitConverter reads the lengths in the machine's byte order.
                var keyLen = BitConverter.ToInt32(kLen, 0);
                var ivLength = BitConverter.ToInt32(ivLen, 0);
                var key = new byte[keyLen];
                var iv = new byte[ivLength];
                ms.Read(key, 0, keyLen);
                ms.Read(iv, 0, ivLength);

                // Passing false selects PKCS#1 v1.5 padding, which must match how the key was
                // wrapped. The unwrapped bytes must be a valid AES key size.
                var keystr = Rsa.Decrypt(key, false);
                using (var aes = Aes.Create())
                {
                    aes.Key = keystr;
                    aes.IV = iv;
                    // Mode and Padding are not set, so the Aes defaults apply: CBC with PKCS7
                    // padding.
                    var decryptor = aes.CreateDecryptor(keystr, iv);
                    // The CryptoStream reads from the current position, just past the IV, to the
                    // end. StreamReader decodes the result as UTF-8 unless a byte-order mark says
                    // otherwise.
                    using (var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read))
                    {
                        using (var sr = new StreamReader(cs))
                        {
                            return sr.ReadToEnd();
                        }
                    }
                }
            }
        }

    }
}
