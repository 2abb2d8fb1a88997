/*
 * Lists RelVendasPorRecebimentoDiario report rows using DbRepository's inherited query fragments
 * and the default buildIndex/fill pair.
 */
using DALCore.Databases;

using System.Collections.Generic;
using System.Linq;

using Entity.Reports;

namespace DAL
{
    public class RelVendasPorRecebimentoDiarioDAL : DbRepository<RelVendasPorRecebimentoDiario, DataRecords.RelVendasPorRecebimentoDiarioDR>
    {
        public List<RelVendasPorRecebimentoDiario> listRelVendasPorRecebimentoDiario()
        {
            var list = new List<RelVendasPorRecebimentoDiario>();

            try
            {
                // No WHERE clause is built, so filtering happens only through having, applied
                // after grouping. groupby, having and orderby must all be set, or the SQL ends in
                // a bare keyword.
                string sql = @"SELECT " + select + @"
                                FROM " + join + @"
                                GROUP BY " + groupby + @"
                                HAVING " + having + @"
                                ORDER BY " + orderby;

                using (var dr = db.executeQuery(sql, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // Ordinals resolved once here, before the loop, are reused by tbl.fill for
                        // every row.
                        tbl.buildIndex(dr);

                        while (dr.Read())
                        {
                            RelVendasPorRecebimentoDiario obj = new RelVendasPorRecebimentoDiario();
                            obj = tbl.fill(dr);
                            list.Add(obj);
                        }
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
