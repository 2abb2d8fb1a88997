using System.Collections.Generic;
using DALCore.Databases;
using DAL.DataRecords.Reports;
using Entity.Reports;

namespace DAL.Reports
{
    /// <summary>
    /// The store credit reports: the statement of a customer's credit, and the balances.
    /// </summary>
    public class RelCreditoDAL : DbRepository<RelCreditos, RelCreditoDR>
    {
        public List<RelCreditos> listExtrato() => listJoinOrderBy(dr => tbl.buildIndex(dr), tbl.fill);
    }
}
