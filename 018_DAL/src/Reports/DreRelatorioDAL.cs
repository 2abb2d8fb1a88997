/*
 * Adds two list queries to the generic DbRepository for DreRelatorio. Each one builds SQL from the
 * inherited select, join and where fragments, plus orderby for one of them, and runs it with the
 * inherited param values. Each maps its rows through its own pair of index and fill methods on
 * tbl.
 */
using DALCore.Databases;
using DAL.DataRecords.Reports;
using Entity;
using Entity.Reports;
using System.Collections.Generic;

namespace DAL.Reports
{
    public class DreRelatorioDAL : DbRepository<DreRelatorio, DreRelatorioDR>
    {
        /// <summary>
        /// Returns Financeiro_Conta rows, not DreRelatorio; an empty result gives an empty list.
        /// </summary>
        public List<Financeiro_Conta> listByPlanoConta()
        {
            List<Financeiro_Conta> list = new List<Financeiro_Conta>();
            try
            {
                var cmdText = $@"SELECT {select} 
                                FROM {join}
                                WHERE {where}
                                ORDER BY {orderby}";
                using (var dr = DataWorker.db.executeQuery(cmdText, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // Column lookups are resolved once from the open reader, before the first
                        // Read, and then reused for every row.
                        tbl.buildIndexByPlanoConta(dr);
                        while (dr.Read()) list.Add(tbl.fillByPlanoConta(dr));
                    }
                }
            }
            catch
            {
                throw;
            }

            return list;
        }

        public List<DreRelatorioResultado> listResultadoBrutoDRE()
        {
            List<DreRelatorioResultado> list = new List<DreRelatorioResultado>();
            try
            {
                // There is no ORDER BY here, so rows come back in whatever order the database
                // returns them.
                var cmdText = $@"SELECT {select} 
                                FROM {join}
                                WHERE {where}";
                using (var dr = DataWorker.db.executeQuery(cmdText, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        tbl.buildIndexResultadoBrutoDRE(dr);
                        while (dr.Read()) list.Add(tbl.fillResultadoBrutoDRE(dr));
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
