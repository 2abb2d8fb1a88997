/*
 * Reads and updates financial account records through Financeiro_ContaDAL: the query methods
 * create a new DAL object, fill its field or select, join, where and param members with SQL
 * fragments and typed parameters, then run one execution call. Each filter placeholder is paired
 * with a parameter named by SqlFilter.get on the same column expression, so a filter and its value
 * stay tied to one column. getValorContasVencidasServer wraps getValorContasVencidas, switching to
 * the bridge connection with a short timeout and restoring both afterwards. The rest look up a
 * caixa credit, list suggestions for bank movements, list accounts from a receipt movement, or
 * clear the web flag on contract accounts.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DAL;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models.View.ContaBancariaViewModels;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class Financeiro_ContaBLL
    {


        #region Récupere os valores das contas vencidas solicitadas pelo swagger
        /// <summary>
        /// Sums the overdue receivables of one customer: rows for that customer that are RECEBER,
        /// ABERTA, whose Status differs from the OnLine value, whose due date is before now and
        /// whose Valor is above zero.
        /// </summary>
        public static decimal getValorContasVencidas(Cli_For cliente,
                                                          Financeiro_Conta.TIPO tipo = Financeiro_Conta.TIPO.CLIENTE_FORNECEDOR)
        {
            var db = new Financeiro_ContaDAL();
            // If getSum yields null, the field falls back to an empty string instead of null.
            db.field = SqlFunction.getSum(() => db.tbl.Valor_Final, () => db.tbl.Valor_Final)
                        ?? "";

            // These six conditions are joined with AND, and the parameter list below supplies one
            // value for each of their placeholders.
            db.where = SqlFilter.equal(() => db.tbl.Cli_For__Ide) + " AND " +
                       SqlFilter.equal(() => db.tbl.Pagar_Receber) + " AND " +
                       SqlFilter.equal(() => db.tbl.Situacao) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status) + " AND " +
                       SqlFilter.less(() => db.tbl.Vencimento) + " AND " +
                       SqlFilter.greater(() => db.tbl.Valor);

            // Vencimento is compared with DateTime.Now, so a bill due earlier today already counts
            // as overdue.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide),     System.Data.SqlDbType.UniqueIdentifier,          cliente.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber),    System.Data.SqlDbType.VarChar,          Financeiro_Conta.PAGAR_RECEBER.RECEBER.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Situacao),         System.Data.SqlDbType.VarChar,          Financeiro_Conta.SITUACAO.ABERTA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),           System.Data.SqlDbType.Int,              Registro.Status.OnLine.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento),       System.Data.SqlDbType.DateTime,         DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Valor),            System.Data.SqlDbType.Decimal,          0)
            };

            // The default CLIENTE_FORNECEDOR is not matched as a Tipo value itself; it widens the
            // filter to DUPLICATA and CARNE accounts, while any other tipo restricts the sum to
            // exactly that type.
            if (tipo.Equals(Financeiro_Conta.TIPO.CLIENTE_FORNECEDOR))
            {
                var tipos = new List<string> { 
                    Financeiro_Conta.TIPO.DUPLICATA.toStringDescription(),
                    Financeiro_Conta.TIPO.CARNE.toStringDescription()
                };
                // No parameter is added for this IN filter, unlike the single-type branch.
                db.where += " AND " + SqlFilter.inForString(() => db.tbl.Tipo, tipos);
            }
            else
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                // The extra equal filter needs its own parameter, appended after the list is
                // built.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, tipo.toStringDescription()));
            }


            return db.execScalarDecimal();
        }
        #endregion

        #region Récupere os valores das contas vencidas solicitadas pelo swagger junto ao Server
        public static decimal getValorContasVencidasServer(Cli_For cliente,
                                                          Financeiro_Conta.TIPO tipo = Financeiro_Conta.TIPO.CLIENTE_FORNECEDOR)
        {
            try
            {
                // The bridge switch and the 5-second timeout are set before the query so that it
                // runs against that connection.
                BridgeBLL.changeToBridgeIfBridgeOn();
                Login.get.CustomConnectionTimeOut = 5;
                return Financeiro_ContaBLL.getValorContasVencidas(cliente, tipo);
            }
            catch
            {
                throw;//Evita o warning de menssagem no swagger. Visto que a exception está sendo tratada. Mas não está sendo usada no swagger.
            }
            finally
            {
                // The finally block resets the timeout to 0 and switches back to local even when
                // the query throws, so later calls are not left on the bridge.
                Login.get.CustomConnectionTimeOut = 0;
                BridgeBLL.changeToLocalIfBridgeOn();
            }
        }
        #endregion
    

        #region Verifica se as contas em atraso poderão ser visualizadas na tela de venda ou orçamento
        /// <summary>
        /// Returns true only when all three checks pass; a default customer, a customer with code 0
        /// or code 1 gives false, for example code 1 with any Ide returns false.
        /// </summary>
        public static bool isHabilitadoParaExibirContaAtrasoForSaida(Cli_For cliente, Cli_For clientePadrao)
        {
            return
                !cliente.Ide.Equals(clientePadrao.Ide) &&        
                cliente.Codigo.isNotZero() &&
                !cliente.Codigo.Equals(1L); //Nunca calculará o valor dos clientes 1(consumidor final)
        }
        #endregion

        #region Retorna o crédito do cliente, quando houve uso no financeiro de caixa
        /// <summary>
        /// Finds the PAGAR account whose Ide_Origem matches, loading its customer, branch and
        /// salesperson in the same query.
        /// </summary>
        public static Financeiro_Conta getCreditoClienteFromFinanceiroCaixa(Guid ideOrigem)
        {
            var db = new Financeiro_ContaDAL();
            db.select = db.tbl.allFields() + ",\r\n" +
                           db.tbl.ClienteDR.allFields() + ",\r\n" +
                           db.tbl.FilialDR.allFields() + ",\r\n" +
                           db.tbl.FuncionarioDR.allFields();

            // All three are inner joins, so an account missing a customer, branch or salesperson
            // row is not returned.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ClienteDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.ClienteDR.Ide, db.tbl.TABLE_ALIAS) + "\r\n" +
                         SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FilialDR.TABLE_ALIAS, () => db.tbl.Filial__Codigo, () => db.tbl.FilialDR.Codigo) + "\r\n" +
                         SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Vendedor__Ide, () => db.tbl.FuncionarioDR.Ide);

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide_Origem) + ") \r\n" +
                      "AND (" + SqlFilter.equal(() => db.tbl.Pagar_Receber) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide_Origem),         System.Data.SqlDbType.UniqueIdentifier,   ideOrigem),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pagar_Receber),      System.Data.SqlDbType.VarChar,            Financeiro_Conta.PAGAR_RECEBER.PAGAR.toStringDescription())
            };
            // getJoin maps the joined columns into one Financeiro_Conta through the index builder
            // and filler defined for this query.
            return db.getJoin<Financeiro_Conta>(db.tbl.buildIndexJoinCreditoFromFinanceiroCaixa, db.tbl.fillJoinCreditoFromFinanceiroCaixa);
        }
        #endregion

        #region Busca as contas sugestão para a tela Movimento bancário para o Financeiro_contaForContaBancariaMovViewModel 
        /// <summary>
        /// Lists accounts due within the period as bank movement suggestions, optionally for one
        /// branch.
        /// </summary>
        public static List<FinanceiroContaForContaBancariaMovViewModel> listSugestaoForContaBancariaMov(DateRangeVr periodo, int filialCodigo = 0)
        {
            var db = new Financeiro_ContaDAL();

            // Customer name and first chart-of-accounts name come from the joined tables; the
            // remaining columns are read for the view model filler.
            db.select = db.tbl.allFields() + ",\r\n" + 
                        SqlField.get(() => db.tbl.ClienteDR.Nome) + ",\r\n" +
                        SqlField.get(() => db.tbl.PlanoConta1DR.Nome) + ",\r\n" +
                        SqlField.get(() => db.tbl.Pagar_Receber) + ",\r\n" +
                        SqlField.get(() => db.tbl.Valor) + ",\r\n" +
                        SqlField.get(() => db.tbl.Filial__Codigo) + ",\r\n" +
                        SqlField.get(() => db.tbl.Vencimento) + ",\r\n" +
                        SqlField.get(() => db.tbl.Ide_Destino) + ",\r\n" +
                        SqlField.get(() => db.tbl.Situacao) + ",\r\n" +
                        SqlField.get(() => db.tbl.Descricao);

            // The customer join is inner, so rows need a customer; the chart-of-accounts join is
            // left, so accounts without one are still listed with a null name.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.ClienteDR.TABLE_ALIAS, () => db.tbl.Cli_For__Ide, () => db.tbl.ClienteDR.Ide, db.tbl.TABLE_ALIAS) + "\r\n" +
                         SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.PlanoConta1DR.TABLE_ALIAS, () => db.tbl.PlanoConta1__Ide, () => db.tbl.PlanoConta1DR.Ide);

            // Vencimento is compared by date only between the IN and FN placeholders, which take
            // the period's start and end dates.
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n" +
                       SqlFilter.betweenOnlyDate(() => db.tbl.Vencimento, string.Empty, SqlFilter.DB_PARAM_IN, SqlFilter.DB_PARAM_FN);
                      
            // A filialCodigo of 0 or below adds no branch filter, so every branch is listed.
            if (filialCodigo.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial__Codigo);
            }
            // The Filial__Codigo parameter is added even when the branch filter was not appended.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),           System.Data.SqlDbType.Int,              Registro.Status.OnLine.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, string.Empty, SqlFilter.DB_PARAM_IN),           System.Data.SqlDbType.DateTime,         periodo.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Vencimento, string.Empty, SqlFilter.DB_PARAM_FN),           System.Data.SqlDbType.DateTime,         periodo.EndDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo),   System.Data.SqlDbType.Int,              filialCodigo)
            };

            // listJoin builds one view model per row with the suggestion-specific index builder
            // and filler.
            return db.listJoin<FinanceiroContaForContaBancariaMovViewModel>(db.tbl.buildIndexForSugestao, db.tbl.fillForSugestao);
        }

        #endregion
        
        #region Método para retornar as contas geradas pelo ato de recebimento.
        /// <summary>
        /// Returns the accounts generated by one receipt movement whose Status differs from the
        /// OnLine value.
        /// </summary>
        internal static List<Financeiro_Conta> listByMovimentoGeradoPorRecebimento(Guid movimentoGeradoPorRecebimento__Ide)
        {
            var db = new Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.MovimentoGeradoPorRecebimento__Ide) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoGeradoPorRecebimento__Ide),     System.Data.SqlDbType.UniqueIdentifier,          movimentoGeradoPorRecebimento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),                                  System.Data.SqlDbType.Int,                       Registro.Status.OnLine.toInt())
            };
            // Uses the plain list call with no select or join, so only the account table is read.
            return db.list();
        }
        #endregion

        #region E usado para atualizar os campos de conta usados para o contrato, segundo mostruário.
        /// <summary>
        /// Stamps Data_Alteracao with now and sets SaveWeb to false on the one account that matches
        /// both the account Ide and the contract Ide; if the account was not generated from that
        /// contract, no row changes.
        /// </summary>
        public static void updateWebFromContrato(Guid ide, Guid contrato__Ide)
        {
            var db = new Financeiro_ContaDAL();
            // equalOnlyField is used for both the SET list and the WHERE condition, so each column
            // needs exactly one parameter below.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao) + ",\r\n" +
                       SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) + " AND\r\n" +
                       SqlFilter.equalOnlyField(() => db.tbl.GeradoDoContrato__Ide);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao),           System.Data.SqlDbType.DateTime,             DateTime.Now),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb),                  System.Data.SqlDbType.Bit,                  false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),                      System.Data.SqlDbType.UniqueIdentifier,     ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.GeradoDoContrato__Ide),    System.Data.SqlDbType.UniqueIdentifier,     contrato__Ide)
            };
            // updateField writes only the columns listed in field, leaving the rest of the row
            // untouched.
            db.updateField();
        }
        #endregion
    }
}
