using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.ComercialRelatorioDR.GraficoRelatorioDR;
using Entity.Reports.ComercialRelatorio.GraficoRelatorio;


namespace DAL.RelatorioDAL.ComercialRelatorioDAL.GraficoRelatorioDAL
{
    /// <summary>
    /// class responsavel pelas querys da tela de relatorio VendasPorHora
    /// </summary>
    public class VendaPorHoraRelatorioDAL : DbRepository<VendaPorHoraRelatorio, VendaPorHoraRelatorioDR>
    {
    }
}
