/*
 * Reads the code of each row of the Filial table into a new Filial, one per row, in the order the
 * server returns them. Only Codigo is filled, and each call opens and closes its own connection.
 */
using System.Collections.Generic;
using System.Data.SqlClient;
using Entity;

namespace UpdateAutomatic.DAL
{
    public class Filial_UADAL
    {
        /// <summary>
        /// Every branch, with its code.
        /// </summary>
        public static List<Filial> listAll()
        {
            List<Filial> filiais = new List<Filial>();
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand("SELECT Codigo FROM Filial", con))
            {
                con.Open();
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                    while (dataReader.Read())
                        filiais.Add(new Filial { Codigo = dataReader.GetInt32(0) });
            }
            return filiais;
        }
    }
}
