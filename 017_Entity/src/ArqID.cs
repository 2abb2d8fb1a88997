/*
 * Loads connection settings from a text file in the application's base directory. convertToArqId
 * accepts three layouts: a JSON list, a single JSON object, or an older layout where each value
 * sits on a fixed line. The old layout is parsed by position and at once rewritten over the same
 * file as indented JSON, so later reads take a JSON branch. readArqID keeps the file name in a
 * thread-static field while parsing, so that the rewrite goes to the file that was read. Employee
 * passwords stay encrypted in the file and are decrypted in memory.
 */
namespace Entity {
   using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using Newtonsoft.Json;
   using Entity.Enumerators;
   using Entity.Enumerators.CommonEnumerators;
   using Util;
   using Util.Enumerators;
   using Util.Extensions;
   using System.Reflection;

   public class ArqID : ArqIDCore {

      #region "Construtores"

      public ArqID()
            : base() {
      }

      #endregion

      #region "Static"

      static public string getArqIdDataSource() {
         var arqID = readArqID();
         return arqID.DataSource;
      }

      /// <summary>
      /// Switches the shared Connection singleton to bridge, so that getArqIdFileName yields the
      /// server file, and reads that file. The finally block then restores the previous connection
      /// type. Any type other than LOCAL is restored as bridge. Any failure returns an empty
      /// string.
      /// </summary>
      static public string getArqIdServidorDataSource() {
         string retorno = String.Empty;
         var tipoConnectionAtual = Connection.Instance.getTipoConnection();
         try {
            Connection.Instance.changeToBridge();
            var arqID = readArqID();
            retorno = arqID.DataSource;
         } catch {
            retorno = string.Empty;
         } finally {
            if (tipoConnectionAtual.Equals(TipoConnection.LOCAL))
               Connection.Instance.changeToLocal();
            else
               Connection.Instance.changeToBridge();
         }

         return retorno;
      }

      static public int getArqIDTimeout() {
         var arqID = readArqID();
         return arqID.Timeout;
      }

      /// <summary>
      /// The file chosen depends on the current connection type, so switching the connection
      /// changes which file readArqID opens.
      /// </summary>
      static public String getArqIdFileName() {
         return Connection.isLocal() ? "ArqID.txt" : "ArqIDServidor.txt";
      }

      /// <summary>
      /// This is ThreadStatic so parses on different threads do not see each other's file name. It
      /// is null outside readArqID.
      /// </summary>
      [ThreadStatic]
      static private string arqIdFileNameLido;

      static public ArqID readArqID(string fileName = "") {

         // A web service resolves files from the AppDomain base directory, anything else from the
         // folder of the executing assembly.
         var localBin = Login.get.isWebService ? AppDomain.CurrentDomain.BaseDirectory : Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

         if (fileName.isEmpty())
            fileName = getArqIdFileName();

         // This read happens before the try, so a missing file surfaces as the IO exception
         // itself, not as "ArqId inválido".
         string[] arq = File.ReadAllLines(Path.Combine(localBin, fileName));
         ArqID arqID;
         arqIdFileNameLido = fileName;
         try {
            // The try/finally clears the recorded name even when parsing throws.
            arqID = convertToArqId(arq);
         } finally {
            arqIdFileNameLido = null;
         }

         return arqID;
      }

      /// <summary>
      /// Every exception raised inside, including JSON errors, missing lines and failures while
      /// rewriting the old layout, is replaced by a plain Exception("ArqId inválido").
      /// </summary>
      static public ArqID convertToArqId(String[] arqlinha, String connectionNameSelected = null) {
         string arqLinhaToStringFormat;
         ArqID arqID;

         try {
            arqLinhaToStringFormat = arqlinha.join("");

            if (ArqIDCore.isJsonList(arqlinha)) {
               var listArqID = JsonConvert.DeserializeObject<List<ArqID>>(arqLinhaToStringFormat);

               // Picks the first entry flagged Selected, then the first for which isDefault() is
               // true, then the first entry. On an empty list, First throws, and the outer catch
               // turns that into "ArqId inválido".
               var itemSelected = listArqID.Find(i => i.Selected) ??
                  listArqID.FirstOrDefault(c => c.isDefault()) ??
                  listArqID.First();

               var retorno = itemSelected;

               if (retorno == null)
                  throw new Exception("ArqId inválido");

               // A positive custom timeout from Login overrides the file value. For example, a
               // custom value of 60 and a file value of 30 give 60; a custom value of 0 keeps 30.
               retorno.Timeout = Login.get.CustomConnectionTimeOut.isGreaterThanZero() ? Login.get.CustomConnectionTimeOut : retorno.Timeout;
               retorno.Funcionario__Password = Crypto.Descriptografar(retorno.Funcionario__Password);

               retorno.setPassword();

               arqID = retorno;
            } else if (ArqIDCore.isJson(arqlinha))  {
               var ret = JsonConvert.DeserializeObject<ArqID>(arqLinhaToStringFormat);
               ret.Timeout = Login.get.CustomConnectionTimeOut.isGreaterThanZero() ? Login.get.CustomConnectionTimeOut : ret.Timeout;
               ret.Funcionario__Password = Crypto.Descriptografar(ret.Funcionario__Password);
               ret.setPassword();
               arqID = ret;
            } else {
               // Neither JSON form was detected, so the lines are read as the positional layout.
               arqID = fillArqIdOldFormatAndSaveNewFormat(arqlinha);
            }
         } catch {
            throw new Exception("ArqId inválido");
         }

         return arqID;
      }

      static private ArqID fillArqIdOldFormatAndSaveNewFormat(string[] arqlinha) {
         ArqID arqIdResposta = new ArqID();

         // For a local database, the data-source line holds two parts separated by ';'. For
         // example, "a;b=c" gives DataSource "a" and AttachFile "c".
         if (ArqIDCore.isLocalDB(arqlinha[(Int32)ArqIdLinhaEnumerator.DataSource])) {
            arqIdResposta.DataSource = arqlinha[(Int32)ArqIdLinhaEnumerator.DataSource].Split(';')[0];
            arqIdResposta.AttachFile = arqlinha[(Int32)ArqIdLinhaEnumerator.DataSource].Split(';')[1].Split('=')[1];
         } else {
            arqIdResposta.DataSource = arqlinha[(Int32)ArqIdLinhaEnumerator.DataSource];
            arqIdResposta.User = arqlinha[(Int32)ArqIdLinhaEnumerator.User];
            // When the password line is literally "Crypto", the real password is on the
            // PasswordEncrypted line. It is decrypted, and the encrypted text is also kept.
            if (arqlinha[(Int32)ArqIdLinhaEnumerator.Password].Equals("Crypto")) {
               arqIdResposta.Password = Crypto.Descriptografar(arqlinha[(Int32)ArqIdLinhaEnumerator.PasswordEncrypted]);
               arqIdResposta.PasswordEncrypted = arqlinha[(Int32)ArqIdLinhaEnumerator.PasswordEncrypted];
            } else {
               arqIdResposta.Password = arqlinha[(Int32)ArqIdLinhaEnumerator.Password].ToString();
            }

            // The branch and employee lines are optional. They are read only when the line at the
            // Funcionario__Password position exists.
            if (arqlinha.Length > (Int32)ArqIdLinhaEnumerator.Funcionario__Password) {
               arqIdResposta.Filial__Codigo = arqlinha[(Int32)ArqIdLinhaEnumerator.Filial__Codigo].toInt();
               arqIdResposta.Funcionario__Ide = arqlinha[(Int32)ArqIdLinhaEnumerator.Funcionario__Ide].toGuid();
               arqIdResposta.Funcionario__Password = Crypto.Descriptografar(arqlinha[(Int32)ArqIdLinhaEnumerator.Funcionario__Password].toString());
            }
         }

         // A non-local source always reads the TimeOut line, and a missing line ends as "ArqId
         // inválido". A local source reads it only when present and otherwise keeps the
         // constructor's value.
         if (!ArqIDCore.isLocalDB(arqlinha[(Int32)ArqIdLinhaEnumerator.DataSource]) || arqlinha.Length > (Int32)ArqIdLinhaEnumerator.TimeOut)
            arqIdResposta.Timeout = arqlinha[(Int32)ArqIdLinhaEnumerator.TimeOut].toInt();

         // Writes to the fileName that was read, or to the file name for the current connection
         // type when the lines did not come from readArqID.
         var funcionarioPassword = arqIdResposta.Funcionario__Password;
         // The encrypted employee password from the file is put back before saving, so the JSON
         // keeps it encrypted, as the JSON branches expect on read. The decrypted value is
         // restored right after.
         if (!ArqIDCore.isLocalDB(arqlinha[(Int32)ArqIdLinhaEnumerator.DataSource]) && arqlinha.Length > (Int32)ArqIdLinhaEnumerator.Funcionario__Password)
            arqIdResposta.Funcionario__Password = arqlinha[(Int32)ArqIdLinhaEnumerator.Funcionario__Password].toString();
         saveArqId(arqIdResposta, String.IsNullOrEmpty(arqIdFileNameLido) ? getArqIdFileName() : arqIdFileNameLido);
         arqIdResposta.Funcionario__Password = funcionarioPassword;

         return arqIdResposta;
      }

      /// <summary>
      /// FileMode.Truncate requires an existing file, which holds for a name that was just read.
      /// The whole object is written as indented JSON.
      /// </summary>
      static private void saveArqId(ArqID arq, String fileName) {
         var localBin = Login.get.isWebService ? AppDomain.CurrentDomain.BaseDirectory : Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
         FileStream arqStream = new FileStream(Path.Combine(localBin, fileName), FileMode.Truncate, FileAccess.Write);

         StreamWriter arqStreamWriter = new StreamWriter(arqStream);
         String arqJson = JsonConvert.SerializeObject(arq, Formatting.Indented);

         arqStreamWriter.Write(arqJson);

         arqStreamWriter.Close();
         arqStream.Close();
      }

      /// <summary>
      /// True only when the branch code, employee Ide and employee password are all set. An
      /// old-layout file without the optional lines therefore gives false.
      /// </summary>
      public Boolean validCamposLoginAutomatico() {
         return this.Filial__Codigo.isNotZero() &&
            this.Funcionario__Ide.isNotEmpty() &&
            this.Funcionario__Password.isNotEmpty();
      }

        #endregion "Static"

        /// <summary>
        /// Applies the same "Crypto" rule as the old-layout parse, but to a list of lines.
        /// </summary>
        static public String getPasswordArqId(List<String> arqLinha) {
            return arqLinha[(Int32)ArqIdLinhaEnumerator.Password].Equals("Crypto") ?
               Crypto.Descriptografar(arqLinha[(Int32)ArqIdLinhaEnumerator.PasswordEncrypted].ToString()) :
               arqLinha[(Int32)ArqIdLinhaEnumerator.Password];
        }
    }
}
