/*
 * Reads a TEF status file into an ArquivoTEF_Resp_Status. Only the command, identification and
 * finalizer codes are stored, while the raw text of every line is kept.
 */
using Entity;
using Util;
using Util.Exceptions;
using Util.Extensions;
using System;
using System.IO;
using System.Text;

namespace BLL.Tef
{
    public class ArquivoStatusTefBLL
    {
        /// <summary>
        /// Requires an existing file path, since there is no in-memory string option here. Any
        /// failure is rethrown as ExceptionFP with a fixed message.
        /// </summary>
        public static ArquivoTEF_Resp_Status ler(string arquivo)
        {
            try
            {
                // Waits for the file to be released before opening it.
                Tool.aguardaLiberarArquivo(arquivo);
                ArquivoTEF_Resp_Status arq = new ArquivoTEF_Resp_Status();
                string[] linhasArquivo = new string[] { };
                linhasArquivo = System.IO.File.ReadAllLines(arquivo, Encoding.Default);

                foreach (string linha in linhasArquivo)
                {
                    if (linha.Length < 3)
                        continue;

                    // The value is taken from index 10 on, as in the response parser. For example,
                    // "001-000 = 77" gives "77". Other codes are ignored.
                    switch (linha.Substring(0, 3))
                    {
                        case "000":
                            arq.Comando_000000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "001":
                            arq.Identificacao_001000 = linha.Substring(10, linha.Length - 10);
                            break;
                        case "999":
                            arq.RegistroFinalizador_999999 = linha.Substring(10, linha.Length - 10);
                            break;
                    }
                    // Lines of at least three characters are appended to Arquivo, including lines
                    // with unrecognized codes.
                    arq.Arquivo += linha + Environment.NewLine;
                }
                return arq;
            }
            catch (Exception ex) { throw new ExceptionFP("Não foi possível ler o arquivo de status.", ex); }
        }
    }
}
