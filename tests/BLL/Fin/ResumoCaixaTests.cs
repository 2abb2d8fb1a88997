/*
 * Opens a register session with 100.00 as its opening balance and posts a 30.00 hand withdrawal
 * against it. It then asks the summary for today's totals by kind and its withdrawal list on the
 * logged branch, and checks that both figures come back.
 */
using System;
using System.Collections.Generic;
using BLL;
using BLL.Reports.FinanceiroRelatorioBLL.CaixaRelatorioBLL;
using DAL;
using Entity;
using Entity.Parameter.RelatorioParameter.Financeiro.CaixaRelatorioParameter;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Fin
{
    /// <summary>
    /// The register tab of the movement summary (ResumoDeMovimentosUI): the day's register
    /// movements totalled by kind, and the cash taken out by hand (withdrawals) listed.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ResumoCaixaTests
    {
        [Fact]
        public void the_register_tab_totals_the_kinds_and_lists_the_withdrawal()
        {
            // Random.Next(999) yields 0 to 998, so the branch code falls in 6000 to 6998, which
            // keeps this run's movements apart from those of earlier runs in the branch filter
            // below.
            var usuario = Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 6000 + new Random().Next(999));
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            // The register is saved first, so the session and the withdrawal below refer to a
            // stored row.
            var caixa = new Caixa { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Caixas", 1000, 99000), Nome = "CAIXA RESUMO" };
            new CaixaDAL().save(caixa);
            var sessao = new Financeiro_Caixa_Mov { Filial = Login.get.Filial.Codigo, CaixaObj = caixa, Abertura_UsuarioObj = usuario };
            // The 100.00 opening is expected back under the FUNDO_TROCO kind in the totals checked
            // below.
            Financeiro_Caixa_MovBLL.zerarCaixaEAbrirTransaction(false, sessao, 100.00m, "abertura");
            // Dinheiro is negative because cash leaves the register. The session Ide ties the row
            // to the session just opened.
            var sangria = new Financeiro_Caixa { Caixa__Codigo = caixa.Codigo, Caixa__Ide = caixa.Ide, Caixa_MovIde = sessao.Ide, Usuario_Caixa = usuario, Data = DateTime.Now,
                Tipo_Movimentacao = Financeiro_Caixa.TIPO_MOVIMENTACAO.CAIXA.toStringDescription(), Descricao = "SANGRIA", Dinheiro = -30.00m };
            // The branch is set on the Filial object after construction, so the report's branch
            // filter matches this row.
            sangria.Filial.Codigo = Login.get.Filial.Codigo;
            Financeiro_CaixaBLL.save(sangria);

            var parameter = new VendaMensalGraficoRelatorioParameter();
            // Both ends of the range are today, so only movements dated today are counted.
            parameter.ReportBase.DateRange = new DateRangeVr(DateTime.Today, DateTime.Today);
            parameter.ListFilialCodigo = new List<int> { Login.get.Filial.Codigo };
            var totais = ResumoDeMovimentosFinanceiroCaixaRelatorioBLL.listTipoMovimentacaoCaixaForResumoMovimentoCaixa(parameter);
            // Contains is used because other kinds may also be listed. Only these two sums, 100.00
            // and -30.00, are checked.
            Assert.Contains(totais, i => i.TipoMovimentacao == Financeiro_Caixa.TIPO_MOVIMENTACAO.FUNDO_TROCO.toStringDescription() && i.Total == 100.00m);
            Assert.Contains(totais, i => i.TipoMovimentacao == sangria.Tipo_Movimentacao && i.Total == -30.00m);
            // Single requires exactly one withdrawal for this branch today, which the random
            // branch code makes hold.
            var linha = Assert.Single(ResumoDeMovimentosFinanceiroCaixaRelatorioBLL.listSangriasForResumoMovimentoCaixa(parameter));
            Assert.Equal((caixa.Codigo, "SANGRIA", -30.00m), (linha.CaixaCodigo, linha.Descricao, linha.Valor));
        }
    }
}
