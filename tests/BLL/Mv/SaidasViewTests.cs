using System;
using System.Linq;
using BLL;
using Entity;
using Util.Enumerators;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The sales list (Saidas_View): its search (callBuscar, then FetchRowsAsync's listAll) with
    /// the dates its editors hold, today at opening; for a kind with a time, as changeMaskDate
    /// leaves them (the WPF editors don't run here).
    /// </summary>
    [Collection("ArqID.txt")]
    public class SaidasViewTests
    {
        [Fact]
        public void each_date_kind_lists_the_sales_of_the_days_chosen()
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var ontem = d.Venda1;
            ontem.Data = ontem.Data.AddDays(-1);
            ontem.Efetivado_Data = ontem.Efetivado_Data.AddDays(-1);
            new global::DAL.MovimentoDAL().save(ontem);
            var pendente = MovimentoDados.movimento(d.Venda, (d.Cafe, 1m, 10m));
            pendente.Cli_For = d.ClienteA;
            pendente.Sequencia = MovimentoDados.codigo();
            pendente = MovimentoBLL.saveTransaction(pendente, validarEstoque: false);

            Guid[] busca(TipoData tipo, DateTime inicio)
            {
                var p = new global::Entity.Parameter.SaidasViewSuperBuscaParameter { TipoVisualizacaoMovimento = Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida, TipoData = tipo };
                p.ConfigFields = global::BLL.Configs.MovimentoConfigBLL.get(global::Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.SAIDAS_VIEW);
                bool comHora = tipo == TipoData.MovimentoIntegracao || tipo == TipoData.Cadastro;
                (p.DateRange.StartDate, p.DateRange.EndDate) = (inicio, comHora ? DateTime.Today.endOfDay() : DateTime.Today);
                return MovimentoBLL.listAll(p).Select(i => i.Ide).OrderBy(i => i).ToArray();
            }
            Guid[] ides(params Movimento[] m) => m.Select(i => i.Ide).OrderBy(i => i).ToArray();
            Assert.Equal(ides(d.Venda2, pendente), busca(TipoData.Data, DateTime.Today));
            Assert.Equal(ides(ontem, d.Venda2, pendente), busca(TipoData.Data, DateTime.Today.AddDays(-1)));
            Assert.Equal(ides(d.Venda2, pendente), busca(TipoData.DataHora, DateTime.Today));
            Assert.Equal(ides(d.Venda2), busca(TipoData.DataHoraEfetivado, DateTime.Today));
        }

        /// <summary>
        /// "Busca avançada" (fillParameterForSuperbusca; OrdemServicoView's twin alike) for
        /// yesterday: the end editor as changeMaskDate leaves it, moved to the last second of its
        /// day; the dialog hands the dates back as they are.
        /// </summary>
        [Theory]
        [InlineData(TipoData.Data)]
        [InlineData(TipoData.DataHora)]
        [InlineData(TipoData.DataHoraEfetivado)]
        public void busca_avancada_for_one_day_by_each_kind_lists_that_days_sales(TipoData tipo)
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var ontem = d.Venda1;
            ontem.Data = ontem.Data.AddDays(-1);
            ontem.Efetivado_Data = ontem.Efetivado_Data.AddDays(-1);
            new global::DAL.MovimentoDAL().save(ontem);
            var p = new global::Entity.Parameter.SaidasViewSuperBuscaParameter { TipoVisualizacaoMovimento = Movimento.TIPO_TRATAMENTO_MOVIMENTO.Saida, TipoData = tipo };
            p.ConfigFields = global::BLL.Configs.MovimentoConfigBLL.get(global::Entity.Configs.MovimentoConfig.WINDOWS_MOVIMENTO_CONFIG.SAIDAS_VIEW);
            var fim = tipo == TipoData.MovimentoIntegracao || tipo == TipoData.Cadastro ? DateTime.Today.AddDays(-1).endOfDay() : DateTime.Today.AddDays(-1);
            (p.DateRange.StartDate, p.DateRange.EndDate) = (DateTime.Today.AddDays(-1), fim.Date.AddDays(1).AddSeconds(-1));
            Assert.Equal(new[] { ontem.Ide }, MovimentoBLL.listAll(p).Select(i => i.Ide));
        }

        /// <summary>
        /// The MDF-e window's "Documentos" search (callSearchMovNF) for yesterday by each kind of
        /// its date combo, the editors as changeMaskDate leaves them.
        /// </summary>
        [Theory]
        [InlineData(TipoData.Data)]
        [InlineData(TipoData.DataHora)]
        [InlineData(TipoData.DataHoraEfetivado)]
        public void the_mdfe_documents_search_by_each_kind_lists_the_sales_of_the_days_chosen(TipoData tipo)
        {
            var d = new Tests.BLL.Rel.VendasPostadas();
            var ontem = d.Venda1;
            ontem.Data = ontem.Data.AddDays(-1);
            ontem.Efetivado_Data = ontem.Efetivado_Data.AddDays(-1);
            new global::DAL.MovimentoDAL().save(ontem);
            var fim = tipo == TipoData.MovimentoIntegracao || tipo == TipoData.Cadastro ? DateTime.Today.AddDays(-1).endOfDay() : DateTime.Today.AddDays(-1);
            Assert.Equal(new[] { ontem.Ide }, MovimentoBLL.listSearchMovByMDFe((int)tipo, DateTime.Today.AddDays(-1), fim, 0, 0, 0, "").Select(i => i.Ide));
        }
    }
}
