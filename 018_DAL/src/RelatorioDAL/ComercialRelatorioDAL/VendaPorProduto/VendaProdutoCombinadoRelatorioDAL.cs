/*
 * Pairs VendaProdutoCombinadoRelatorio with VendaProdutoCombinadoRelatorioDR through DbRepository
 * and declares no members, so every query is inherited.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.VendaPorProdutoDR;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;

namespace DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorProduto
{
    public class VendaProdutoCombinadoRelatorioDAL : DbRepository<VendaProdutoCombinadoRelatorio, VendaProdutoCombinadoRelatorioDR>
    {
    }
}
