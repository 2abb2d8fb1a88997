using DALCore.Databases;
using DAL.DataRecords.Reports;
using Entity.Reports;

namespace DAL.Reports
{
    /// <summary>
    /// The commissions by product report; the BLL builds the query with DbRepository's members.
    /// </summary>
    public class RelComissoesPorProdutoDAL : DbRepository<RelComissoesPorProduto, RelComissoesPorProdutoDR>
    {
    }
}
