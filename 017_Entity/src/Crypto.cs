using System;
using System.Security.Cryptography;
using System.Text;

namespace Entity
{
    /// <summary>
    /// Classe para Criptografia de dados
    /// </summary>
    public class Crypto
    {
        public static String Criptografar(string Message)
        {
            Byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();
            //Adiciona as chaves do algoritmo MD5
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            Byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Generator.Key.KeyCrypto));
            //Adiciona a tipo de criptografia TripleDes
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            //Aplica as chaves MD5 ao critério de criptografia TripleDES
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            //Define a string de bytes que será criptagorafada
            byte[] DataToEncrypt = UTF8.GetBytes(Message);

            try
            {
                ICryptoTransform Encryptor = TDESAlgorithm.CreateEncryptor();
                Results = Encryptor.TransformFinalBlock(DataToEncrypt, 0, DataToEncrypt.Length);
            }
            finally
            {
                // Limpa os serviços de criptografia que foram usadas.
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }
            //Devolvi a informação criptografada já convertida para uma string em base 64
            return Convert.ToBase64String(Results);
        }

        public static String Descriptografar(string Message)
        {
            if (string.IsNullOrEmpty(Message))
                return string.Empty;

            Byte[] Results;
            UTF8Encoding UTF8 = new UTF8Encoding();
            //Adiciona as chaves do algoritmo MD5
            MD5CryptoServiceProvider HashProvider = new MD5CryptoServiceProvider();
            Byte[] TDESKey = HashProvider.ComputeHash(UTF8.GetBytes(Generator.Key.KeyCrypto));
            //Adiciona a tipo de criptografia TripleDes
            TripleDESCryptoServiceProvider TDESAlgorithm = new TripleDESCryptoServiceProvider();
            //Aplica as chaves MD5 ao critério de criptografia TripleDES
            TDESAlgorithm.Key = TDESKey;
            TDESAlgorithm.Mode = CipherMode.ECB;
            TDESAlgorithm.Padding = PaddingMode.PKCS7;
            //Define a string de bytes que será descriptografada
            byte[] DataToDecrypt = Convert.FromBase64String(Message);
            try
            {
                ICryptoTransform Decryptor = TDESAlgorithm.CreateDecryptor();
                Results = Decryptor.TransformFinalBlock(DataToDecrypt, 0, DataToDecrypt.Length);
            }
            finally
            {
                // Limpa os serviços de criptografia que foram usadas.
                TDESAlgorithm.Clear();
                HashProvider.Clear();
            }
            //Devolvi a informação descriptografada convertida para texto UTF-8
            return UTF8.GetString(Results);
        }
    }
}
