/*
 * Adds two inventory queries to the generic DbRepository for RelRegistroInventario, and both
 * return RelRegistroInventario items. One is grouped and uses the record's general index and fill.
 * The other is ungrouped and uses the InventarioByFilial pair.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity.Reports;
using System.Collections.Generic;

namespace DAL.Reports
{
    public class RelRegistroInventarioDAL : DbRepository<RelRegistroInventario, RelRegistroInventarioDR>
    {
        public List<RelRegistroInventario> listInventario()
        {
            List<RelRegistroInventario> list = new List<RelRegistroInventario>();
            try
            {
                // There is no ORDER BY, so this text does not fix the row order.
                var cmdText = $@"SELECT {select}
                                FROM {join}
                                WHERE {where}
                                GROUP BY {groupby}";
                using (var dr = DataWorker.db.executeQuery(cmdText, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // The general buildIndex and fill are used here, so any change to that
                        // pair also changes what this query returns.
                        tbl.buildIndex(dr);
                        while (dr.Read()) list.Add(tbl.fill(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        public List<RelRegistroInventario> listInventarioByFilial()
        {
            List<RelRegistroInventario> list = new List<RelRegistroInventario>();
            try
            {
                var cmdText = $@"SELECT {select}
                                FROM {join}
                                WHERE {where}";
                using (var dr = DataWorker.db.executeQuery(cmdText, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // The ByFilial index and fill must be used together, because mixing them
                        // with the general pair would read columns through lookups built for a
                        // different select.
                        tbl.buildIndexInventarioByFilial(dr);
                        while (dr.Read()) list.Add(tbl.fillInventarioByFilial(dr));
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
