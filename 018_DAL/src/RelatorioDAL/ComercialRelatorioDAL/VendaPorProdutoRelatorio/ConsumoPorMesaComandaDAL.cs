/*
 * Pairs ConsumoPorMesaComandaRelatorio with ConsumoPorMesaComandaRelatorioDR through DbRepository
 * and declares no members, so all query behavior comes from the base.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaPorProdutoDR;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;

namespace DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorProdutoRelatorio
{
    public class ConsumoPorMesaComandaDAL : DbRepository<ConsumoPorMesaComandaRelatorio, ConsumoPorMesaComandaRelatorioDR>
    {
    }
}
