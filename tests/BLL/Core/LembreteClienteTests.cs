using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using BLL.Reports.CrmRelatorioBLL.CadastroClienteRelatorioBLL;
using DAL;
using Entity;
using Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Core
{
    /// <summary>
    /// The start page's reminder tab: the customers whose reminder date has come, as MibeVio's
    /// AreaInicialUI asks for them.
    /// </summary>
    [Collection("ArqID.txt")]
    public class LembreteClienteTests : IDisposable
    {
        readonly List<Guid> pessoas = new List<Guid>();

        public LembreteClienteTests() => CoreLogin.entrar(superusuario: true);

        public void Dispose() => pessoas.ForEach(i => Cli_ForBLL.del(i, string.Empty));

        Cli_For pessoa(Cli_For.TIPO tipo, DateTime lembrete)
        {
            var c = new Cli_For { Ide = Guid.NewGuid(), Codigo = 800000 + pessoas.Count, Nome = "LEMBRETE " + pessoas.Count, Tipo = tipo.toStringDescription(), DataLembrete = lembrete };
            new Cli_ForDAL().save(c);
            pessoas.Add(c.Ide);
            return c;
        }

        [Fact]
        public void the_start_page_lists_the_customers_whose_reminder_has_come()
        {
            var hoje = pessoa(Cli_For.TIPO.CLIENTE, DateTime.Today);
            var ontem = pessoa(Cli_For.TIPO.CLIENTE, DateTime.Today.AddDays(-1));
            pessoa(Cli_For.TIPO.CLIENTE, DateTime.Today.AddDays(1));
            pessoa(Cli_For.TIPO.CLIENTE, global::Util.Tool.getDefaultDateTime());
            pessoa(Cli_For.TIPO.FORNECEDOR, DateTime.Today);

            var lista = CadastroClienteRelatorioBLL.listMala_Direta(Cli_For.TIPO.Cliente, global::Util.Tool.getDefaultDateTime(), new Grupo_Mala_Direta(), new Cidades(), ClienteRelatorioParameter.ORDEM.Aniversario,
                global::Util.Tool.getDefaultDateTime().AddDays(1.0), DateTime.Now.Date, null, new DateTime?(), new DateTime?(), false);

            Assert.Equal(new[] { hoje.Ide, ontem.Ide }.OrderBy(i => i), lista.Select(i => i.Ide).Where(pessoas.Contains).OrderBy(i => i));
        }
    }
}
