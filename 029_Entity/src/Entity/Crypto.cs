/*
 * Encrypts and decrypts strings with TripleDES in ECB mode and PKCS7 padding. The key is the
 * 16-byte MD5 hash of Generator.Key.KeyCrypto. Text is handled as UTF-8 and ciphertext as Base64,
 * so Descriptografar(Criptografar(s)) returns s.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Entity
{
    public class Crypto
    {
        public static string Criptografar(string Message)
        {
            byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            // MD5 yields 16 bytes, which TripleDES accepts as a two-part key.
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Generator.Key.KeyCrypto));
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            byte[] DataToEncrypt = UTF8.GetBytes(Message);
            try
            {
                ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
                // PKCS7 always adds padding up to a multiple of 8 bytes. An empty message becomes
                // 8 bytes (12 Base64 characters), and an 8-byte message becomes 16 bytes (24
                // characters).
                Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
            }
            finally
            {
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }
            return Convert.ToBase64String(Results);
        }
        public static string Descriptografar(string Message)
        {
            // Empty input returns empty without decrypting. A null Message throws
            // NullReferenceException here.
            if (Message.Equals(string.Empty))
                return string.Empty;

            byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Generator.Key.KeyCrypto));
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            // Input that is not valid Base64 throws FormatException here, before any decryption.
            byte[] DataToDecrypt = Convert.FromBase64String(Message);
            try
            {
                ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
                Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
            }
            finally
            {
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }
            return UTF8.GetString(Results);
        }
    }
}
