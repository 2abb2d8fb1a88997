/*
 * Runs each sales-by-customer kind through the result window over VendasPostadas' two posted
 * sales: CLIENTE A's 2 CAFE for 20 and CLIENTE B's BOLO and CAFE for 40. Before that, it saves an
 * authorised NF-e, numbers 76 and 77, for each sale. The parameters are filled as the window's
 * call methods fill them, including the values of combos left with nothing chosen. Yesterday is
 * then asked of the kinds, each of which must come back empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using Entity;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorClienteParameter;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using MibeVio.Comercial.RelatorioUIs;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The sales by customer report window (VendaClienteRelatorioUI): each of its report kinds, with
    /// the parameter its call methods fill, built by its result window (VendaClienteRelatorioUIResult);
    /// the second sale has an NF-e.
    /// </summary>
    [Collection("ArqID.txt")]
    public class VendaClienteRelatorioTests
    {
        [Fact]
        public void each_report_kind_lists_the_two_posted_sales_and_a_day_without_sales_lists_nothing()
        {
            var d = new VendasPostadas();
            // Each sale gets an NF-e row with status code 100; the by-NF kind reads these notes
            // and their numbers.
            foreach (var (venda, numero) in new[] { (d.Venda1, 76), (d.Venda2, 77) })
                new Movimento_NFeDAL().save(new Movimento_NFe { Ide = Guid.NewGuid(), Movimento__Ide = venda.Ide, Filial = d.Filial.Codigo, Modelo = 55, Serie = 1, Numero_Nota = numero, Codigo_Status = 100,
                    Data_Emissao = DateTime.Now, Data_Autorizacao = DateTime.Now });
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<VendaClienteRelatorioUIResult>;
            var operacoes = new List<Operacao> { d.Venda };
            // The window's mailing group combo starts on its empty group.
            var semGrupo = new Grupo_Mala_Direta { Codigo = 0, Nome = string.Empty };

            // One row per customer, ordered by name: one sale and 2 units each, for 20 and 40.
            var porCliente = VendasPostadas.linhas(rel(new VendaPorClienteRelatorioParameter(d.Filial, d.Hoje) { Operacao = operacoes, Ordem = VendaPorClienteRelatorioBaseParameter.ORDEM_REL_VENDA.NOME, GrupoCliente = semGrupo }),
                (VendaPorClienteRelatorio i) => (i.Cliente__Nome, i.QtdeVendas, i.Qtde, i.Valor));
            Assert.Equal(new[] { ("CLIENTE A", 1, 2m, 20m), ("CLIENTE B", 1, 2m, 40m) }, porCliente);

            // Ranked by "Valor", classed by value: CLIENTE B's 40.00 of 60.00 (66.7 %) is past A's 60,
            // where its share of the units (2 of 4, 50 %) is not.
            var abc = VendasPostadas.linhas(rel(new RelVendaPorClienteAbcParameter(d.Filial, d.Hoje) { Operacao = operacoes, OrdemRelatorioClienteAbc = RelVendaParameter.ORDEM_REL_VENDA_CLIENTE_ABC.VALOR, ClasseA = 60, ClasseB = 90 }),
                (RelVendaPorClienteAbc i) => (i.Cliente__Nome, i.ValorTotal, i.Classificacao));
            // Adding A's 20 brings the running share to 100 %, past ClasseB's 90, so A is class C;
            // rows come by value, largest first.
            Assert.Equal(new[] { ("CLIENTE B", 40m, "B"), ("CLIENTE A", 20m, "C") }, abc);

            // Fornecedor set to ClienteB limits the kind to B's lines: BOLO 30 and CAFE 10.
            var porProduto = VendasPostadas.linhas(rel(new RelVendaPorClienteProdutoParameter(d.Filial, d.Hoje) { Operacao = operacoes, Fornecedor = d.ClienteB }),
                (RelVendaPorClienteProdutoMovimento i) => (i.Cliente__Nome, i.Produto__Nome, i.Qtde, i.Valor));
            Assert.Equal(new[] { ("CLIENTE B", "BOLO", 1m, 30m), ("CLIENTE B", "CAFE", 1m, 10m) }, porProduto);

            // One row per sale, with its customer, sequence, units and total.
            var porMovimento = VendasPostadas.linhas(rel(new RelVendaPorClienteMovimentoParameter(d.Filial, d.Hoje) { Operacao = operacoes }),
                (RelVendaPorClienteProdutoMovimento i) => (i.Cliente__Nome, i.Sequencia, i.Qtde, i.Valor));
            Assert.Equal(new[] { ("CLIENTE A", d.Venda1.Sequencia, 2m, 20m), ("CLIENTE B", d.Venda2.Sequencia, 2m, 40m) }, porMovimento);

            // Its order combo left with no item chosen.
            var notas = VendasPostadas.impressas(VendasPostadas.report<VendaClienteRelatorioUIResult>(new RelClientesPorNFParameter(d.Filial, d.Hoje) { Operacao = operacoes, Ordem = (RelClientesPorNFParameter.ORDEM)(-1) }))
                .Select(i => ((long)i[0], (string)i[1], ((DateTime)i[2]).Date, (int)i[3], (int)i[4], (int)i[5], (decimal)i[6]));
            // The printed cells are cast to customer code, name, date, sequence, note number, a
            // count and total; sorting by the note number puts 76 (A) before 77 (B).
            Assert.Equal(new[] { (d.ClienteA.Codigo, "CLIENTE A", DateTime.Today, d.Venda1.Sequencia, 76, 1, 20m), (d.ClienteB.Codigo, "CLIENTE B", DateTime.Today, d.Venda2.Sequencia, 77, 1, 40m) },
                notas.OrderBy(i => i.Item5));

            // For yesterday the parameters carry only the dates and, for the first kind, the empty
            // group.
            Assert.Empty(rel(new VendaPorClienteRelatorioParameter(d.Filial, d.Ontem) { GrupoCliente = semGrupo }));
            Assert.Empty(rel(new RelVendaPorClienteProdutoParameter(d.Filial, d.Ontem)));
            Assert.Empty(rel(new RelVendaPorClienteMovimentoParameter(d.Filial, d.Ontem)));
            Assert.Empty(rel(new RelClientesPorNFParameter(d.Filial, d.Ontem)));
        }
    }
}
