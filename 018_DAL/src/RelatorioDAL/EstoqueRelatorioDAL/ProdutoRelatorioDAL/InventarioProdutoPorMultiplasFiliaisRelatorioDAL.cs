/*
 * Pairs InventarioProdutoPorMultiplasFiliaisRelatorio with
 * InventarioProdutoPorMultiplasFiliaisRelatorioDR through DbRepository and declares no members, so
 * all query behavior is inherited.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.EstoqueRelatorioDR.ProdutoRelatorioDR;
using Entity.Reports.EstoqueRelatorio.ProdutoRelatorio;

namespace DAL.RelatorioDAL.EstoqueRelatorioDAL.ProdutoRelatorioDAL
{
    public class InventarioProdutoPorMultiplasFiliaisRelatorioDAL : DbRepository<InventarioProdutoPorMultiplasFiliaisRelatorio, InventarioProdutoPorMultiplasFiliaisRelatorioDR>
    {
    }
}
