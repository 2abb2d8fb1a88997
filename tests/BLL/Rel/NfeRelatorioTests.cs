using System;
using System.Linq;
using DAL;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using MibeVio.Comercial.SaidaUIs;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The NF-e report window (NFe_ReportUI): its status combo sends Todas 0, Autorizadas 1 (the
    /// default) and Canceladas 2; the emitted notes, the notes by day and by kind of receipt, built by its result
    /// window (NFe_ReportUI_Result), over the two posted sales, the second with an authorised NF-e and
    /// the first with a cancelled one.
    /// </summary>
    [Collection("ArqID.txt")]
    public class NfeRelatorioTests
    {
        [Fact]
        public void the_status_the_window_sends_lists_the_authorised_or_the_cancelled_notes()
        {
            var d = new VendasPostadas();
            Movimento_NFe nota(Movimento venda, int numero, bool cancelado)
            {
                var n = new Movimento_NFe { Ide = Guid.NewGuid(), Movimento__Ide = venda.Ide, Filial = d.Filial.Codigo, Modelo = 55, Serie = 1, Numero_Nota = numero, Codigo_Status = 100,
                    Cancelado = cancelado, Data_Emissao = DateTime.Now, Data_Autorizacao = DateTime.Now };
                new Movimento_NFeDAL().save(n);
                venda.NFe_Identificador = n.Ide;
                new MovimentoDAL().update(venda);
                return n;
            }
            nota(d.Venda1, 76, true);
            nota(d.Venda2, 77, false);
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<NFe_ReportUI_Result>;
            var periodo = new DateRangeVr { Inicio = DateTime.Today, Final = DateTime.Today };
            RelNfeEmitidaParameter emitidas(int status) => new RelNfeEmitidaParameter { Filial = d.Filial, DataRange = periodo, TipoMovimento = Movimento.TIPO_MOVIMENTO.SAIDA,
                Modelo = 55, Status = status, TipoData = Movimento_NFe.TIPO_DATA_RELATORIO.Data_de_Cadastro_no_Sistema, OrderBy = "Numero" };

            // The emitted notes as the list prints them: after the date, the note's number, series, total and situation, no cell blank.
            var autorizada = VendasPostadas.impressas(VendasPostadas.report<NFe_ReportUI_Result>(emitidas(1))).Single();
            Assert.Equal(new object[] { 77, 1, 40m }, autorizada.Skip(1).Take(3));
            Assert.DoesNotContain(autorizada, v => string.IsNullOrEmpty(v?.ToString()));
            Assert.Equal(new[] { d.Venda1.Sequencia }, VendasPostadas.linhas(rel(emitidas(2)), (Movimento i) => i.Sequencia));
            Assert.Equal(2, rel(emitidas(0)).Count);

            // The notes by day (RelVendasPorRecebimentoBLL): the sale's total of the notes of the status sent.
            RelNfeProdutoDiarioParameter diario(int status) => new RelNfeProdutoDiarioParameter { Filial = d.Filial, DataRange = periodo, TipoMovimento = Movimento.TIPO_MOVIMENTO.SAIDA,
                Modelo = 55, Status = status, TipoData = Movimento_NFe.TIPO_DATA_RELATORIO.Data_de_Cadastro_no_Sistema };
            Assert.Equal(new[] { 40m }, VendasPostadas.linhas(rel(diario(1)), (RelVendasPorRecebimentoDiario i) => i.movTotalFinal));
            Assert.Equal(new[] { 20m }, VendasPostadas.linhas(rel(diario(2)), (RelVendasPorRecebimentoDiario i) => i.movTotalFinal));
            // The notes by kind of receipt (the status the window starts on): the day's figures per kind of payment.
            var porRecebimento = VendasPostadas.impressas(VendasPostadas.report<NFe_ReportUI_Result>(new RelNfePorTipoRecebimentoParameter { Filial = d.Filial, DataRange = periodo,
                TipoMovimento = Movimento.TIPO_MOVIMENTO.SAIDA, Modelo = 55, Status = 1, TipoData = Movimento_NFe.TIPO_DATA_RELATORIO.Data_de_Cadastro_no_Sistema }));
            Assert.Equal(new[] { new object[] { DateTime.Today, 40m, 0m, 0m, 0m, 0m, 0m, 0m, 40m } }, porRecebimento);
            // The Gourmet's XML bot (principal.genReportPorRecebimento) sends 3 for authorised notes.
            Assert.Equal(40m, global::BLL.Reports.RelVendasPorRecebimentoBLL.relatNFAutorizadas(new RelNfePorTipoRecebimentoParameter(d.Filial, periodo, Movimento.TIPO_MOVIMENTO.SAIDA,
                Movimento_NFe.MODELO.NFe, 3, Movimento_NFe.TIPO_DATA_RELATORIO.Data_de_Cadastro_no_Sistema) { SkipValidacao = true }).SelectMany(i => i.Total_Diario).Sum(i => i.Total_Dia));
        }

        /// <summary>
        /// The notes by CFOP (NFeReportSources, listVendasByCfop) carry the branch of
        /// the sale, not the line's CFOP.
        /// </summary>
        [Fact]
        public void the_notes_by_cfop_carry_the_branch_of_the_sale()
        {
            var d = new VendasPostadas();
            new FilialDAL().save(d.Filial);
            var n = new Movimento_NFe { Ide = Guid.NewGuid(), Movimento__Ide = d.Venda2.Ide, Filial = d.Filial.Codigo, Modelo = 55, Serie = 1, Numero_Nota = 79, Codigo_Status = 100,
                Data_Emissao = DateTime.Now, Data_Autorizacao = DateTime.Now };
            new Movimento_NFeDAL().save(n);
            d.Venda2.NFe_Identificador = n.Ide;
            new MovimentoDAL().update(d.Venda2);

            var linhas = global::BLL.MovimentoBLL.listVendasByCfop(new RelNfePorCfopParameter(d.Filial, d.Hoje, Movimento.TIPO_MOVIMENTO.SAIDA, Movimento_NFe.MODELO.NFe, 0,
                Movimento_NFe.TIPO_DATA_RELATORIO.DATA_VENDA));
            Assert.NotEmpty(linhas);
            Assert.All(linhas, i => Assert.Equal(d.Filial.Codigo, i.Filial.Codigo));
        }

        [Fact]
        public void the_accounting_bot_sends_a_voided_nfe_with_its_request_and_its_answer()
        {
            var d = new VendasPostadas();
            var n = new Movimento_NFe { Ide = Guid.NewGuid(), Movimento__Ide = d.Venda1.Ide, Filial = d.Filial.Codigo, Modelo = 55, Serie = 1, Numero_Nota = 78, Codigo_Status = 102, Inutilizada = true,
                Data_Emissao = DateTime.Now, XML_Inutilizada = "<inutNFe/>", XML_Retorno_Inutilizada = "<retInutNFe/>" };
            new Movimento_NFeDAL().save(n);
            d.Venda1.NFe_Identificador = n.Ide;
            new MovimentoDAL().update(d.Venda1);

            // BotXmlBLL's page, as the Bridge's accounting services send each voided note (its settings as saved by Bridge_ConfigUI).
            Login.get.Bridge = new global::Entity.Configs.Bridge_Config();
            var nota = global::BLL.BotXmlBLL.listNotasNotExported(d.Filial, d.Hoje, 1).NfeForIntegracao.Single();
            Assert.Equal("<inutNFe/><retInutNFe/>", nota.getXmlInutilizado());
        }
    }
}
