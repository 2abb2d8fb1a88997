/*
 * Loads a connection profile from the lines of a text file. It accepts a single JSON object, a
 * JSON array of profiles, or an older layout with one field per line. fill looks only at the first
 * line to choose the format. Each branch ends by resolving the real password: setPassword does
 * this for JSON, and the line-based parser does it inline. The other members are plain data plus a
 * display-name helper.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;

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

        /// <summary>
        /// Defaults give a usable instance with no input: empty strings, a 30 second timeout and an
        /// empty Guid. The line-based parser keeps each default unless a line overrides it.
        /// </summary>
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
        /// Only an all-lowercase or all-uppercase .mdf anywhere in the text is matched, so a
        /// mixed-case extension such as .Mdf is read as a server name.
        /// </summary>
        protected static bool isLocalDB(string datasource)
        {
            return datasource.ToString().Contains(".mdf") || datasource.ToString().Contains(".MDF");
        }

        public static ArqIDCore fill(string[] arqlinha)
        {
            //Formato JSON
            try
            {
                if (isJson(arqlinha))
                {
                    var SerializacaoJson = new DataContractJsonSerializer(typeof(ArqIDCore));
                    // The lines are joined with no separator before parsing, so a JSON document
                    // spread over several lines is read as one text.
                    var objJson = (ArqIDCore)SerializacaoJson.ReadObject(new MemoryStream(Encoding.Unicode.GetBytes(string.Join("", arqlinha))));
                    objJson.setPassword();
                    return objJson;
                }
                if (isJsonList(arqlinha))
                {
                    var SerializacaoJson = new DataContractJsonSerializer(typeof(List<ArqIDCore>));
                    var objJson = (List<ArqIDCore>)SerializacaoJson.ReadObject(new MemoryStream(Encoding.Unicode.GetBytes(string.Join("", arqlinha))));
                    // A list uses the first entry flagged Selected, or else the first entry named
                    // Default. If neither exists, arqId is null, and the exception from the call
                    // below is replaced by the generic one in the catch.
                    var arqId = objJson.FirstOrDefault(c => c.Selected) ??
                                objJson.FirstOrDefault(c => c.isDefault());
                    arqId.setPassword();
                    return arqId;
                }
                return fillOldFormat(arqlinha);
            }
            catch
            {
                // Every parsing failure, including an index past the end of the line-based layout,
                // becomes this one message, and the original exception is not kept.
                throw new Exception("ArqId inválido");
            }
        }

        private static ArqIDCore fillOldFormat(string[] arqlinha)
        {
            var model = new ArqIDCore();
            if (isLocalDB(arqlinha[0]))
            {
                // For a first line such as C:\db\app.mdf;AttachDbFilename=C:\db\app.mdf,
                // DataSource takes the text before the semicolon. AttachFile takes the text after
                // the first equals sign of the second part.
                model.DataSource = arqlinha[0].Split(';')[0];
                model.AttachFile = arqlinha[0].Split(';')[1].Split('=')[1];
            }
            else
            {
                model.DataSource = arqlinha[0];
                model.User = arqlinha[1];
                if (arqlinha[2].Equals("Crypto"))
                {
                    model.Password = Crypto.Descriptografar(arqlinha[4]);
                    model.PasswordEncrypted = arqlinha[4];
                }
                else
                    model.Password = arqlinha[2];

                if (arqlinha.Length > 7)
                {
                    int codigo;
                    model.Filial__Codigo =
                        int.TryParse(arqlinha[5], out codigo)
                            ? codigo
                            : 0;
                    Guid identificador;
                    model.Funcionario__Ide =
                        Guid.TryParse(arqlinha[6], out identificador)
                            ? identificador
                            : Guid.Empty;
                    model.Funcionario__Password = Crypto.Descriptografar(arqlinha[7]);
                }
            }
            int value;
            if (!isLocalDB(arqlinha[0]) || arqlinha.Length > 3)
                model.Timeout =
                    int.TryParse(arqlinha[3], out value)
                        ? value
                        : 0;
            return model;
        }

        protected static bool isJson(string[] arqlinha)
        {
            return arqlinha[0].StartsWith("{");
        }

        protected static bool isJsonList(string[] arqlinha)
        {
            return arqlinha[0].StartsWith("[");
        }

        protected void setPassword()
        {
            // JSON profiles follow the same rule as the line-based layout: the literal Crypto in
            // Password means the real value is PasswordEncrypted passed through
            // Crypto.Descriptografar.
            Password = Password.Equals("Crypto") ? Crypto.Descriptografar(PasswordEncrypted) : Password;
        }


        /// <summary>
        /// Returns DataSource alone when Nome is blank. Otherwise Nome Base and DataSource SRV01,
        /// for example, give Base - SRV01.
        /// </summary>
        public string getNomeDataSource { get { return string.IsNullOrWhiteSpace(Nome) ? DataSource : Nome + " - " + DataSource; } }

        public bool isDefault()
        {
            // The comparison is ordinal, so only the exact casing Default counts.
            return string.Equals(Nome, "Default", StringComparison.Ordinal);
        }
    }
}
