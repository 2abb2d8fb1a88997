/*
 * Builds the payables report query on a Financeiro_ContaDAL by appending conditions to its where
 * string, adding each matching parameter to db.param as it goes. It then loads the rows and
 * completes them through Financeiro_ContaBLL.fillList, filters them by customer group and sorts
 * them in memory. Each condition is added only when its input is set, except the payable kind, the
 * deleted status and the situation, which always apply.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Financeiro;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The payables report: the branch's payable accounts of the period by the chosen date
    /// (issue, settlement, due, competence), narrowed by situation, supplier, account plan,
    /// cost centre and delivery status, with their related records.
    /// </summary>
    public class RelContasPagarBLL
    {
        /// <summary>
        /// Returns the accounts in the order chosen by parameter.Ordem, or in the order read when
        /// it matches none of the cases.
        /// </summary>
        public static List<Financeiro_Conta> listContaRelatorio(RelContaParameter parameter)
        {
            var db = new Financeiro_ContaDAL();
            // Starts the where with payable accounts only and excludes deleted records. The list
            // assigned next carries their two parameters, and every later filter appends to it.
            db.where = SqlFilter.equal(() => db.tbl.Pagar_Receber) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, Financeiro_Conta.PAGAR_RECEBER.P.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            // A missing report base or branch gives 0, which adds no branch condition and lists
            // every branch.
            int filial = parameter.ReportBase?.Filial?.Codigo ?? 0;
            if (filial.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));
            }

            var periodo = parameter.ReportBase?.DateRange;
            // Dates are filtered only when both ends are set. With either end at its default, the
            // period is ignored.
            if (periodo != null && periodo.StartDate.isNotDefaultDate() && periodo.EndDate.isNotDefaultDate())
            {
                switch (parameter.TipoFiltroData)
                {
                    case RelContaParameter.FILTRO_DATA.EMISSAO:
                        // betweenOnlyDate names its bounds with the IN and FN suffixes, and the
                        // two parameters must use the same suffixes to bind.
                        db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Emissao, null, "IN", "FN");
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "IN"), SqlDbType.DateTime, periodo.StartDate));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao, "FN"), SqlDbType.DateTime, periodo.EndDate));
                        break;
                    case RelContaParameter.FILTRO_DATA.VENCIMENTO:
                        db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Vencimento, null, "IN", "FN");
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "IN"), SqlDbType.DateTime, periodo.StartDate));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "FN"), SqlDbType.DateTime, periodo.EndDate));
                        break;
                    case RelContaParameter.FILTRO_DATA.COMPETENCIA:
                        db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.DataCompetencia, null, "IN", "FN");
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataCompetencia, "IN"), SqlDbType.DateTime, periodo.StartDate));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataCompetencia, "FN"), SqlDbType.DateTime, periodo.EndDate));
                        break;
                    // Any other filter kind, settlement included, filters by the settlement date.
                    default:
                        db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Quitacao, null, "IN", "FN");
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "IN"), SqlDbType.DateTime, periodo.StartDate));
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Quitacao, "FN"), SqlDbType.DateTime, periodo.EndDate));
                        break;
                }
            }

            // The paid accounts report (ContaPagasRelUI) sends no situation: it lists the paid ones.
            db.where += " AND " + SqlFilter.equal(() => db.tbl.Situacao);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao), SqlDbType.VarChar,
                parameter.Situacao.isNotEmpty() ? parameter.Situacao : Financeiro_Conta.SITUACAO.QUITADA.toStringDescription()));
            // A null supplier, or one with an empty Ide, adds no condition. The account plan and
            // cost centre below follow the same rule, with code 0 and an empty Ide.
            if (parameter.Fornecedor != null && parameter.Fornecedor.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Cli_For__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Fornecedor.Ide));
            }
            if (parameter.PlanoConta != null && parameter.PlanoConta.Codigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Plano_Conta__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Plano_Conta__Codigo), SqlDbType.Int, parameter.PlanoConta.Codigo));
            }
            if (parameter.CentroCusto != null && parameter.CentroCusto.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Centro_Custo__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Centro_Custo__Ide), SqlDbType.UniqueIdentifier, parameter.CentroCusto.Ide));
            }
            if (parameter.SituacaoEntrega != RelContaParameter.EntregueNaoEntregue.Todos)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.ConfirmacaoEntregue);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ConfirmacaoEntregue), SqlDbType.Bit, parameter.SituacaoEntrega == RelContaParameter.EntregueNaoEntregue.Entregue));
            }

            var lista = Financeiro_ContaBLL.fillList(db.list());
            // The customer group filter runs in memory after loading, keeping accounts whose
            // Cli_For__Ide is among the group's customers. An absent group or code 0 keeps them
            // all.
            if ((parameter.GrupoCliente?.Codigo ?? 0).isNotZero())
            {
                var ides = Cli_For_Grupo_Mala_DiretaBLL.listClientes(parameter.GrupoCliente.Codigo);
                lista = lista.Where(i => ides.Contains(i.Cli_For__Ide)).ToList();
            }
            switch (parameter.Ordem)
            {
                // Supplier order reads each account's Cliente name and then its due date; VALOR
                // puts the highest value first.
                case RelContaParameter.ORDEM.FORNECEDOR: return lista.OrderBy(i => i.Cliente.Nome).ThenBy(i => i.Vencimento).ToList();
                case RelContaParameter.ORDEM.DATA_EMISSAO: return lista.OrderBy(i => i.Emissao).ToList();
                case RelContaParameter.ORDEM.DATA_VENCIMENTO: return lista.OrderBy(i => i.Vencimento).ToList();
                case RelContaParameter.ORDEM.DATA_QUITACAO: return lista.OrderBy(i => i.Quitacao).ToList();
                case RelContaParameter.ORDEM.VALOR: return lista.OrderByDescending(i => i.Valor).ToList();
                default: return lista;
            }
        }
    }
}
