/*
 * Adds listVendasProdutos to the generic DbRepository for RelVendas. It runs a filtered and
 * grouped query built from the inherited fragments with the inherited param values, and maps rows
 * through the record's VendasProduto index and fill.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;
using Entity.Reports;
using System.Collections.Generic;

namespace DAL.Reports
{
    public class RelVendasDAL : DbRepository<RelVendas, RelVendasDR>
    {
        public List<RelVendas> listVendasProdutos()
        {
            List<RelVendas> list = new List<RelVendas>();
            try
            {
                // There is no ORDER BY, so rows come back in no set order.
                var cmdText = $@"SELECT {select}
                                FROM {join}
                                WHERE {where}
                                GROUP BY {groupby}";
                using (var dr = DataWorker.db.executeQuery(cmdText, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexVendasProduto(dr);
                        while (dr.Read()) list.Add(tbl.fillVendasProduto(dr));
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
