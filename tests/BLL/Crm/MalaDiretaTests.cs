/*
 * Runs the customer-list queries of the register reports and the mailing groups page against the
 * database the connection file points at. Each customer test invents its own city name from a new
 * Guid and filters by it, so customers left by other tests never reach the asserted lists.
 * Customers and their contacts are written straight through the DAL classes; groups go through
 * Grupo_Mala_DiretaBLL. Where the screens leave a filter empty, the tests pass 1900-01-01 or
 * Util.Tool.getDefaultDateTime for dates, a new Grupo_Mala_Direta for the group and a new
 * Funcionario for the seller.
 */
using System;
using System.Linq;
using BLL.Reports.CrmRelatorioBLL.CadastroClienteRelatorioBLL;
using DAL;
using Entity;
using Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Crm
{
    /// <summary>
    /// The customer list behind the mailing labels, the register report and the start screen's
    /// reminders, on the SQL Server stand-in: the city, birthday month and reminder window each
    /// narrow it; and the mailing groups page.
    /// </summary>
    [Collection("ArqID.txt")]
    public class MalaDiretaTests
    {
        [Fact]
        public void the_mailing_list_keeps_the_customers_of_the_city_born_in_the_month_and_due_a_reminder()
        {
            // This test and the next write only the connection file and log no user in; every
            // filter reaches listMala_Direta as an argument.
            Tests.DAL.ArqIDLocal.write();
            // Eight hex characters of a new Guid give a city that no other test shares.
            string cidade = "CIDADE " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Cli_For cliente(string nome, DateTime nascimento, DateTime lembrete)
            {
                var c = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 100000, 899999), Nome = nome, Nascimento = nascimento, DataLembrete = lembrete };
                c.Cidade = cidade;
                new Cli_ForDAL().save(c);
                return c;
            }
            // ANA is born in March with a reminder today, BIA in July with a reminder today, CAIO
            // in March with the reminder at 1900-01-01, so each filter below leaves a different
            // customer out.
            var marco = cliente("ANA", new DateTime(1980, 3, 10), DateTime.Today);
            cliente("BIA", new DateTime(1985, 7, 2), DateTime.Today);
            var marcoSemLembrete = cliente("CAIO", new DateTime(1990, 3, 25), new DateTime(1900, 1, 1));

            // The March 2024 month filter with both reminder dates at 1900-01-01.
            var porMes = CadastroClienteRelatorioBLL.listMala_Direta(Cli_For.TIPO.Todos, new DateTime(2024, 3, 1), new Grupo_Mala_Direta(), new Cidades { Cidade = cidade },
                ClienteRelatorioParameter.ORDEM.NOME, new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), null, null, null, false);
            // ANA and CAIO pass though born in 1980 and 1990, so only the month counts; BIA, born
            // in July, is left out, and NOME order puts ANA first.
            Assert.Equal(new[] { marco.Ide, marcoSemLembrete.Ide }, porMes.Select(i => i.Ide));

            // Same month, now with a reminder window from yesterday to today.
            var lembretes = CadastroClienteRelatorioBLL.listMala_Direta(Cli_For.TIPO.Todos, new DateTime(2024, 3, 1), new Grupo_Mala_Direta(), new Cidades { Cidade = cidade },
                ClienteRelatorioParameter.ORDEM.NOME, DateTime.Today.AddDays(-1), DateTime.Today, null, null, null, false);
            // ANA's reminder today falls in the window; CAIO's, at 1900-01-01, does not.
            Assert.Equal(new[] { marco.Ide }, lembretes.Select(i => i.Ide));
        }

        /// <summary>
        /// "Etiquetas" (Etiqueta_Mala_DiretaUI_Print's list: the city chosen, no month, group nor
        /// dates) leaves out MALA NAO, marked "Não mala direta".
        /// </summary>
        [Fact]
        public void the_mailing_labels_leave_out_the_customers_marked_not_for_mailing()
        {
            Tests.DAL.ArqIDLocal.write();
            string cidade = "CIDADE " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Cli_For cliente(string nome, bool naoMalaDireta)
            {
                var c = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 100000, 899999), Nome = nome, Nao_Mala_Direta = naoMalaDireta };
                c.Cidade = cidade;
                new Cli_ForDAL().save(c);
                return c;
            }
            var sim = cliente("MALA SIM", false);
            cliente("MALA NAO", true);

            // Unlike the calls above, this one passes a trailing true; the month and both reminder
            // dates are 1900-01-01, so only the city and the not-for-mailing flag narrow the list.
            var etiquetas = CadastroClienteRelatorioBLL.listMala_Direta(Cli_For.TIPO.Todos, new DateTime(1900, 1, 1), new Grupo_Mala_Direta(), new Cidades { Cidade = cidade },
                ClienteRelatorioParameter.ORDEM.NOME, new DateTime(1900, 1, 1), new DateTime(1900, 1, 1), null, null, null, false, true);
            // Only MALA SIM is listed; MALA NAO, saved with Nao_Mala_Direta true, is left out.
            Assert.Equal(new[] { sim.Ide }, etiquetas.Select(i => i.Ide));
        }

        [Fact]
        public void the_totals_by_neighbourhood_and_the_dependants_reports_build_their_own_lines()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            string cidade = "CIDADE " + Guid.NewGuid().ToString("N").Substring(0, 8);
            Cli_For cliente(string nome, string bairro)
            {
                var c = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 100000, 899999), Nome = nome, Tipo = Cli_For.TIPO.CLIENTE.toStringDescription() };
                c.Cidade = cidade;
                c.Bairro = bairro;
                new Cli_ForDAL().save(c);
                return c;
            }
            // CENTRO gets two customers and AMERICA one.
            var ana = cliente("ANA", "CENTRO");
            cliente("BIA", "CENTRO");
            cliente("CAIO", "AMERICA");
            // Only ANA gets a dependant: a contact linked by her Ide with the kinship
            // TipoParentesco.Filho.
            new Cli_For_ContatoDAL().save(new Cli_For_Contato { Ide = Guid.NewGuid(), Cli_For__Ide = ana.Ide, Nome = "ANINHA", Parentesco = global::Util.Enumerators.TipoParentesco.Filho.toInt() });

            // CadastroClienteRelatorioUI.callPrintBairro and callPrintDependente: the city chosen,
            // no month, group, seller nor dates.
            T parametro<T>(T p) where T : ClienteRelatorioParameter
            {
                // Both report parameters get the same filters here; returning T hands each call
                // below back its own concrete parameter type.
                p.DataNascimento = global::Util.Tool.getDefaultDateTime();
                p.Grupo = new Grupo_Mala_Direta();
                p.Cidade = new Cidades { Cidade = cidade };
                // The reminder and movement ranges start and end on the default date, so neither
                // limits the list.
                p.DataLembrete = new DateRangeVr(global::Util.Tool.getDefaultDateTime(), global::Util.Tool.getDefaultDateTime());
                p.DataMovimentacao = new DateRangeVr(global::Util.Tool.getDefaultDateTime(), global::Util.Tool.getDefaultDateTime());
                p.Funcionario = new Funcionario();
                return p;
            }
            var bairros = CadastroClienteRelatorioBLL.listTotaisPorBairro(parametro(new CadastroClientePorBairroRelatorioParameter(Cli_For.TIPO.CLIENTE, ClienteRelatorioParameter.ORDEM.BAIRRO)));
            // One line per neighbourhood with its customer count: AMERICA 1, then CENTRO 2.
            Assert.Equal(new[] { ("AMERICA", 1), ("CENTRO", 2) }, bairros.Select(i => (i.Bairro, i.Quantidade)));
            var dependentes = CadastroClienteRelatorioBLL.listDependentes(parametro(new CadastroClienteDependenteRelatorioParameter(Cli_For.TIPO.CLIENTE, ClienteRelatorioParameter.ORDEM.BAIRRO)));
            // A single line pairs ANA with ANINHA; BIA and CAIO have no contacts and bring no
            // lines.
            Assert.Equal(new[] { ("ANA", "ANINHA") }, dependentes.Select(i => (i.Cliente.Nome, i.Dependente.Nome)));
        }

        /// <summary>
        /// "Detalhado" in the order "Contato" (CadastroClienteRelatorioUI.callPrintDetalhado:
        /// the city chosen, no month, group, seller nor dates): ALFA/ZECA, ZULU/ANA and MIKE/BETO,
        /// coded in that order, come by contact (were by code).
        /// </summary>
        [Fact]
        public void the_detailed_register_report_in_contact_order_sorts_by_contact()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            string cidade = "CIDADE " + Guid.NewGuid().ToString("N").Substring(0, 8);
            // codigo++ in the loop gives ALFA, ZULU and MIKE consecutive ascending codes, starting
            // from the one Livre.codigo returns.
            int codigo = Livre.codigo("Cli_For", 100000, 899999, seguidos: 3);
            foreach (var (nome, contato) in new[] { ("ALFA", "ZECA"), ("ZULU", "ANA"), ("MIKE", "BETO") })
                new Cli_ForDAL().save(new Cli_For { Ide = Guid.NewGuid(), Codigo = codigo++, Nome = nome, Contato = contato, Cidade = cidade, Tipo = Cli_For.TIPO.CLIENTE.toStringDescription() });
            // One range, starting and ending on the default date, serves for both the reminder and
            // the movement dates.
            var sem = new DateRangeVr(global::Util.Tool.getDefaultDateTime(), global::Util.Tool.getDefaultDateTime());

            var detalhado = CadastroClienteRelatorioBLL.list(new CadastroClienteDetalhadoRelatorioParameter(Cli_For.TIPO.CLIENTE, ClienteRelatorioParameter.ORDEM.CONTATO)
                { DataNascimento = global::Util.Tool.getDefaultDateTime(), Grupo = new Grupo_Mala_Direta(), Cidade = new Cidades { Cidade = cidade }, DataLembrete = sem, DataMovimentacao = sem, Funcionario = new Funcionario() });

            // Their contacts ANA, BETO and ZECA give ZULU, MIKE, ALFA; code order would give ALFA,
            // ZULU, MIKE, and name order ALFA, MIKE, ZULU.
            Assert.Equal(new[] { "ZULU", "MIKE", "ALFA" }, detalhado.Select(i => i.Nome));
        }

        [Fact]
        public void the_mailing_groups_page_lists_a_new_group_and_finds_it_by_name()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            // The Guid suffix makes the name unique, so the name search below matches this group
            // alone.
            var grupo = new Grupo_Mala_Direta { Codigo = global::BLL.Grupo_Mala_DiretaBLL.nextCodigo(), Nome = "GRUPO " + Guid.NewGuid().ToString("N").Substring(0, 8) };
            global::BLL.Grupo_Mala_DiretaBLL.saveTransaction(grupo);

            // A page from 0 of int.MaxValue rows takes in every group, so the new one appears
            // whatever else the table holds.
            Assert.Contains(grupo.Codigo, global::BLL.Grupo_Mala_DiretaBLL.list("", "", 0, int.MaxValue).Select(i => i.Codigo));
            // Searching by the full name, on a page of 50, returns only this group.
            Assert.Equal(new[] { grupo.Codigo }, global::BLL.Grupo_Mala_DiretaBLL.list(grupo.Nome, "", 0, 50).Select(i => i.Codigo));
        }

        [Fact]
        public void the_register_sheet_prints_the_street_with_its_number_and_complement()
        {
            // Ficha cadastral (ClienteUI's print) of a customer of a registered city and country.
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            // The city is saved as its own row; the customer below names it by its Cidade text and
            // UF.
            var cidade = new Cidades { Ide = Guid.NewGuid(), Cidade = "CIDADE " + Guid.NewGuid().ToString("N").Substring(0, 8), UF = "SC", Cod_UF = 42, Cod_Cidade = 4205407 };
            new CidadesDAL().save(cidade);
            var pais = new Pais { Ide = Guid.NewGuid(), Codigo = 1058, Codigo__Pais = "1058", Nome = "BRASIL" };
            new PaisDAL().save(pais);
            var c = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 100000, 899999), Nome = "ANA", Endereco = "RUA DAS FLORES", Numero = "120", Complemento = "AP 3", UF = "SC", Cidade = cidade.Cidade, Pais = pais };
            new Cli_ForDAL().save(c);

            // The sheet source is built for this customer's Ide alone, and its cells are read
            // through VendasPostadas.celulas.
            var ficha = Tests.BLL.Rel.VendasPostadas.celulas(new MibeVio.CRM.RelatoriosUIs.FichaUIs.FichaUISource(new FichaParameter { ListIdesPessoas = { c.Ide } }));
            // The first three cells are the code, the name, and the street joined with its number
            // and complement as "street, number - complement".
            Assert.Equal(new object[] { c.Codigo, "ANA", "RUA DAS FLORES, 120 - AP 3" }, ficha.Take(3));
        }
    }
}
