/*
 * The report methods all funnel through list, which unpacks the parameter into listMala_Direta.
 * That method builds one SQL condition string with its matching parameter list, runs the query,
 * then applies the group and birthday filters in memory and sorts there. listPorCidade re-sorts
 * that result by city. LINQ's OrderBy is stable, so each city's rows keep the chosen order.
 * listTotaisPorBairro counts the same rows per city and neighbourhood pair. listDependentes runs a
 * second query for the contacts of exactly those customers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameter.RelatorioParameter.CrmParameter.CadastroClienteParameter;
using Entity.Reports;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports.CrmRelatorioBLL.CadastroClienteRelatorioBLL
{
    /// <summary>
    /// The customer register reports, the mailing labels and the reminders of the start screen:
    /// the people of one type (or all), narrowed by city, mailing group, birthday month (a date
    /// whose year is 1900 means no month), reminder date, assigned seller, movements in a period
    /// and, when asked, active ones only, in the chosen order.
    /// </summary>
    public class CadastroClienteRelatorioBLL
    {
        /// <summary>
        /// A missing reminder range becomes two default dates, which the isNotDefaultDate check in
        /// listMala_Direta treats as no reminder filter. The movement range stays nullable, and a
        /// null end likewise drops that filter.
        /// </summary>
        public static List<Cli_For> list(ClienteRelatorioParameter parameter) =>
            listMala_Direta(parameter.TipoCliente, parameter.DataNascimento, parameter.Grupo, parameter.Cidade, parameter.Ordem,
                parameter.DataLembrete?.StartDate ?? default, parameter.DataLembrete?.EndDate ?? default, parameter.Funcionario,
                parameter.DataMovimentacao?.StartDate, parameter.DataMovimentacao?.EndDate, parameter.ShowOnlyAtivos, parameter.MalaDireta);

        /// <summary>
        /// Only the month of mesNascimento is used. Its year just switches the filter on: a year of
        /// 1900 or earlier means no birthday filter.
        /// </summary>
        public static List<Cli_For> listMala_Direta(Cli_For.TIPO tipo, DateTime mesNascimento, Grupo_Mala_Direta grupo, Cidades cidade, ClienteRelatorioParameter.ORDEM ordem,
            DateTime lembreteIN, DateTime lembreteFN, Funcionario funcionario, DateTime? movimentoIN, DateTime? movimentoFN, bool somenteAtivos, bool malaDireta = false)
        {
            var db = new Cli_ForDAL();
            // Every query starts with this status condition, so each later filter can simply be
            // appended with " AND ". Each condition's parameter is created under the name
            // SqlFilter.get gives for the same field.
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.INATIVO.toInt())
            };
            if (!tipo.Equals(Cli_For.TIPO.Todos))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo.toStringDescription()));
            }
            if (somenteAtivos)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));
            }
            // The mailing labels leave out the people marked "Não mala direta".
            if (malaDireta)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Nao_Mala_Direta);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nao_Mala_Direta), SqlDbType.Bit, false));
            }
            // A null city or one with an empty name adds no condition; otherwise the match is on
            // the city name.
            if (cidade != null && cidade.Cidade.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Cidade);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cidade), SqlDbType.VarChar, cidade.Cidade));
            }
            // Both ends must be set; if either is the default date, no reminder condition is
            // added. The "IN" and "FN" suffixes name the two bounds, and the two parameters below
            // use the same suffixes.
            if (lembreteIN.isNotDefaultDate() && lembreteFN.isNotDefaultDate())
            {
                db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.DataLembrete, null, "IN", "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataLembrete, "IN"), SqlDbType.DateTime, lembreteIN));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataLembrete, "FN"), SqlDbType.DateTime, lembreteFN));
            }
            if (funcionario != null && funcionario.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Vendedor_Obrigatorio__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vendedor_Obrigatorio__Ide), SqlDbType.UniqueIdentifier, funcionario.Ide));
            }
            // Customers qualify through a subquery over the movement table with fixed parameter
            // names. The start is cut to midnight with .Date and the end goes through endOfDay().
            // For 1 to 31 March, a movement at 18:00 on the 31st still counts.
            if (movimentoIN.HasValue && movimentoFN.HasValue && movimentoIN.Value.isNotDefaultDate() && movimentoFN.Value.isNotDefaultDate())
            {
                var mov = new DAL.DataRecords.MovimentoDR();
                db.where += " AND " + SqlField.tableAndField(() => db.tbl.Ide) + " IN (SELECT " + SqlField.onlyField(() => mov.Cli_For__Ide) + " FROM " + mov.TABLE_NAME +
                    " WHERE " + SqlField.onlyField(() => mov.Data) + " >= @MovimentoINMalaDireta AND " + SqlField.onlyField(() => mov.Data) + " <= @MovimentoFNMalaDireta)";
                db.param.Add(SqlDbParameter.create("@MovimentoINMalaDireta", SqlDbType.DateTime, movimentoIN.Value.Date));
                db.param.Add(SqlDbParameter.create("@MovimentoFNMalaDireta", SqlDbType.DateTime, movimentoFN.Value.endOfDay()));
            }

            // Everything above runs in SQL. The group and birthday filters below run over the rows
            // already fetched.
            IEnumerable<Cli_For> lista = db.list();
            // Group code 0 means no group. Customers whose Ide is not among the group's members
            // are dropped.
            if (grupo != null && grupo.Codigo.isNotZero())
            {
                var ides = Cli_For_Grupo_Mala_DiretaBLL.listClientes(grupo.Codigo);
                lista = lista.Where(i => ides.Contains(i.Ide));
            }
            // With mesNascimento 1990-05-01, customers born in May of any year after 1900 stay.
            // Anyone with a 1900-or-earlier birth date, which stands for none, drops out.
            if (mesNascimento.Year > 1900)
                lista = lista.Where(i => i.Nascimento.Month == mesNascimento.Month && i.Nascimento.Year > 1900);

            // Every order except the default breaks ties by name. DIA_NASCIMENTO sorts by day of
            // month only, since the month is already fixed when the birthday filter is on.
            // Unlisted orders fall back to the customer code.
            switch (ordem)
            {
                case ClienteRelatorioParameter.ORDEM.NOME: return lista.OrderBy(i => i.Nome).ToList();
                case ClienteRelatorioParameter.ORDEM.DIA_NASCIMENTO: return lista.OrderBy(i => i.Nascimento.Day).ThenBy(i => i.Nome).ToList();
                case ClienteRelatorioParameter.ORDEM.BAIRRO: return lista.OrderBy(i => i.Bairro).ThenBy(i => i.Nome).ToList();
                case ClienteRelatorioParameter.ORDEM.LEMBRETE: return lista.OrderBy(i => i.DataLembrete).ThenBy(i => i.Nome).ToList();
                case ClienteRelatorioParameter.ORDEM.CIDADE: return lista.OrderBy(i => i.Cidade).ThenBy(i => i.Nome).ToList();
                case ClienteRelatorioParameter.ORDEM.CONTATO: return lista.OrderBy(i => i.Contato).ThenBy(i => i.Nome).ToList();
                default: return lista.OrderBy(i => i.Codigo).ToList();
            }
        }

        /// <summary>
        /// The customers the report lists, by city, each city's in the order chosen.
        /// </summary>
        public static List<Cli_For> listPorCidade(ClienteRelatorioParameter parameter) => list(parameter).OrderBy(i => i.Cidade).ToList();

        /// <summary>
        /// How many of the customers the report lists live in each neighbourhood of each city, by
        /// city when that order is chosen, by neighbourhood otherwise.
        /// </summary>
        public static List<RelCadastroClienteBairro> listTotaisPorBairro(ClienteRelatorioParameter parameter)
        {
            // Grouping by the city and neighbourhood pair means two cities with a neighbourhood of
            // the same name give separate rows. For example, three customers in Centro/Curitiba
            // and one in Centro/Londrina make two rows with counts 3 and 1.
            var totais = list(parameter).GroupBy(i => new { i.Cidade, i.Bairro })
                .Select(g => new RelCadastroClienteBairro { Cidade = g.Key.Cidade, Bairro = g.Key.Bairro, Quantidade = g.Count() });
            // Choosing the CIDADE order gives city then neighbourhood. Any other order gives
            // neighbourhood then city.
            return (parameter.Ordem.Equals(ClienteRelatorioParameter.ORDEM.CIDADE) ? totais.OrderBy(i => i.Cidade).ThenBy(i => i.Bairro)
                : totais.OrderBy(i => i.Bairro).ThenBy(i => i.Cidade)).ToList();
        }

        /// <summary>
        /// The dependants (contacts not deleted) of the customers the report lists, in the
        /// customers' order, each customer's by name.
        /// </summary>
        public static List<RelCadastroClienteDependente> listDependentes(ClienteRelatorioParameter parameter)
        {
            var clientes = list(parameter);
            // With no customers, the method returns before the contact query, so no IN list is
            // ever built from an empty set.
            if (clientes.isEmpty()) return new List<RelCadastroClienteDependente>();

            var db = new Cli_For_ContatoDAL();
            // The IN list holds the Ides of the customers just listed. Status must differ from
            // Apagado.
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.Cli_For__Ide, clientes.Select(i => i.Ide).ToList()) + ") AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            // The lookup gives an empty sequence for a customer with no contacts, so that customer
            // adds no row below.
            var dependentes = db.list().ToLookup(i => i.Cli_For__Ide);
            return clientes.SelectMany(c => dependentes[c.Ide].OrderBy(d => d.Nome).Select(d => new RelCadastroClienteDependente { Cliente = c, Dependente = d })).ToList();
        }
    }
}
