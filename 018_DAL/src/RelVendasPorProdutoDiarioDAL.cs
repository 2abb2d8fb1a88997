/*
 * Report repository for RelVendasPorProdutoDiario over RelVendasPorProdutoDiarioDR, adding no
 * members.
 */
using DALCore.Databases;


using Entity.Reports;

namespace DAL
{
    public class RelVendasPorProdutoDiarioDAL : DbRepository<RelVendasPorProdutoDiario, DataRecords.RelVendasPorProdutoDiarioDR>
    {
    }
}
