using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;

namespace DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL
{
    /// <summary>
    /// Responsavel as consultas da tela relatorio de Caixa do Site
    /// </summary>
    public class ResumoDeMovimentosRelatorioDAL : DbRepository<ResumoDeMovimentosVendasViewModel, ResumoDeMovimentosRelatorioDR>
    {

    }
}
