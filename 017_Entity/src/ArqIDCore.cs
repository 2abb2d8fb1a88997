/*
 * Holds database connection settings read from a configuration file passed in as its lines, plus
 * an optional branch and employee login. fill accepts a JSON object, a JSON array from which one
 * entry is picked, or an older layout with one value per line. In the first and third layouts, and
 * in the entry picked from a list, a stored "Crypto" marker means the real password is decrypted
 * from a separate encrypted value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using Util.Extensions;

namespace Entity
{
    public class ArqIDCore
    {
        public string Nome { get; set; }
        public string DataSource { get; set; }
        public string AttachFile { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public int Timeout { get; set; }
        public string PasswordEncrypted { get; set; }
        public int Filial__Codigo { get; set; }
        public Guid Funcionario__Ide { get; set; }
        public string Funcionario__Password { get; set; }
        public bool Selected { get; set; }

        public ArqIDCore()
        {
            Nome = string.Empty;
            DataSource = string.Empty;
            AttachFile = string.Empty;
            User = string.Empty;
            Password = string.Empty;
            Timeout = 30;
            PasswordEncrypted = string.Empty;
            Filial__Codigo = 0;
            Funcionario__Ide = Guid.Empty;
            Funcionario__Password = string.Empty;
            Selected = false;
        }

        /// <summary>
        /// Matches only lower-case ".mdf" or upper-case ".MDF". A mixed-case name such as ".Mdf" is
        /// treated as a server.
        /// </summary>
        protected static bool isLocalDB(string datasource) => datasource.ToString().Contains(".mdf") || datasource.ToString().Contains(".MDF");

        /// <summary>
        /// The layout is chosen from the first character of the first line. Any failure is replaced
        /// by a generic "ArqId inválido" exception that drops the original error, including an
        /// empty array, malformed JSON, or a list with neither a selected nor a Default entry.
        /// </summary>
        public static ArqIDCore fill(string[] arqlinha)
        {
            try
            {
                if (isJson(arqlinha))
                {
                    var _serializerFile = new DataContractJsonSerializer(typeof(ArqIDCore));
                    // The lines are joined with no separator, so JSON spread over several lines is
                    // read as one document.
                    var _jsonFile = (ArqIDCore)_serializerFile.ReadObject(new MemoryStream(Encoding.Unicode.GetBytes(string.Join(string.Empty, arqlinha))));
                    _jsonFile.setPassword();
                    return _jsonFile;
                }
                else if (isJsonList(arqlinha))
                {
                    var _serializerFile = new DataContractJsonSerializer(typeof(List<ArqIDCore>));
                    var _list = (List<ArqIDCore>)_serializerFile.ReadObject(new MemoryStream(Encoding.Unicode.GetBytes(string.Join(string.Empty, arqlinha))));
                    // A Selected entry wins, otherwise the first entry named exactly "Default". If
                    // neither exists the result is null, setPassword throws, and the catch turns
                    // that into the generic error.
                    var _jsonFile = _list.FirstOrDefault(c => c.Selected) ?? _list.FirstOrDefault(c => c.isDefault());
                    _jsonFile.setPassword();
                    return _jsonFile;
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
            var _arqIDCore = new ArqIDCore();
            // In the local-file layout, the first line holds the data source and an attachment
            // setting separated by ';'. For example, "srv;Attach=dados.mdf" gives DataSource "srv"
            // and AttachFile "dados.mdf".
            if (isLocalDB(arqlinha[0]))
            {
                _arqIDCore.DataSource = arqlinha[0].Split(new char[] { ';' })[0];
                _arqIDCore.AttachFile = arqlinha[0].Split(new char[] { ';' })[1].Split(new char[] { '=' })[1];
            }
            else
            {
                // In the server layout, the first line is the data source, the second the user,
                // and the third the password or the word Crypto. In that case the encrypted
                // password is on the fifth line.
                _arqIDCore.DataSource = arqlinha[0];
                _arqIDCore.User = arqlinha[1];
                if (arqlinha[2].Equals("Crypto"))
                {
                    _arqIDCore.Password = Crypto.Descriptografar(arqlinha[4]);
                    _arqIDCore.PasswordEncrypted = arqlinha[4];
                }
                else
                    _arqIDCore.Password = arqlinha[2];

                // Branch, employee id and employee password are read only when there are at least
                // 8 lines. An unparsable branch gives 0 and an unparsable id gives Guid.Empty.
                if (arqlinha.Length > 7)
                {
                    _arqIDCore.Filial__Codigo = int.TryParse(arqlinha[5], out var filialIde) ? filialIde : 0;
                    _arqIDCore.Funcionario__Ide = Guid.TryParse(arqlinha[6], out var usuarioIde) ? usuarioIde : Guid.Empty;
                    _arqIDCore.Funcionario__Password = Crypto.Descriptografar(arqlinha[7]);
                }
            }

            // The timeout is read from line 4 unless a local file has no such line, and an unparsable
            // value gives 0 instead of the constructor default of 30.
            if (!isLocalDB(arqlinha[0]) || arqlinha.Length > 3)
                _arqIDCore.Timeout = int.TryParse(arqlinha[3], out var timeout) ? timeout : 0;
            return _arqIDCore;
        }

        protected static bool isJson(string[] arqlinha) => arqlinha[0].StartsWith("{");
        protected static bool isJsonList(string[] arqlinha) => arqlinha[0].StartsWith("[");
        /// <summary>
        /// Password is replaced only when it holds the marker "Crypto". A plain password is kept.
        /// </summary>
        protected void setPassword() => Password = Password.Equals("Crypto") ? Crypto.Descriptografar(PasswordEncrypted) : Password;

        /// <summary>
        /// Example: Nome "Loja" and DataSource "srv" give "Loja - srv", while a blank name gives
        /// just "srv".
        /// </summary>
        public string getNomeDataSource => string.IsNullOrWhiteSpace(Nome) ? DataSource : Nome + " - " + DataSource;
        /// <summary>
        /// The comparison is case-sensitive, so "default" does not match.
        /// </summary>
        public bool isDefault() => string.Equals(Nome, "Default", StringComparison.Ordinal);
    }
}
