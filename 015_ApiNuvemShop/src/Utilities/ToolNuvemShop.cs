using Entity;
using System;
using System.IO;
using Util;

namespace ApiNuvemShop.Utilities
{
    /// <summary>
    /// Appends request/response pairs to a per-day text file under log\NuvemShop. This runs only in
    /// verbose mode.
    /// </summary>
    public class ToolNuvemShop
    {
        public static void saveLogRequest(string url, string request, string response)
        {
            if (!Login.get.VerboseMode)
                return;

			// Any failure while writing the log is swallowed, so logging can never interrupt an
			// API call.
			try
			{
				var folder = AppDomain.CurrentDomain.BaseDirectory + "\\log\\NuvemShop";
				Tool.createDirectory(folder);

				// Abrir um arquivo para adicionar informações.
				using (FileStream fs = File.Open(folder + "\\" + DateTime.Now.Date.ToString("yyyyMMdd") + ".txt", FileMode.Append))
				using (StreamWriter sw = new StreamWriter(fs))
				{
					// Escrever no final do arquivo.
					sw.WriteLine(string.Format("DATA: {0}{1}URL: {2}{3}REQUEST: {4}{5}RESPONSE: {6}{7}", DateTime.Now, Environment.NewLine, url, Environment.NewLine, request, Environment.NewLine, response, Environment.NewLine));
				}
			}
			catch { } // BUG CORRIGIDO - Erro ao gerar Log de Requisição ao NuvemShop por falta de permissão de gravação na pasta. 16/03/2021
        }
    }
}
