/*
 * Manages the local file that holds database connection profiles. The file is stored either as a
 * single object or as a JSON array of ArqID entries. listarConexoes reads both forms. saveArqId,
 * salvarConexao and selecionarConexao write the whole list back as an array, and removerConexao
 * writes an array or, with one profile left, a single object. Most callers pick the working
 * profile by its Selected flag, then a profile for which isDefault() is true, then the first one.
 * Profiles can also be checked against a live SQL Server connection, have their passwords
 * encrypted, and store automatic-login credentials.
 */
using DAL;
using Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Util.Extensions;
using Util.Exceptions;

namespace BLL
{
    public class ArqIDBLL
    {

        #region Funcionts Default

        public static string getDefaultFileName()
        {
            return ArqID.getArqIdFileName();
        }

        /// <summary>
        /// Under a web service the path is the application base directory, otherwise the folder of
        /// the executing assembly. Every path in this class resolves against it.
        /// </summary>
        public static string getDefaultCaminho()
        {
            return Login.get.isWebService
                   ? AppDomain.CurrentDomain.BaseDirectory
                   : Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// An empty name falls back to the default file name. Path.Combine returns an absolute
        /// fileName unchanged, ignoring the base folder.
        /// </summary>
        public static string getDefaultFullPath(string fileName = "")
        {
            if (fileName.isEmpty())
                fileName = getDefaultFileName();

            return Path.Combine(getDefaultCaminho(), fileName);
        }

        /// <summary>
        /// The format is decided only by whether the first non-whitespace character is '['. A
        /// missing file counts as not a list.
        /// </summary>
        public static bool isArqIdLista()
        {
            var file = getDefaultFullPath(getDefaultFileName());

            if (!File.Exists(file)) return false;

            var json = File.ReadAllText(file);

            return json.TrimStart().StartsWith("[");
        }

        /// <summary>
        /// Wraps a single-object file into a one-element array and rewrites it indented. A missing
        /// file or one that is already a list is left untouched.
        /// </summary>
        public static void converterArqIdParaLista(ArqID arqID)
        {
            var file = getDefaultFullPath(getDefaultFileName());

            if (!File.Exists(file)) return;

            var json = File.ReadAllText(file);

            if (!isArqIdLista())
            {
                var conexoes = JsonConvert.DeserializeObject<ArqID>(json);

                if (conexoes != null)
                {
                    var listaConexoes = new List<ArqID> { conexoes };

                    string listaJson = JsonConvert.SerializeObject(listaConexoes, Formatting.Indented);

                    File.WriteAllText(file, listaJson);
                }
            }
        }

        /// <summary>
        /// The list-or-single check reads the same file that is loaded, the default one when no file
        /// name is passed in.
        /// </summary>
        public static List<ArqID> listarConexoes(string file = null)
        {
            // Obtém o caminho completo do arquivo usando a função getDefaultFullPath
            var caminho = getDefaultFullPath(file ?? getDefaultFileName());

            // Verifica se o arquivo existe
            if (!File.Exists(caminho))
                return new List<ArqID>();


            // Lê o conteúdo do arquivo
            string json = File.ReadAllText(caminho);


            // Verifica se o conteúdo do arquivo é um array ou um objeto único
            if (json.TrimStart().StartsWith("["))
                // Deserializa como uma lista de conexões ArqID
                return JsonConvert.DeserializeObject<List<ArqID>>(json) ?? new List<ArqID>();
            else
            {
                // Lê as linhas do arquivo e converte para um objeto ArqID
                var itemUnico = ArqID.convertToArqId(File.ReadAllLines(caminho));
                // The only profile of a single-object file is marked Selected, so the selection
                // fallbacks land on it.
                if (itemUnico != null)
                    itemUnico.Selected = true;
                return itemUnico != null ? new List<ArqID> { itemUnico } : new List<ArqID>();
            }


        }

        /// <summary>
        /// Appends the new profile and writes the whole list to the default file. If the first
        /// profile has no name, it is named "Default", as when a single-object profile is first
        /// joined by another.
        /// </summary>
        public static void criarNovaConexao(List<ArqID> conexoes, ArqID novaConexao)
        {
            conexoes.Add(novaConexao);

            if (conexoes[0].Nome.isEmpty())
                conexoes[0].Nome = "Default";

            saveArqId(conexoes);
        }

        /// <summary>
        /// The profile is matched by its DataSource and its name. When one profile is left, it is
        /// saved back in the single-object form without a name, and it is never removed.
        /// </summary>
        public static void removerConexao(List<ArqID> conexoes, string datasource, string nome)
        {
            // String.Equals here is ordinal and case-sensitive, and a profile whose DataSource is
            // null throws at this point.
            var conexaoRemover = conexoes.Find(c => c.DataSource.Equals(datasource) && c.Nome == nome);

            if (conexaoRemover != null)
            {

                if (conexoes.Count > 1)
                    conexoes.Remove(conexaoRemover);

                string listaJson;
                // For example, removing one of two profiles leaves one, which is written as a bare
                // object, so listarConexoes later reads it through convertToArqId rather than as a
                // JSON list.
                if (conexoes.Count.Equals(1))
                {
                    conexoes[0].Nome = string.Empty;
                    listaJson = JsonConvert.SerializeObject(conexoes[0], Formatting.Indented);
                }
                else
                    listaJson = JsonConvert.SerializeObject(conexoes, Formatting.Indented);

                File.WriteAllText(getDefaultFullPath(""), listaJson);
            }



        }

        /// <summary>
        /// Checks name, DataSource, user, password and a positive timeout in that order and throws
        /// on the first failure. It then opens a live connection, whose errors pass through, and
        /// returns the same instance.
        /// </summary>
        public static ArqID validarConexao(ArqID arqID)
        {

            if (arqID.Nome.isEmpty())
                throw new ExceptionFP("Nome inválido.");

            if (arqID.DataSource.isEmpty())
                throw new ExceptionFP("Datasource inválido.");

            if (arqID.User.isEmpty())
                throw new ExceptionFP("User inválido.");

            if (arqID.Password.isEmpty())
                throw new ExceptionFP("Password inválido");

            if (arqID.Timeout.isLessThanEqualToZero())
                throw new ExceptionFP("Timeout inválido");

            verificaConexao(arqID);

            return arqID;
        }

        /// <summary>
        /// Writes the whole list as an array to the default file, so any edit must already be
        /// applied to the element inside conexoes.
        /// </summary>
        public static void salvarConexao(List<ArqID> conexoes, ArqID conexaoAlterado)
        {
            var json = JsonConvert.SerializeObject(conexoes, Formatting.Indented);
            File.WriteAllText(getDefaultFullPath(""), json);

        }

        /// <summary>
        /// Clears Selected on every profile before setting it on the chosen one. If
        /// conexaoSelecionada is not an element of conexoes, the written file has no selected
        /// profile.
        /// </summary>
        public static void selecionarConexao(List<ArqID> conexoes, ArqID conexaoSelecionada)
        {
            conexoes.ForEach(c => c.Selected = false);

            conexaoSelecionada.Selected = true;

            var json = JsonConvert.SerializeObject(conexoes, Formatting.Indented);

            File.WriteAllText(getDefaultFullPath(""), json);
        }

        public static string getDataSourceAtual()
        {
            var conexoes = listarConexoes();

            // The fallback order is the selected profile, then the Default one, then the first one.
            // With no profiles at all, this throws.
            var conexaoSelecionada = conexoes.Find(i => i.Selected) ??
                                     conexoes.FirstOrDefault(c => c.isDefault()) ??
                                     conexoes.FirstOrDefault();

            return conexaoSelecionada.DataSource;
        }

        /// <summary>
        /// The list is read from the default file but written to fileName. With no profiles,
        /// First() throws InvalidOperationException.
        /// </summary>
        public static void criptografaArqId(string fileName)
        {
            var conexoes = listarConexoes();
            var conexaoSelecionada = conexoes.Find(i => i.Selected) ?? conexoes.FirstOrDefault(c => c.isDefault()) ?? conexoes.First();

            // The password equal to "Crypto" marks a profile as already encrypted, so returning
            // here keeps it from being encrypted twice.
            if (conexaoSelecionada.Password.Equals("Crypto"))
                return;

            conexaoSelecionada.PasswordEncrypted = Crypto.Criptografar(conexaoSelecionada.Password);
            // The encrypted copy stays in PasswordEncrypted and the plain field keeps only the
            // marker. The employee password is encrypted on each call that gets past the marker
            // check.
            conexaoSelecionada.Password = "Crypto";

            if (conexaoSelecionada.Funcionario__Password.isNotEmpty())
                conexaoSelecionada.Funcionario__Password = Crypto.Criptografar(conexaoSelecionada.Funcionario__Password);

            saveArqId(conexoes, fileName);
        }

        #endregion

        #region Functions of Save with Crypto

        private static void saveArqId(List<ArqID> conexoes, string file = null)
        {
            var json = JsonConvert.SerializeObject(conexoes, Formatting.Indented);

            // A null file falls back to the default name. The list is always written as an array,
            // never as a single object.
            File.WriteAllText(Path.Combine(getDefaultCaminho(), file ?? getDefaultFileName()), json);
        }

        /// <summary>
        /// Reads the default file and always writes "ArqID.txt". The branch code becomes 0 for an
        /// employee with an empty Ide and the current branch otherwise.
        /// </summary>
        public static void saveLoginAutomatico(Funcionario funcionario)
        {
            var conexoes = listarConexoes();
            var conexaoSelecionada = conexoes.Find(i => i.Selected) ?? conexoes.FirstOrDefault(c => c.isDefault()) ?? conexoes.First();

            if (conexaoSelecionada.PasswordEncrypted.isNotEmpty())
                conexaoSelecionada.Password = "Crypto";

            conexaoSelecionada.Filial__Codigo = funcionario.Ide.isEmpty()
                ? 0
                : Login.get.Filial.Codigo;

            conexaoSelecionada.Funcionario__Ide = funcionario.Ide;
            conexaoSelecionada.Funcionario__Password = Crypto.Criptografar(funcionario.Senha);

            saveArqId(conexoes, "ArqID.txt");
        }

        /// <summary>
        /// Reads "ArqID.txt", the file saveLoginAutomatico writes.
        /// </summary>
        public static bool isValidLoginAutomatico() => getConexaoAtual("ArqID.txt").validCamposLoginAutomatico();

        /// <summary>
        /// The fallback is Selected, then the first profile, with no step for the Default profile.
        /// An empty list makes First() throw.
        /// </summary>
        public static ArqID getConexaoAtual(string file = null)
        {
            var conexoes = listarConexoes(file);
            var conexao = conexoes.Find(i => i.Selected) ?? conexoes.First();

            return conexao;
        }

        #endregion

        #region Functions Help

        /// <summary>
        /// Opens a real connection to the MibeVio catalog and runs SELECT 1. Any login or network
        /// failure reaches the caller as the original exception.
        /// </summary>
        public static void verificaConexao(ArqID arqID)
        {
            // The catalog is fixed and the password is passed as stored, so a profile whose
            // password holds the encryption marker would fail this check.
            var conexao = new System.Data.SqlClient.SqlConnectionStringBuilder
            {
                DataSource = arqID.DataSource,
                InitialCatalog = "MibeVio",
                UserID = arqID.User,
                Password = arqID.Password,
                ConnectTimeout = arqID.Timeout
            };

            var con = new System.Data.SqlClient.SqlConnection(conexao.ToString());

            try
            {

                using (con)
                {
                    con.Open();
                    using (var command = new System.Data.SqlClient.SqlCommand("SELECT 1", con))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                if (con.State != System.Data.ConnectionState.Closed)
                    con.Close();
            }
        }

        #endregion

    }
}
