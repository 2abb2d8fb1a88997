/*
 * Builds one SQL query for accounts whose due date falls in a period. The query joins the customer
 * and the account plan, and left-joins the card administrator. Each optional argument that is set
 * appends an AND condition and, in most cases, a named parameter. The DAL runs the query, fills
 * the joined records through the two callbacks passed in, and returns the rows ordered by due
 * date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DAL;
using System.Data.SqlClient;
using System.Data;
using Util.Extensions;
using Util.Collections;
using DALCore.Databases.SqlRecords;
using System.Linq.Expressions;
using DAL.DataRecords;
using Entity;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {
        #region VARIÁVEIS


        #endregion

        #region LISTAR

        /// <summary>
        /// Each optional argument left at its default (0, empty string, empty Guid, default
        /// DateTime or null) adds no condition.
        /// </summary>
        public static List<Financeiro_Conta> listAllFinanceiro(
            int filial,
            DateRangeVr periodo,
            Entity.Financeiro_Conta.PAGAR_RECEBER pagarReceber,
            List<string> situacao,
            Guid cliente = new Guid(),
            String tipo = "",
            DateTime emissao = new DateTime(),
            DateTime entrada = new DateTime(),
            int cfop = 0,
            int nota = 0,
            String fatura = "",
            int plano = 0,
            int controle = 0,
            int caixa = 0,
            Entity.CentroCusto centroCusto = null,
            String descricao = ""
        )
        {
            var db = new DAL.Financeiro_ContaDAL();

            db.select = $@"{db.tbl.allFields()}, 
                           {db.tbl.ClienteDR.allFields()},
                           {db.tbl.PlanoConta1DR.allFields()},
                           {db.tbl.AdministradoraCartaoDR.allFields()}";
            db.join = $@"{db.tbl.joinCliente()}
                         {db.tbl.joinPlanoConta()}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.AdministradoraCartao__Ide, () => db.tbl.AdministradoraCartaoDR.Ide)}";
            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)} AND 
                          {SqlFilter.betweenOnlyDate(() => db.tbl.Vencimento, null, "IN", "FN")}";
            // The parameter names come from SqlFilter.get with the same IN/FN suffixes, so they
            // must match the placeholders above. The period bounds are cut to midnight with .Date;
            // for example, a start at 10:30 is sent as 00:00 of that day.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Todos.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "IN"), SqlDbType.DateTime, periodo.StartDate.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, "FN"), SqlDbType.DateTime, periodo.EndDate.Date),
            };

            //Filial
            if ((filial).isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Filial__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial));
            }

            //Pagar Receber
            if (pagarReceber.toStringDescription().isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Pagar_Receber)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber), SqlDbType.VarChar, pagarReceber.toStringDescription()));
            }

            //Tipo
            if (tipo.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Tipo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo));
            }

            //Situação
            if (situacao != null && situacao.isNotEmpty())
            {
                // The situation values go into the clause through inForString, and no parameter is
                // added for them.
                db.where += $" AND {SqlFilter.inForString(() => db.tbl.Situacao, situacao)}";
            }

            //Cliente
            if (cliente.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Cli_For__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente));
            }

            //Plano
            if ((plano).isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Plano_Conta__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Plano_Conta__Codigo), SqlDbType.Int, plano));
            }

            //Controle
            if ((controle).isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Controle)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Controle), SqlDbType.Int, controle));
            }

            //Cfop DFe
            if ((cfop).isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.CfopDfe)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CfopDfe), SqlDbType.Int, cfop));
            }

            //Nota
            if ((nota).isNotZero())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.NotaEntrada)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NotaEntrada), SqlDbType.Int, nota));
            }

            //Fatura
            if (fatura.isNotEmpty())
            {
                // The invoice is matched with SqlFilter.like rather than equality, using the value
                // as given.
                db.where += $" AND {SqlFilter.like(() => db.tbl.Fatura)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fatura), SqlDbType.VarChar, fatura));
            }

            //Emissão
            if (emissao.isNotDefaultDateCompile())
            {
                // The issue date is compared by equality with the full DateTime, including any
                // time part.
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Emissao)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Emissao), SqlDbType.DateTime, emissao));
            }

            //Entrada
            if (entrada.isNotDefaultDateCompile())
            {
                db.where += $" AND ({SqlFilter.equal(() => db.tbl.DataHoraEntradaDfe)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataHoraEntradaDfe), SqlDbType.DateTime, entrada));
            }

            //Caixa
            if (caixa.isNotZero())
            {
                // The register is filtered by its code, not by its Ide.
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Caixa__Codigo)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixa));
            }

            //Centro de Custo
            if (centroCusto != null && centroCusto.Ide.isNotEmpty())
            {
                db.where += $" AND {SqlFilter.equal(() => db.tbl.Centro_Custo__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Centro_Custo__Ide), SqlDbType.UniqueIdentifier, centroCusto.Ide));
            }

            //Descrição
            if (descricao.isNotEmpty() && descricao.Substring(0, 1).Equals("*"))
            {
                // A leading asterisk switches to multi-term mode. The rest of the text is
                // uppercased and split on asterisks, and the pieces go inline to likeAll. For
                // example, "*agua*luz" becomes ["AGUA","LUZ"], while "*agua*" becomes ["AGUA",""].
                var descricoes = descricao.ToUpper().Substring(1).Split('*').ToList();
                db.where += $" AND {SqlFilter.likeAll(() => db.tbl.Descricao, descricoes)}";
            }
            else if (descricao.isNotEmpty())
            {
                // Without the asterisk, a single like condition is used with the text passed as a
                // parameter.
                db.where += $" AND {SqlFilter.like(() => db.tbl.Descricao)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Descricao), SqlDbType.VarChar, descricao ?? ""));
            }

            // The ?? falls back to an empty order when no ordering string is produced.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Vencimento) ?? "";

            // The index and fill callbacks map the joined customer, plan and card administrator
            // columns onto each account.
            return db.listJoinOrderBy(db.tbl.buildIndexJoinClientePlanoAdministradoraCartao, db.tbl.fillJoinClientePlanoAdministradoraCartao);
        }

        #endregion
    }
}
