using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;

namespace DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL
{
    /// <summary>
    /// classe responsavel pelos resultados da tela de resumo de movimentos do financeiro 
    /// </summary>
    public class ResumoDeMovimentoFinanceiroCaixaRelatorioDAL : DbRepository<ResumoDeMovimentosCaixaTotalizadorTipoMovimentacaoViewModel, ResumoDeMovimentosFinanceiroCaixaRelatorioDR>
    {

    }
}
