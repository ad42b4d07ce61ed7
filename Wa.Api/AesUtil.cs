/*
 * Encrypts and decrypts strings with AES-256 in ECB mode and PKCS7 padding, under a key fixed in
 * the class. Encrypt turns UTF-8 text into Base64 ciphertext, and Decrypt reverses it. Both public
 * methods pass the stored key to a private overload that builds the 32-byte key the same way, so
 * any change to key handling must be made in both overloads.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Wa.Api
{
    public class AesUtil
    {
        private string AesKey = (@"3dx$sgFddsa@#$X%");
        private string Decrypt(string decryptStr, string key)
        {
            // Null or empty input returns null rather than an empty string.
            if (string.IsNullOrEmpty(decryptStr)) return null;
            byte[] bKey = new byte[32];
            // The key is padded with spaces to 32 characters, and the first 32 UTF-8 bytes are
            // kept. For example, a 16-character ASCII key becomes that key plus 16 space bytes,
            // while longer keys are cut to 32 bytes.
            Array.Copy(Encoding.UTF8.GetBytes(key.PadRight(bKey.Length)), bKey, bKey.Length);
            // Input that is not Base64 throws FormatException, and a wrong key or broken padding
            // makes TransformFinalBlock throw.
            byte[] toEncryptArray = Convert.FromBase64String(decryptStr);
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = bKey;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            byte[] resultArray = new byte[toEncryptArray.Length];
            using (ICryptoTransform cTransform = rDel.CreateDecryptor())
            {
                resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            }
            return Encoding.UTF8.GetString(resultArray);
        }
        public string Decrypt(string decryptStr)
        {
            return Decrypt(decryptStr, AesKey);
        }
        private string Encrypt(string encryptStr, string key)
        {
            if (string.IsNullOrEmpty(encryptStr)) return null;
            byte[] bKey = new byte[32];
            Array.Copy(Encoding.UTF8.GetBytes(key.PadRight(bKey.Length)), bKey, bKey.Length);
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(encryptStr);
            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = bKey;
            rDel.Mode = CipherMode.ECB;
            rDel.Padding = PaddingMode.PKCS7;
            byte[] resultArray = new byte[toEncryptArray.Length];
            using (ICryptoTransform cTransform = rDel.CreateEncryptor())
            {
                resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            }
            // PKCS7 rounds the plaintext up to whole 16-byte blocks: 5 bytes become 16, and Base64
            // turns those into 24 characters. ECB uses no IV, so equal plaintexts give equal
            // ciphertexts.
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        public string Encrypt(string encryptStr)
        {
            return Encrypt(encryptStr, AesKey);
        }
    }
}
