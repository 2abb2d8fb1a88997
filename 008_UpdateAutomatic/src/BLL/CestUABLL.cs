using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Entity;

namespace UpdateAutomatic.BLL
{
    /// <summary>
    /// Loads the CEST codes into the Cest table as step 6 makes it, from the file that the CEST import
    /// of the program reads (Codigo;NCM;Nome;Inativo, a header line first).
    /// </summary>
    public class CestUABLL
    {
        private const string UrlImport = "http://downloads.example/files/cest.csv";

        /// <summary>
        /// The data lines of the file, without its header.
        /// </summary>
        public static string[] GetCSV()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(UrlImport);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader streamReader = new StreamReader(response.GetResponseStream()))
                return streamReader.ReadToEnd().Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray();
        }

        /// <summary>
        /// One line: the code (zero-padded to 7 digits) is added, or updated with the line's name
        /// and state; a code on several lines keeps each NCM, separated by ";".
        /// </summary>
        public static void importCEST(string linha)
        {
            string[] campos = new Regex(@";(?=(?:[^""]*""[^""]*"")*(?![^""]*""))").Split(linha);

            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand(
                @"IF EXISTS(SELECT * FROM Cest WHERE Codigo = @Codigo)
                    UPDATE Cest SET NCM = CASE WHEN NCM = '' THEN @NCM WHEN CHARINDEX(';' + @NCM + ';', ';' + NCM + ';') > 0 THEN NCM ELSE NCM + ';' + @NCM END,
                        Nome = @Nome, Inativo = @Inativo, Data_Alteracao = GETDATE()
                    WHERE Codigo = @Codigo
                  ELSE
                    INSERT INTO Cest (Ide, Codigo, NCM, Nome, Inativo, Data_Alteracao) VALUES (NEWID(), @Codigo, @NCM, @Nome, @Inativo, GETDATE())", con))
            {
                cmd.Parameters.AddWithValue("@Codigo", campos[0].PadLeft(7, '0'));
                cmd.Parameters.AddWithValue("@NCM", campos.Length > 1 ? campos[1] : string.Empty);
                cmd.Parameters.AddWithValue("@Nome", campos.Length > 2 ? campos[2].Trim('"') : string.Empty);
                cmd.Parameters.AddWithValue("@Inativo", campos.Length > 3 && campos[3].Equals("1"));
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
