/*
 * Pairs the view model DetalhamentoCampoOutrosViewModel, rather than a report entity, with
 * DetalhamentoCampoOutrosDR through DbRepository, adding no members.
 */
using DALCore.Databases;
using DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;

namespace DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL
{
    public class DetalhamentoCampoOutrosDAL : DbRepository<DetalhamentoCampoOutrosViewModel, DetalhamentoCampoOutrosDR>
    {

    }
}
