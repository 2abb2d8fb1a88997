/*
 * Fetches at most one Movimento_Mesa joined with its table data by applying TOP(1) to the
 * inherited select, join, where and param members. When no row matches, it returns a new, empty
 * Movimento_Mesa rather than null.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;
using System.Data.SqlClient;

namespace DAL
{
    public class Movimento_MesaDAL : DbRepository<Movimento_Mesa, Movimento_MesaDR>
    {
        public Movimento_Mesa getFirstJoinWithMesa()
        {
            var entity = new Movimento_Mesa();
            try
            {
                var sql = @"SELECT TOP(1) "+select+ @"
                    FROM " + join + @"
                    WHERE " + where;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        // The single row is read before buildIndexJoinWithMesa runs, which
                        // reverses the order used by the list methods, and only that row is
                        // filled.
                        reader.Read();
                        tbl.buildIndexJoinWithMesa(reader);
                        entity = tbl.fillJoinWithMesa(reader);
                    }
                }
            }
            catch { throw; }
            return entity;
        }
    }
}
