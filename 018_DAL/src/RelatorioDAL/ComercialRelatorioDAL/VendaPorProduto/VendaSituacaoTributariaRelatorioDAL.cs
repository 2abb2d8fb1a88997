/*
 * Pairs VendaSituacaoTributariaRelatorio with the fully named DALCore record
 * VendaSituacaoTributariaRelatorioDR through DbRepository, adding no members.
 */
using DALCore.Databases;
using Entity.Reports.ComercialRelatorio.VendaPorProdutoRelatorio;

namespace DAL.RelatorioDAL.ComercialRelatorioDAL.VendaPorProduto
{
    public class VendaSituacaoTributariaRelatorioDAL : DbRepository<VendaSituacaoTributariaRelatorio, DALCore.DataRecords.VendaSituacaoTributariaRelatorioDR>
    {
    }
}
