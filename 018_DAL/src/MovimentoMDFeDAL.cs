/*
 * Runs a joined query for MovimentoMDFe whose SELECT list, FROM/join text, WHERE text and
 * parameters all come from the caller. These are concatenated into one statement and executed
 * through the inherited db. tbl's join-movement index step runs once on the reader, and then each
 * row becomes one entity.
 */
using DALCore.Databases;
using System.Collections.Generic;
using Entity;
using DAL.DataRecords;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL
{
    public class MovimentoMDFeDAL :  DbRepository<MovimentoMDFe, MovimentoMDFeDR>
    {
        /// <summary>
        /// param must not be null because ToArray is called on it, while an empty list runs the
        /// query with no parameters. If no row matches, the result is an empty list, not null.
        /// </summary>
        public List<MovimentoMDFe> listJoinMovimentos(string select, string join, string where, List<SqlParameter> param)
        {
            var list = new List<MovimentoMDFe>();
            try
            {
                var sql = "SELECT "+select+" \r\n" +
                    "                    FROM " + join + "\r\n" +
                    "                    WHERE " + where;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexJoinMovimento(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillJoinMovimento(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
    }
}
