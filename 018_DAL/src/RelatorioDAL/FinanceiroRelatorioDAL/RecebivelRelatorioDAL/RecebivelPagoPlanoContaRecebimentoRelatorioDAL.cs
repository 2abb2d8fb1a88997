using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.RecebivelRelatorioDR;
using Entity.Reports.FinanceiroRelatorios.RecebivelRelatorio;

namespace DAL.RelatorioDAL.FinanceiroRelatorioDAL.RecebivelRelatorioDAL
{
    /// <summary>
    /// Responsavel as consultas da tela relatorio de Recebivel Pago
    /// </summary>
    public class RecebivelPagoPlanoContaRecebimentoRelatorioDAL : DbRepository<RecebivelPagoPlanoContaRecebimentoRelatorio, RecebivelPagoPlanoContaRecebimentoRelatorioDR>
    {
    }
}
