/*
 * Adds listJoinMovimentoFinanceiro to the generic DbRepository for RelTicketMedio. It runs a
 * filtered, grouped and ordered query built from the inherited clause fragments and maps rows with
 * the record's general buildIndex and fill.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;
using Entity.Reports;
using System.Collections.Generic;

namespace DAL.Reports
{
    public class RelTicketMedioDAL : DbRepository<RelTicketMedio, RelTicketMedioDR>
    {
        public List<RelTicketMedio> listJoinMovimentoFinanceiro()
        {
            List<RelTicketMedio> list = new List<RelTicketMedio>();
            try
            {
                var cmdText = $@"SELECT {select}
                                FROM {join}
                                WHERE {where}
                                GROUP BY {groupby}
                                ORDER BY {orderby}";
                using (var dr = DataWorker.db.executeQuery(cmdText, param.ToArray()))
                {
                    if (dr.HasRows)
                    {
                        // The index is built once from the reader before the loop, and fill then
                        // reads each row through it.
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
    }
}
