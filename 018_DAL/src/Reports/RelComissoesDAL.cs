/*
 * Adds listComissoesPorProduto to the generic DbRepository for RelComissoes. It builds SQL from
 * all five inherited clause fragments and maps each row with the record's per-product index and
 * fill methods.
 */
using DALCore.Databases;
using DAL.DataRecords.Reports;
using Entity.Reports;
using System.Collections.Generic;

namespace DAL.Reports
{
    public class RelComissoesDAL : DbRepository<RelComissoes, RelComissoesDR>
    {
        public List<RelComissoes> listComissoesPorProduto()
        {
            List<RelComissoes> list = new List<RelComissoes>();
            try
            {
                // Each keyword is always followed by its fragment, so all five fragments must be
                // filled in before this call.
                var cmdText = $@"SELECT {select}
                                FROM {join}
                                WHERE {where} 
                                GROUP BY {groupby}
                                ORDER BY {orderby}";
                using (var dr = DataWorker.db.executeQuery(cmdText, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexComissoesPorProduto(dr);
                        while (dr.Read()) list.Add(tbl.fillComissoesPorProduto(dr));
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
