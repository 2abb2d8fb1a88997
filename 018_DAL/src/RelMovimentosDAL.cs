/*
 * Lists RelMovimentos report rows from DbRepository's inherited select, join and where fragments
 * and its param list.
 */
using DALCore.Databases;

using System.Collections.Generic;
using System.Linq;

using Entity.Reports;

namespace DAL
{
    public class RelMovimentosDAL : DbRepository<RelMovimentos, DataRecords.RelMovimentosDR>
    {
        /// <summary>
        /// Resolves ordinals once with buildIndexMovimentos, then maps each row with
        /// fillMovimentos. With no ORDER BY, row order is left to the server, and no rows give an
        /// empty list.
        /// </summary>
        public List<RelMovimentos> listMovimentos()
        {
            var list = new List<RelMovimentos>();

            try
            {
                string sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexMovimentos(dr);

                        while (dr.Read())
                            list.Add(tbl.fillMovimentos(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

    }
}
