using System;
using System.Linq;
using BLL;
using DAL;
using Entity;
using Entity.Parameter;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Mv
{
    /// <summary>
    /// The service-order report (OrdemServicoRelatorioUI, opened by the reports menu's three
    /// service-order items): the service orders of the logged-in branch in the period.
    /// </summary>
    [Collection("ArqID.txt")]
    public class OrdemServicoRelatorioTests
    {
        [Fact]
        public void the_report_lists_the_branch_service_orders_of_the_period_and_not_its_plain_sales()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 5000 + new Random().Next(999));
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = MovimentoDados.codigo(), Nome = "CLIENTE OS" };
            new Cli_ForDAL().save(cliente);
            var venda = MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            Movimento saida(Movimento_OS os)
            {
                var m = MovimentoDados.movimento(venda, (MovimentoDados.produto("SERVICO"), 1m, 150m));
                m.Cli_For = cliente;
                m.Sequencia = MovimentoDados.codigo();
                if (os != null)
                {
                    new Movimento_OSDAL().save(os);
                    m.Movimento_OS = os;
                }
                new MovimentoDAL().save(m);
                return m;
            }
            var comOs = saida(new Movimento_OS { Ide = Guid.NewGuid(), Codigo_OS = MovimentoDados.codigo(), Cadastro_Data = DateTime.Now });
            saida(null);

            var parameter = new SaidasViewSuperBuscaParameter
            {
                DateRange = new DateRangeVr(DateTime.Today.AddDays(-1), DateTime.Today.endOfDay()),
                TipoVisualizacaoMovimento = Movimento.TIPO_TRATAMENTO_MOVIMENTO.OrdemServico,
                Take = int.MaxValue
            };
            var lista = MovimentoBLL.listAll(parameter);

            Assert.Equal(new[] { (comOs.Ide, comOs.Movimento_OS.Codigo_OS) }, lista.Select(i => (i.Ide, i.Movimento_OS.Codigo_OS)));
        }
    }
}
