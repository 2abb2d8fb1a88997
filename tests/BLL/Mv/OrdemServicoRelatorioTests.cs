/*
 * One xUnit test for the three service-order reports. It saves a customer, a technician and a
 * GARANTIA order type, then three sales: two tied to service orders at 150 and 50, and one of 70
 * with no order. Each report over this month is then checked to list only the two orders.
 */
using System;
using System.Linq;
using BLL.Reports;
using DAL;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The service-order reports (OrdemServicoRelatorioUI, opened by the reports menu's three
    /// service-order items) over the logged-in branch's service orders of the period: the OS
    /// types by customer, the detailed orders and the services by technician.
    /// </summary>
    [Collection("ArqID.txt")]
    public class OrdemServicoRelatorioTests
    {
        [Fact]
        public void each_service_order_report_lists_the_period_orders_by_its_own_lines()
        {
            // Random.Next(999) returns 0 to 998, so the branch is 5000 to 5998. The reports below
            // filter by this Login.get.Filial.
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 5000 + new Random().Next(999));
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CLIENTE OS" };
            new Cli_ForDAL().save(cliente);
            var tecnico = new Funcionario { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "TECNICO OS", Tecnico = true };
            new FuncionarioDAL().save(tecnico);
            var garantia = new OS_Tipo { Ide = Guid.NewGuid(), Nome = "GARANTIA" };
            new OS_TipoDAL().save(garantia);
            var venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            // Each call saves a sale of one new CONSERTO product. The line's Valor_Final and
            // seller are set before calcTotais so the totals include them.
            Movimento saida(Movimento_OS os, decimal valor)
            {
                // As the service-order screen leaves it: the service's technician, saved.
                var m = MovimentoDados.movimento(venda, (MovimentoDados.produto("CONSERTO"), 1m, valor));
                m.Produtos[0].Valor_Final = valor;
                m.Produtos[0].Vendedor = tecnico;
                m.calcTotais();
                m.Cli_For = cliente;
                m.Sequencia = MovimentoDados.codigo();
                // With a null order the sale stays unlinked; that is the 70 sale no report may
                // show.
                if (os != null) m.Movimento_OS = os;
                return global::BLL.MovimentoBLL.saveTransaction(m, validarEstoque: false);
            }
            // All orders share the GARANTIA type and the same reported problem, so the customer
            // report groups them into one row.
            Movimento_OS os(int codigo) => new Movimento_OS { Ide = Guid.NewGuid(), Codigo_OS = codigo, Cadastro_Data = DateTime.Now, OS_Tipo = garantia, Problema_Relatado = "NAO LIGA" };
            // b follows a. The asserts compare sequences in order, so each report must list a
            // before b.
            int a = MovimentoDados.codigo(), b = a + 1;
            saida(os(a), 150m);
            saida(os(b), 50m);
            saida(null, 70m);

            // The window's defaults: this month up to today, by opening date, no customer,
            // technician, type nor situation.
            var periodo = new DateRangeVr(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), DateTime.Today);
            // Empty filter objects and opening date are the window's defaults. Expected: one row
            // with 2 orders and 150 + 50 = 200.
            var porCliente = RelOsPorClienteBLL.list(new RelOsPorClienteParameter(Login.get.Filial, periodo, new Cli_For(), new Funcionario(), new OS_Tipo(), new OS_Situacao(), Movimento_OS.TIPO_DATA_OS.CADASTRO));
            Assert.Equal(new[] { ("CLIENTE OS", "GARANTIA", 2, 200m) }, porCliente.Select(i => (i.Cliente__Nome, i.OS_Tipo__Nome, i.Quantidade, i.Total)));

            var detalhada = RelOsDetalhadaBLL.list(new RelOsDetalhadaParameter(Login.get.Filial, periodo, new Cli_For(), new Funcionario(), new OS_Tipo(), new OS_Situacao(), Movimento_OS.TIPO_DATA_OS.CADASTRO));
            Assert.Equal(new[] { (a, "NAO LIGA", 150m), (b, "NAO LIGA", 50m) }, detalhada.Select(i => (i.Codigo_OS, i.Problema_Relatado, i.Total_Final)));

            // Only this report is given the technician as a filter; each of its rows pairs the
            // technician with an order and the CONSERTO line value.
            var porTecnico = RelOsServicoTecnicoBLL.list(new RelOsServicoTecnicoParameter(Login.get.Filial, periodo, new Cli_For(), tecnico, new OS_Tipo(), new OS_Situacao(), Movimento_OS.TIPO_DATA_OS.CADASTRO));
            Assert.Equal(new[] { ("TECNICO OS", a, "CONSERTO", 150m), ("TECNICO OS", b, "CONSERTO", 50m) }, porTecnico.Select(i => (i.Tecnico__Nome, i.Codigo_OS, i.Produto__Nome, i.Valor_Final)));
        }
    }
}
