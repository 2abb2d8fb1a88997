/*
 * Pairs RelVendasPorRecebimentoDiario with VendaPorRecebimentoDR in DbRepository; it adds no
 * members, so its behavior is inherited.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaPorProdutoDR;
using Entity.Reports;

namespace DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorProduto
{
    public class VendaPorRecebimentoDAL : DbRepository<RelVendasPorRecebimentoDiario, VendaPorRecebimentoDR>
    {
    }
}
