/*
 * Reads key data from SQL Server. One method derives a per-server identifier over its own
 * connection. The other composes a query from the inherited select, where and param members and
 * maps each row to an int, after tbl resolves the column ordinals.
 */
using DALCore.Databases;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DAL.DataRecords;
using Util.Extensions;
using Util;

namespace DAL
{
    public class KeysDAL : DbRepository<Keys, KeysDR>
    {
        public Guid getServerInstallationIde ()
        {
            // Stays Guid.Empty when no row matches, so callers get Guid.Empty instead of an
            // exception.
            var ide = Guid.Empty;
            using (SqlConnection con = new SqlConnection (ConnectionDAL.getCon ()))
            {
                try
                {
                    // HASHBYTES MD5 yields 16 bytes, the size of a UNIQUEIDENTIFIER, so the
                    // login's creation date, cast to text, becomes a GUID that stays fixed while
                    // that date does.
                    var query = "SELECT CAST(HASHBYTES('MD5', CAST(createdate AS varchar(50))) AS UNIQUEIDENTIFIER) AS 'Ide' FROM sys.syslogins WHERE sid = 0x010100000000000512000000";
                    var cmd = new SqlCommand (query, con);
                    con.Open ();
                    var result = cmd.ExecuteScalar ();
                    if (result != null) ide = result.toGuidObject ();
                }   
                catch
                {
                    throw;
                }
                finally
                {
                    con.Close();
                }
            }
            return ide;
        }

        public List<int> listFilialWithSerialWeb()
        {
            List<int> lst = new List<int>();
            // The cast to DataRecord<Keys> exposes TABLE_ALIAS for the FROM clause.
            string sqlCmd = "SELECT " + select + "\r\n"
                     + "                FROM " + ((DataRecord<Keys>)tbl).TABLE_ALIAS + "\r\n"
                     + "                WHERE " + where;
            using(SqlDataReader rd = DataWorker.db.executeQuery(sqlCmd, param.ToArray()))
            {
                if (rd.HasRows)
                {
                    // Resolves the column ordinals once, before the loop. On an empty result it is
                    // skipped and the list comes back empty.
                    tbl.buildIndexFilialWithSerialWeb(rd);
                    while (rd.Read())
                    {
                        lst.Add(tbl.fillFilialWithSerialWeb(rd));
                    }
                }
            }
            return lst;

        }
    }
}
