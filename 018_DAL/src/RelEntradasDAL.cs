/*
 * Runs RelEntradas report queries on DbRepository's inherited select, join, where and groupby
 * fragments and its param list. Each of the three methods builds its SQL from those fragments.
 * When rows exist, it resolves ordinals once with its own tbl buildIndex variant, then fills one
 * RelEntradas per row, so select must carry the columns that variant expects. None of the methods
 * orders or pages the result.
 */
using DALCore.Databases;

using System.Collections.Generic;
using System.Linq;

using Entity.Reports;

namespace DAL
{
    public class RelEntradasDAL : DbRepository<RelEntradas, DataRecords.RelEntradasDR>
    {
        /// <summary>
        /// Contagem mapping over a plain filtered join; an empty result gives an empty list.
        /// </summary>
        public List<RelEntradas> listContagens()
        {
            var list = new List<RelEntradas>();

            try
            {
                string sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinContagem(dr);

                        while (dr.Read())
                            list.Add(tbl.fillJoinContagem(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Same SQL shape as listContagens, mapped with the JoinRelatorio pair instead.
        /// </summary>
        public List<RelEntradas> listJoinRelatorio()
        {
            var list = new List<RelEntradas>();

            try
            {
                string sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexJoinRelatorio(dr);

                        while (dr.Read())
                            list.Add(tbl.fillJoinRelatorio(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Adds GROUP BY, so groupby must be set and must cover every non-aggregated column in
        /// select. Each group becomes one row, mapped by the EntradaResumido pair.
        /// </summary>
        public List<RelEntradas> listEntreadaResumido()
        {
            var list = new List<RelEntradas>();

            try
            {
                string sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                WHERE " + where + @"
                                GROUP BY " + groupby;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexEntradaResumido(dr);

                        while (dr.Read())
                            list.Add(tbl.fillEntradaResumido(dr));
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
