/*
 * Parses connection and login settings from the lines of a text file into an ArqIDCore object.
 * fill accepts two layouts: JSON, detected by a first line starting with "{", or an older
 * fixed-position layout whose line order is given by ArqIdLinhaEnumerator. In both layouts, a
 * password equal to "Crypto" means the real password sits in the encrypted field and is decrypted
 * through Crypto.Descriptografar. Any failure while parsing is reported as a single generic
 * exception.
 */
using Entity.Enumerators.CommonEnumerators;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Entity
{
    public class ArqIDCore
    {
        public string DataSource { get; set; }
        public string AttachFile { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public int Timeout { get; set; }
        /// <summary>
        /// This holds the Base64 ciphertext of the password when Password was given as the "Crypto"
        /// marker. After parsing, Password holds the decrypted text.
        /// </summary>
        public string PasswordEncrypted { get; set; }
        public int Filial__Codigo { get; set; }
        public Guid Funcionario__Ide { get; set; }
        public string Funcionario__Password { get; set; }

        public ArqIDCore()
        {
            DataSource = String.Empty;
            AttachFile = String.Empty;
            User = String.Empty;
            Password = String.Empty;
            Timeout = 0;
            PasswordEncrypted = String.Empty;
            Filial__Codigo = 0;
            Funcionario__Ide = Guid.Empty;
            Funcionario__Password = String.Empty;
        }

        /// <summary>
        /// The check is case-sensitive, so only ".mdf" and ".MDF" are recognized. A mixed case such
        /// as ".Mdf" is treated as a server data source.
        /// </summary>
        protected static bool isLocalDB(string datasource) => datasource.ToString().Contains(".mdf") || datasource.ToString().Contains(".MDF");
        /// <summary>
        /// Every exception raised during parsing is replaced by one plain Exception with the
        /// message "ArqId inválido". This covers short arrays, malformed JSON and bad Base64 or
        /// ciphertext, and the original exception is not kept.
        /// </summary>
        public static ArqIDCore fill(string[] arqlinha)
        {
            try
            {
                if (isJson(arqlinha))
                {
                    var serializer = new DataContractJsonSerializer(typeof(ArqIDCore));
                    // The lines are joined with no separator, so a JSON object split across
                    // several lines is rebuilt into one string. That string is then encoded as
                    // UTF-16 bytes for the serializer.
                    var ms = new MemoryStream(
                      Encoding.Unicode.GetBytes(string.Join("", arqlinha)));
                    var o = (ArqIDCore)serializer.ReadObject(ms);
                    // The JSON path stores the marker and the ciphertext as read, so setPassword
                    // must run after deserializing to turn Password into plain text.
                    o.setPassword();
                    return o;
                }
                return fillOldFormat(arqlinha);
            }
            catch
            {
                throw new Exception("ArqId inválido");
            }
        }

        private static ArqIDCore fillOldFormat(string[] arqlinha)
        {
            ArqIDCore arqId = new ArqIDCore();
            // With a local file, the first line holds two ';'-separated parts. For example,
            // "srv;Attach=db.mdf" gives DataSource "srv" and AttachFile "db.mdf", taken from after
            // the '='. User and Password then stay empty.
            if (isLocalDB(arqlinha[(int)ArqIdLinhaEnumerator.DataSource]))
            {
                arqId.DataSource = arqlinha[(int)ArqIdLinhaEnumerator.DataSource].Split(';')[0];
                arqId.AttachFile = arqlinha[(int)ArqIdLinhaEnumerator.DataSource].Split(';')[1].Split('=')[1];
            }
            else
            {
                arqId.DataSource = arqlinha[(int)ArqIdLinhaEnumerator.DataSource];
                arqId.User = arqlinha[(int)ArqIdLinhaEnumerator.User];
                if (arqlinha[(int)ArqIdLinhaEnumerator.Password].Equals("Crypto"))
                {
                    arqId.Password = Crypto.Descriptografar(arqlinha[(int)ArqIdLinhaEnumerator.PasswordEncrypted]);
                    arqId.PasswordEncrypted = arqlinha[(int)ArqIdLinhaEnumerator.PasswordEncrypted];
                }
                else
                    arqId.Password = arqlinha[(int)ArqIdLinhaEnumerator.Password];

                if (arqlinha.Length > 7)
                {
                    arqId.Filial__Codigo = int.TryParse(arqlinha[5], out var codigo) ? codigo : 0;
                    arqId.Funcionario__Ide = Guid.TryParse(arqlinha[6], out var funcIden) ? funcIden : Guid.Empty;
                    arqId.Funcionario__Password = Crypto.Descriptografar(arqlinha[7]);
                }
            }
            if (!isLocalDB(arqlinha[(int)ArqIdLinhaEnumerator.DataSource]) || arqlinha.Length > 3)
                arqId.Timeout = int.TryParse(arqlinha[3], out var timeOut) ? timeOut : 0;
            return arqId;
        }

        /// <summary>
        /// Only the first line is inspected, and leading whitespace before "{" makes the input
        /// count as the old layout.
        /// </summary>
        protected static bool isJson(string[] arqlinha) => arqlinha[0].StartsWith("{");

        /// <summary>
        /// This mirrors the marker rule of the old layout for objects that came from JSON.
        /// </summary>
        protected void setPassword() => Password = Password.Equals("Crypto") ? Crypto.Descriptografar(PasswordEncrypted) : Password;
    }
}
