/*
 * An end-to-end xUnit test of loan measurement. It saves a customer and two loans, then settles
 * them partly, leaving one unit still lent. It lists the measurement grid for an 8-day period,
 * saves the measurement, and checks its note, the printed rows and the day's settlement search
 * against the same expected lines. The class sits in the "ArqID.txt" collection, so xUnit does not
 * run it in parallel with the other tests of that collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using BLL;
using BLL.Reports;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using MibeVio.Comercial.RelatorioUIs.AcertoEmprestimoUIs.MedicoesEmprestimoUIs;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The loan measurement (MedicaoUI): two loans of the customer settled today (AcertoEmprestimoUI),
    /// one of them with a unit still lent; the period typed (its end at 23:59:59), Prosseguir,
    /// Gravar and Imprimir (MedicoesEmprestimoNotaRelatorioPrint).
    /// </summary>
    [Collection("ArqID.txt")]
    public class MedicaoTests
    {
        [Fact]
        public void the_measurement_bills_the_settled_and_pending_quantities_for_their_days_and_prints_them()
        {
            // The superuser returned here later serves as the seller of the generated movements
            // and as the settling user.
            var vendedor = Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            // Machine name, MAC and app version are set on Login.get before any of the saves
            // below.
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CLIENTE MEDICAO" };
            new global::DAL.Cli_ForDAL().save(cliente);
            var emprestimo = MovimentoDados.operacao("EMPRESTIMO", "S", Operacao.TIPO.EMPRESTIMO_SAIDA);
            // The item-entry mode goes to addItemForSaida as its description string, not as the
            // enum value.
            string novo = global::Entity.Configs.Saida_Config.TIPO_LANCA_ITEM.INCLUIR_NOVO.toStringDescription();
            // Each tuple becomes a loan of its own: Item1 is the product, Item2 the quantity and
            // Item3 the unit price passed as valorCampanha, giving 5 x 100 and 10 x 60.
            var loans = new[] { (MovimentoDados.produto("ANDAIME"), 5m, 100m), (MovimentoDados.produto("BETONEIRA"), 10m, 60m) }.Select(i =>
            {
                var loan = MovimentoDados.movimento(emprestimo);
                loan.Cli_For = cliente;
                MovimentoBLL.addItemForSaida(loan, i.Item1, loan.Vendedor, i.Item2, loan.TabelaPreco, novo, valorCampanha: i.Item3, modeloEnum: Movimento_Produto.TIPO.PRODUTO);
                // The saved loans are kept because their Ide values are what addMovToAcerto
                // receives.
                return MovimentoBLL.saveTransaction(loan, validarEstoque: false);
            }).ToList();
            // Scaffolds: 3 sold and 2 returned; mixers: 4 sold, 5 returned, 1 still lent.
            var acerto = new MovimentoEmprestimo();
            MovimentoEmprestimoBLL.addMovToAcerto(acerto, loans.Select(i => i.Ide).ToList());
            // Sorting by quantity puts the 5-unit scaffold line at index 0 and the 10-unit mixer
            // line at index 1, whatever order addMovToAcerto built the list in. Mixers: 10 - 4 - 5
            // leaves 1 lent.
            var linhas = acerto.ListAcertos.OrderBy(i => i.MovimentoProduto.Qtde).ToList();
            (linhas[0].Vendido, linhas[0].Devolvido, linhas[1].Vendido, linhas[1].Devolvido) = (3, 2, 4, 5);
            // The settlement is turned into movements twice over the same lines: once with a sale
            // operation and once with an entry operation of the settlement type.
            MovimentoEmprestimoBLL.genMovimentoByMovEmprestimo(acerto, MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA), cliente, vendedor, global::Util.Tool.getDefaultDateTime());
            MovimentoEmprestimoBLL.genMovimentoByMovEmprestimo(acerto, MovimentoDados.operacao("DEVOLUCAO", "E", Operacao.TIPO.ACERTO_EMPRESTIMO_ENTRADA), cliente, vendedor, global::Util.Tool.getDefaultDateTime());
            // The settling user is set before efetivaEmprestimo runs.
            acerto.UsuarioAcerto = vendedor;
            MovimentoEmprestimoBLL.efetivaEmprestimo(acerto);

            // An 8-day period: what was settled is billed for today, the unit still lent for the 8 days.
            var periodo = new DateRangeVr(DateTime.Today, DateTime.Today.AddDays(7).endOfDay());
            // Guid.Empty is the third argument; the test goes on only if this check does not
            // throw.
            MovimentoEmprestimoBLL.validCamposBuscaMedicao(periodo, cliente, Guid.Empty);
            var grade = new ObservableCollection<MedicaoItem>();
            // grade is filled by reference from the loan-type product lines found for the customer
            // and period. Example: the lent mixer gives 1 x 8 days x 60 = 480.
            MovimentoEmprestimoBLL.listMedicao(ref grade, MovimentoEmprestimoBLL.listMovimentoProdutoForMedicao(Operacao.TIPO.EMPRESTIMO, periodo, cliente), periodo);
            var esperado = new[] { ("ANDAIME", 2m, 1, 200m), ("ANDAIME", 3m, 1, 300m), ("BETONEIRA", 1m, 8, 480m), ("BETONEIRA", 4m, 1, 240m), ("BETONEIRA", 5m, 1, 300m) };
            // Value tuples sort by name, then by quantity, which gives the order of esperado.
            Assert.Equal(esperado, grade.Select(i => (i.ProdutoNome, i.Qtde, i.Dias, i.ValorTotal)).OrderBy(i => i));

            // The total is 200 + 300 + 480 + 240 + 300 = 1520. DataFinal here is Today + 7 without
            // endOfDay.
            var medicao = new MovimentoEmprestimo { UsuarioAcerto = vendedor, Tipo = (int)MovimentoEmprestimo.TIPO.MEDICAO, DataAcerto = DateTime.Now,
                DataInicial = DateTime.Today, DataFinal = DateTime.Today.AddDays(7), PessoaMedicao = cliente, TotalFinal = grade.Sum(i => i.ValorTotal) };
            // medicao is passed by reference to both calls, and its Ide is read after the save to
            // fetch the note.
            MovimentoEmprestimoBLL.validMedicao(ref medicao, cliente, grade.ToList());
            MovimentoEmprestimoBLL.saveMedicaoTransaction(ref medicao, cliente, grade);
            var nota = EmprestimoMedicaoNotaRelatorioBLL.list(new EmprestimoParameterMedicaoNota { Ide = medicao.Ide });
            Assert.Equal(esperado, nota.Select(i => (i.Produto.Nome, i.MedicaoItem.Qtde, i.MedicaoItem.Dias, i.MedicaoItem.ValorTotal)).OrderBy(i => i));
            // The note as its print window builds it: one line per measured item, with its fields.
            var impressa = new MedicoesEmprestimoNotaReport(new EmprestimoParameterMedicaoNota { Ide = medicao.Ide });
            // Only the first row of the report's data source is checked against the printed cells.
            var item = (EmprestimoMedicaoNotaRelatorio)((System.Collections.IList)impressa.DataSource)[0];
            // The cells must follow this order: code, name, quantity, days, unit value, total.
            Assert.Equal(new object[] { item.Produto.Codigo, item.Produto.Nome, item.MedicaoItem.Qtde, item.MedicaoItem.Dias, item.MedicaoItem.ValorUnitario, item.MedicaoItem.ValorTotal }, Tests.BLL.Rel.VendasPostadas.celulas(impressa));

            // AcertoEmprestimoView, the day searched for the customer: the settlement and the
            // measurement, one row each; Abrir on the measurement (by its Tipo) opens it.
            var dia = MovimentoEmprestimoBLL.list(new global::Entity.Parameter.SuperBuscaAcertoEmprestimoParameter { PeriodoPesquisa = new DateRangeVr(DateTime.Today, DateTime.Today), Cliente = cliente });
            // The search of today for this customer must return exactly the settlement and the
            // measurement; the order is ignored.
            Assert.Equal(new[] { acerto.Ide, medicao.Ide }.OrderBy(i => i), dia.Select(i => i.Ide).OrderBy(i => i));
            // Single also requires that exactly one of the day's rows has the measurement Tipo.
            Assert.Equal(medicao.Ide, MovimentoEmprestimoBLL.get(dia.Single(i => i.Tipo == MovimentoEmprestimo.TIPO.Medicao.toInt()).Ide).Ide);
        }
    }
}
