using DALCore.Databases;
using DAL.DataRecords;
using Entity.Reports;

namespace DAL.Reports
{
    /// <summary>
    /// The invoices by customer report; the BLL builds the query with DbRepository's members.
    /// </summary>
    public class RelNfPorClientesDAL : DbRepository<RelNfPorClientes, RelNFPorClientesDR>
    {
    }
}
