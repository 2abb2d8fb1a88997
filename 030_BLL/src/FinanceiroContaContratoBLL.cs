/*
 * Manages recurring receivable contracts. It validates and stores a contract together with its
 * template account, queries contracts with their related records, creates receivables for each
 * contract, and writes their boletos as PDF files that can be zipped. A caller picks contracts
 * through list or getListContratosByTipoPesquisa. It then calls gerarRecebiveis, which fills each
 * contract's FinanceirosGerados and saves its new UltimaGeracao. Finally
 * startSaveBoletosContratoAsync exports those generated accounts. save opens no transaction of its
 * own: saveTransaction, del and gerarRecebiveis wrap it in DbHelper.instance transactions, and the
 * export reports through the static logHistory and step fields.
 */
using DevExpress.Xpf.Data;
using Entity;
using Entity.Enumerators;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Data.SqlClient;
using System;
using Util;
using Util.Enumerators;
using Util.Extensions;
using System.Linq;
using System.Data;
using Util.Exceptions;
using Util.Collections;
using Boleto2Net;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using System.Threading;
using System.IO.Compression;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class FinanceiroContaContratoBLL
    {
        /// <summary>
        /// Text log of the boleto export, shared by every caller because it is static. start only
        /// appends to it and never clears it, so it grows across runs until something outside this
        /// class resets it.
        /// </summary>
        public static string logHistory = string.Empty;
        /// <summary>
        /// Step counter for the logHistory lines. start increments it before each formatted entry,
        /// so the first line of a run written after a reset to zero reads "1&gt;".
        /// </summary>
        public static int step = 0;

        # region METODOS
        /// <summary>
        /// Throws ExceptionFP with a user-facing message at the first rule that fails, so only one
        /// problem is reported per call. save calls this before it changes any id, so a contract
        /// that fails validation leaves the object and the database untouched.
        /// </summary>
        public static void isValid(Entity.FinanceiroContaContrato obj)
        {
            if (obj.DataInicioContrato.isDefaultDate()) throw new ExceptionFP("Início do contrato obrigatório");
            if (obj.Intervalo.isLessThanEqualToZero()) throw new ExceptionFP("Intervalo inválido para geração do contrato");
            // A day base is only required when the interval is counted in months. Daily contracts
            // may leave DiaBase at zero.
            if (obj.isIntervaloMes() && obj.DiaBase.isLessThanEqualToZero()) throw new ExceptionFP("Dia base inválido para geração do contrato");


            // Cheque and card rules exclude each other here: a cheque contract is checked only for
            // bank and cheque number, and the card and installment rules apply only in the else
            // branch.
            if (obj.isCheque())
            {
                if (obj.FinanceiroConta.Cheque_Banco.Codigo.isZero()) throw new ExceptionFP("Banco é obrigatório");
                if (obj.FinanceiroConta.Cheque_Numero.isEmpty()) throw new ExceptionFP("Número do cheque é obrigatório");
            } else
            {
                if (obj.isCartao() && obj.FinanceiroConta.AdministradoraCartao.Codigo.isZero()) throw new ExceptionFP("Administradora do cartão é obrigatório");

                if (obj.isParcelado())
                {
                    if (obj.FinanceiroConta.Tipo_Conta.isEmpty()) throw new ExceptionFP("Tipo de parcelamento é obrigatório");
                    // A boleto installment needs a bank account (carteira), because the generated
                    // receivables copy ContaCorrenteCarteira from the template account.
                    if (obj.FinanceiroConta.Tipo_Conta.Equals(Financeiro_Conta.TIPO_CONTA.Boleto.toStringDescription()) && obj.FinanceiroConta.ContaCorrenteCarteira.Codigo.isZero()) throw new ExceptionFP("Conta bancária é obrigatória");
                    // Caps the template's nosso número at 15 characters. The check reads Length
                    // directly, so the template must carry a non-null string here.
                    if (obj.FinanceiroConta.Boleto_Nosso_Numero.Length > 15) throw new ExceptionFP("O Número do Boleto excede o tamanho limite");
                }
            }

            // An unset end date means an open-ended contract, so the order of the dates is only
            // checked when both are filled.
            if (obj.DataInicioContrato > obj.DataFimContrato && obj.DataFimContrato.isNotDefaultDate())  throw new ExceptionFP("A data inicial não pode ser maior que a data final.");
        }

        /// <summary>
        /// Returns true when no row with this Ide exists. The query does not filter on Status, so a
        /// soft-deleted contract still counts as existing, and save updates it instead of inserting
        /// a second row.
        /// </summary>
        public static bool valNotExists(FinanceiroContaContrato obj)
        {
            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, obj.Ide),
            };

            return db.notExists();
        }

        /// <summary>
        /// Saves one contract and its template account without opening a transaction, so callers
        /// that need atomicity must wrap it. The template and the contract are linked in both
        /// directions before writing: the account points back through GeradoDoContrato__Ide, and
        /// the contract holds FinanceiroConta__Ide. The contract row is written first, then the
        /// template account is saved through Financeiro_ContaBLL.
        /// </summary>
        public static void save(FinanceiroContaContrato obj)
        {
            isValid(obj);

            // New contracts get their Guid here, before the existence check, so an object with an
            // empty Ide always ends up inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            obj.FinanceiroConta.Ide = obj.FinanceiroConta.Ide.genGuidIfEmpty();
            obj.FinanceiroConta.GeradoDoContrato__Ide = obj.Ide;
            obj.FinanceiroConta__Ide = obj.FinanceiroConta.Ide;

            // Under the sync bridge the incoming DataAlteracao and SaveWeb values are kept as
            // received. Local edits stamp the current time and mark the row as not yet sent to the
            // web.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();

            // A zero Sequencia is replaced by the last stored sequence plus one. For example, if
            // the highest stored value is 57, the new contract gets 58. Rows that already have a
            // number keep it.
            if (obj.Sequencia.isZero()) obj.Sequencia = getNextSequencia();

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);

            Financeiro_ContaBLL.saveLancamentoPaiByGeradorRecebiveis(obj.FinanceiroConta);
        }

        /// <summary>
        /// Entry point for saving from the contract screen. The permission check, the audit log and
        /// the save all run inside one transaction, so a permission failure or a save error rolls
        /// back the log entry too, and the exception is rethrown to the caller.
        /// </summary>
        public static void saveTransaction(FinanceiroContaContrato obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // Sync bridge writes skip the user permission check and the audit log, matching
                // the sync bridge branch in save.
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Entity.Tela.AcessarTelaDeContratos, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.AcessarTelaDeContratos.logGravou(obj.Ide.ToString()), Entity.Tela.AcessarTelaDeContratos);
                }

                save(obj);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Soft delete: the contract is loaded, its Status is set to Excluido and it is saved again
        /// through save. The row therefore stays in the table and is later filtered out by get,
        /// list and the other Status filters.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                // The permission check and the load run before BeginTransaction. Only the log
                // entry and the save are inside the transaction.
                PermissionValidatorBLL.valPermissao(Entity.Tela.AcessarTelaDeContratos, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                FinanceiroContaContrato financeiroContaContrato = get(pk);

                DbHelper.instance.BeginTransaction();

                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Entity.Tela.AcessarTelaDeContratos.logApagou(pk.ToString()), Entity.Tela.AcessarTelaDeContratos);
                financeiroContaContrato.Status = Registro.Status.Excluido.toInt();

                save(financeiroContaContrato);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Loads one non-deleted contract with its template account and the related records, and
        /// returns it through getJoinFull. Client, branch, seller, caixa and chart of accounts are
        /// inner joins, so a contract whose account lacks any of them is not found. Card
        /// administrator, cost centre, cheque bank and bank account are left joins and may be
        /// empty. Contracts whose caixa has been deleted are also excluded.
        /// </summary>
        public static FinanceiroContaContrato get(Guid pk)
        {
            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();

            // The account data record has to be created before its allFields and TABLE_ALIAS
            // members are used in the select and join strings below.
            db.tbl.FinanceiroContaDR = new DAL.DataRecords.Financeiro_ContaDR();

            db.select = db.tbl.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.ClienteDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.FilialDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.VendedorDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.CaixaDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.PlanoConta1DR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.AdministradoraCartaoDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.CentroCustoDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.ChequeBancoDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.ContaBancariaCarteiraDR.allFields() + "";

            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.Status) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.FinanceiroContaDR.CaixaDR.Status);

            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.inner, db.tbl.FinanceiroContaDR.TABLE_ALIAS, () => db.tbl.FinanceiroConta__Ide, () => db.tbl.FinanceiroContaDR.Ide, db.tbl.TABLE_ALIAS) + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.inner, db.tbl.FinanceiroContaDR.ClienteDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Cli_For__Ide, () => db.tbl.FinanceiroContaDR.ClienteDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.inner, db.tbl.FinanceiroContaDR.FilialDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Filial__Codigo, () => db.tbl.FinanceiroContaDR.FilialDR.Codigo, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.inner, db.tbl.FinanceiroContaDR.VendedorDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Vendedor__Ide, () => db.tbl.FinanceiroContaDR.VendedorDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.inner, db.tbl.FinanceiroContaDR.CaixaDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Caixa__Ide, () => db.tbl.FinanceiroContaDR.CaixaDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.inner, db.tbl.FinanceiroContaDR.PlanoConta1DR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.PlanoConta1__Ide, () => db.tbl.FinanceiroContaDR.PlanoConta1DR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.AdministradoraCartao__Ide, () => db.tbl.FinanceiroContaDR.AdministradoraCartaoDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.CentroCustoDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Centro_Custo__Ide, () => db.tbl.FinanceiroContaDR.CentroCustoDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.ChequeBancoDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Cheque_Banco__Codigo, () => db.tbl.FinanceiroContaDR.ChequeBancoDR.Codigo, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.ContaBancariaCarteiraDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Conta_Corrente_Carteira__Ide, () => db.tbl.FinanceiroContaDR.ContaBancariaCarteiraDR.Ide, "");

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(() => db.tbl.Status, SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(() => db.tbl.FinanceiroContaDR.CaixaDR.Status, SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.getJoinFull();
        }

        /// <summary>
        /// Builds a paged query of non-deleted contracts with the same related records as get, but
        /// every join here is a left join. Each optional filter adds one AND clause and its
        /// parameter only when its argument is set: zero sequence, zero client, empty description,
        /// empty situation list or empty exclusion list add nothing. The date filter depends on
        /// tipoPesquisaData, and any other value adds no date condition. Rows are ordered by
        /// ascending Sequencia unless orderBy is given, then skip and take are applied.
        /// </summary>
        public static List<FinanceiroContaContrato> list(DateRangeVr data, int tipoPesquisaData, List<string> situacao, long searchCliente = 0, string searchDescricao = "", int sequencia = 0,
            string orderBy = "", int skip = 0, int take = 0, List<Guid> listIdeContratosAdicionados = null)
        {
            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();

            db.tbl.FinanceiroContaDR = new DAL.DataRecords.Financeiro_ContaDR();

            db.select = db.tbl.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.ClienteDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.FilialDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.VendedorDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.CaixaDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.PlanoConta1DR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.AdministradoraCartaoDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.CentroCustoDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.ChequeBancoDR.allFields() + ",\r\n                           " + db.tbl.FinanceiroContaDR.ContaBancariaCarteiraDR.allFields() + "";

            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";

            if (sequencia.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Sequencia);
                db.param.Add(SqlDbParameter.create(() => db.tbl.Sequencia, SqlDbType.Int, sequencia));
            }

            if (searchCliente.isNotZero())
            {
                db.where += " AND " + SqlFilter.like(() => db.tbl.FinanceiroContaDR.ClienteDR.Codigo);
                db.param.Add(SqlDbParameter.create(() => db.tbl.FinanceiroContaDR.ClienteDR.Codigo, SqlDbType.BigInt, searchCliente));
            }

            if (searchDescricao.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.like(() => db.tbl.FinanceiroContaDR.Descricao);
                // The description is wrapped in % on both sides, so it matches anywhere inside the
                // account description.
                db.param.Add(SqlDbParameter.create(() => db.tbl.FinanceiroContaDR.Descricao, SqlDbType.VarChar, "%" + searchDescricao + "%"));
            }

            if (situacao.isNotEmpty())
            {
                // The situation values go into the SQL text through inForString instead of through
                // db.param, unlike the other filters.
                db.where += " AND (" + SqlFilter.inForString(() => db.tbl.SituacaoContrato, situacao) + ")";
            }

            // Overlap test between the contract and the search range: the contract starts on or
            // before the range end, and it either ends on or after the range start or has the
            // default (unset) end date. For example, with a range from day 10 to day 20 of a
            // month, a contract from day 15 with no end date matches, and one that ended on day 9
            // does not.
            if (tipoPesquisaData.Equals(Util.Extensions.EnumExtension.toInt(Entity.Enumerators.ContratoEnumerators.TipoPesquisaContrato.DataBaseInicio)))
            {
                db.where += " AND " + SqlFilter.lessEqual(() => db.tbl.DataInicioContrato);
                db.where += " AND (" + SqlFilter.greaterEqual(() => db.tbl.DataFimContrato);
                // The "DEF" suffix gives a second parameter on DataFimContrato its own name, so
                // the default-date comparison does not clash with the range-start parameter on the
                // same column.
                db.where += " OR " + SqlFilter.equal(() => db.tbl.DataFimContrato, null, "DEF") + ")";
                db.param.Add(SqlDbParameter.create(() => db.tbl.DataInicioContrato, SqlDbType.DateTime, data.EndDate.Date));
                db.param.Add(SqlDbParameter.create(() => db.tbl.DataFimContrato, SqlDbType.DateTime, data.StartDate.Date));
                db.param.Add(SqlDbParameter.create(() => db.tbl.DataFimContrato, "DEF", SqlDbType.DateTime, Tool.getDefaultDateTime().Date));
            } else if (tipoPesquisaData.Equals(Util.Extensions.EnumExtension.toInt(Entity.Enumerators.ContratoEnumerators.TipoPesquisaContrato.UltimaGeracao)))
            {
                // Inclusive range on the last generation date, using the start and end dates of
                // the range with their time of day dropped.
                db.where += " AND " + SqlFilter.between(() => db.tbl.UltimaGeracao, null, "IN", "FN");
                db.param.Add(SqlDbParameter.create(() => db.tbl.UltimaGeracao, "IN", SqlDbType.DateTime, data.StartDate.Date));
                db.param.Add(SqlDbParameter.create(() => db.tbl.UltimaGeracao, "FN", SqlDbType.DateTime, data.EndDate.Date));
            } else if (tipoPesquisaData.Equals(Util.Extensions.EnumExtension.toInt(Entity.Enumerators.ContratoEnumerators.TipoPesquisaContrato.ProximoVencimento)))
            {
                 // Uses the same overlap filter as DataBaseInicio. The narrowing to contracts
                 // actually due in the range is done in memory by getListContratosByTipoPesquisa.
                 db.where += " AND " + SqlFilter.lessEqual(() => db.tbl.DataInicioContrato);
                 db.where += " AND (" + SqlFilter.greaterEqual(() => db.tbl.DataFimContrato);
                 db.where += " OR " + SqlFilter.equal(() => db.tbl.DataFimContrato, null, "DEF") + ")";
                 db.param.Add(SqlDbParameter.create(() => db.tbl.DataInicioContrato, SqlDbType.DateTime, data.EndDate.Date));
                 db.param.Add(SqlDbParameter.create(() => db.tbl.DataFimContrato, SqlDbType.DateTime, data.StartDate.Date));
                 db.param.Add(SqlDbParameter.create(() => db.tbl.DataFimContrato, "DEF", SqlDbType.DateTime, Tool.getDefaultDateTime().Date)); 
            }

            if (listIdeContratosAdicionados.isNotEmpty())
            {
                // Leaves out contracts the caller has already added to its selection, so they are
                // not offered twice.
                db.where += " AND " + SqlFilter.notInForGuid(() => db.tbl.Ide, listIdeContratosAdicionados);
            }

            db.where += " AND " + SqlFilter.notEqual(() => db.tbl.FinanceiroContaDR.CaixaDR.Status);

            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.TABLE_ALIAS, () => db.tbl.FinanceiroConta__Ide, () => db.tbl.FinanceiroContaDR.Ide, db.tbl.TABLE_ALIAS) + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.ClienteDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Cli_For__Ide, () => db.tbl.FinanceiroContaDR.ClienteDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.FilialDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Filial__Codigo, () => db.tbl.FinanceiroContaDR.FilialDR.Codigo, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.VendedorDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Vendedor__Ide, () => db.tbl.FinanceiroContaDR.VendedorDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.CaixaDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Caixa__Ide, () => db.tbl.FinanceiroContaDR.CaixaDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.PlanoConta1DR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.PlanoConta1__Ide, () => db.tbl.FinanceiroContaDR.PlanoConta1DR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.AdministradoraCartao__Ide, () => db.tbl.FinanceiroContaDR.AdministradoraCartaoDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.CentroCustoDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Centro_Custo__Ide, () => db.tbl.FinanceiroContaDR.CentroCustoDR.Ide, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.ChequeBancoDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Cheque_Banco__Codigo, () => db.tbl.FinanceiroContaDR.ChequeBancoDR.Codigo, "") + "\r\n                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.left, db.tbl.FinanceiroContaDR.ContaBancariaCarteiraDR.TABLE_ALIAS, () => db.tbl.FinanceiroContaDR.Conta_Corrente_Carteira__Ide, () => db.tbl.FinanceiroContaDR.ContaBancariaCarteiraDR.Ide, "");

            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Sequencia) : orderBy;

            // Both Status parameters are added last. Their position in db.param does not matter
            // because they are matched by name with the filters set earlier.
            db.param.Add(SqlDbParameter.create(() => db.tbl.Status, SqlDbType.Int, Registro.Status.Excluido.toInt()));
            db.param.Add(SqlDbParameter.create(() => db.tbl.FinanceiroContaDR.CaixaDR.Status, SqlDbType.Int, Registro.Status.Excluido.toInt()));
            db.skip = skip;
            db.take = take;

            return db.listJoinOrderByPaginationFull();
        }

        /// <summary>
        /// Takes the last stored Sequencia over all rows, including deleted ones, and adds one. Two
        /// saves running at the same moment can read the same value, and
        /// isValidExisteContratoComMesmaSequencia is the query that detects a repeated number.
        /// </summary>
        public static int getNextSequencia()
        {
            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();
            db.field = SqlField.onlyField(() => db.tbl.Sequencia);
            return db.getLastAll() + 1;
        }

        /// <summary>
        /// Used before the boleto export; a contract whose generation produced no receivable stops
        /// the flow with a message.
        /// </summary>
        public static void verificarSeContratoPossuiFinanceirosGerados(FinanceiroContaContrato contrato)
        {
            if (!contrato.FinanceirosGerados.Any()) throw new ExceptionFP("Boletos não encontrados");
        }

        public static void validFinanceirosGeradosFromContratoForEnvioBoletos(FinanceiroContaContrato contrato)
        {
            if (contrato.FinanceirosGerados.Any(i => !i.Tipo_Conta.Equals(Financeiro_Conta.TIPO_CONTA.Boleto.toStringDescription()))) throw new ExceptionFP("Foram detectado contas que não são do tipo boleto");
        }

        /// <summary>
        /// Fails on an empty list first, then on any generated account in any contract whose
        /// Tipo_Conta is not boleto. A contract with no generated accounts passes the second check.
        /// </summary>
        public static void validFinanceirosGeradosFromListContratosForEnvioBoletos(List<FinanceiroContaContrato> contratos)
        {
            if (!contratos.Any()) throw new ExceptionFP("Boletos não encontrados");
            if (contratos.Any(i => i.FinanceirosGerados.Any(o => !o.Tipo_Conta.Equals(Financeiro_Conta.TIPO_CONTA.Boleto.toStringDescription())))) throw new ExceptionFP("Foram detectado contas que não são do tipo boleto");
        }

        /// <summary>
        /// Bridges the grid's FetchRowsEventArgs to list: the sort and skip come from the grid, and
        /// the page size is the user's Linhas setting. For ProximoVencimento, the page returned by
        /// the database is then filtered in memory. A contract is kept only if its next generation
        /// date is no later than its end date (or it has no end date) and no later than the end of
        /// the range. A page can therefore hold fewer rows than Linhas.
        /// </summary>
        public static List<FinanceiroContaContrato> getListContratosByTipoPesquisa(int tipoPesquisa, DateRangeVr dtmData, List<string> searchSituacao,
            long codigoCliente, string searchDescricaoContrato, int searchSequencia, FetchRowsEventArgs e, List<Guid> listIdeContratosAdicionados = null)
        {
            if (tipoPesquisa.Equals(Entity.Enumerators.ContratoEnumerators.TipoPesquisaContrato.ProximoVencimento.toInt()))
            {
                return list(dtmData, tipoPesquisa, searchSituacao, codigoCliente, searchDescricaoContrato, searchSequencia, e.getOrderBy(""), e.Skip, Login.get.User.Linhas, listIdeContratosAdicionados)
                       .Where(i => (i.getProximaGeracao() <= i.DataFimContrato || i.DataFimContrato.isDefaultDate()) && i.getProximaGeracao() <= dtmData.EndDate.Date)
                       .ToList();
            }

            return list(dtmData, tipoPesquisa, searchSituacao, codigoCliente, searchDescricaoContrato, searchSequencia, e.getOrderBy(""), e.Skip, Login.get.User.Linhas, listIdeContratosAdicionados);
        }

        /// <summary>
        /// Changes listContratos in place and returns the same instance. Matching is by Sequencia,
        /// not by reference, so every entry sharing a removed contract's sequence is dropped as
        /// well.
        /// </summary>
        public static List<FinanceiroContaContrato> removerListaDeContratos(List<FinanceiroContaContrato> listContratos, List<FinanceiroContaContrato> contratosParaRemover)
        {
            contratosParaRemover.ForEach(i => listContratos.RemoveAll(o => o.Sequencia.Equals(i.Sequencia))); 

            return listContratos;
        }

        /// <summary>
        /// Checks the list is non-empty, then checks that the user may write receivables. Both
        /// failures throw before gerarRecebiveis opens any transaction.
        /// </summary>
        public static void validDadosForGeracaoContrato(List<FinanceiroContaContrato> contratos, int tipoGeracao)
        {
            if (!contratos.Any()) throw new ExceptionFP("Adicione algum contrato para geração dos recebíveis");
            PermissionValidatorBLL.valPermissao(Entity.Tela.Recebiveis_Lanc, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
        }

        /// <summary>
        /// Counts how many due dates fit between the later of the contract start and the last
        /// generation, and the contract end. Monthly contracts count calendar months inclusively.
        /// For example, a start in month 11 and an end in month 2 of the next year give 1*12 + 2 -
        /// 11 + 1 = 4. Other interval types divide the day span by the interval, round up and add
        /// one. For example, 10 days with an interval of 3 give ceil(10/3) + 1 = 5.
        /// </summary>
        public static decimal getQuantidadeTotalDeRecebiveisDoContrato(DateTime inicioContrato, DateTime fimContrato, DateTime ultimoGerado, int intervalo, int tipoIntervalo)
        {
            if (ultimoGerado > inicioContrato) inicioContrato = ultimoGerado;

            if (tipoIntervalo.Equals(Financeiro_Conta.TIPO_INTERVALO.Mensal.toInt())) return ((fimContrato.Year - inicioContrato.Year) * 12) + fimContrato.Month - inicioContrato.Month + 1;
            return Math.Ceiling((fimContrato - inicioContrato).TotalDays.toDecimal(",", ".") / intervalo.toDecimal()) + decimal.One;

        }

        /// <summary>
        /// Caps the requested quantity at what the contract still allows, but only for contracts
        /// with an end date. For example, 12 requested against 4 remaining gives 4, while an
        /// open-ended contract gets all 12.
        /// </summary>
        public static decimal calcularQuantidadeRecebiveis(Entity.FinanceiroContaContrato contrato, decimal quantidadeRequisitada)
        {
            decimal qtdTotal = getQuantidadeTotalDeRecebiveisDoContrato(contrato.DataInicioContrato, contrato.DataFimContrato, contrato.UltimaGeracao, contrato.Intervalo, contrato.TipoIntervalo);

            return quantidadeRequisitada > qtdTotal && contrato.DataFimContrato.isNotDefaultDate() ? qtdTotal : quantidadeRequisitada;
        }

        /// <summary>
        /// Turns the generator input into a requested count. QuantidadeVencimentos uses the given
        /// number as is. A monthly contract in a PeriodoEspecifico run uses the whole days of the
        /// period divided by an average month of 30.4375 days, rounded up, plus one: 90 days give
        /// ceil(2.957) + 1 = 4. Every other combination uses the day count plus one, so 9 days
        /// between the dates give 10.
        /// </summary>
        public static decimal getQuantidadeRequisitadaFromGerador(int tipoIntervalo, int tipoGeracao, DateRangeVr dataPeriodoGeracao, int quantidade)
        {
            if (tipoGeracao.Equals(Entity.Enumerators.ContratoEnumerators.TipoGeracao.QuantidadeVencimentos.toInt()))
            {
                return quantidade;
            } else if (tipoGeracao.Equals(Entity.Enumerators.ContratoEnumerators.TipoGeracao.PeriodoEspecifico.toInt()) && tipoIntervalo.Equals(Financeiro_Conta.TIPO_INTERVALO.Mensal.toInt()))
            {
                return Math.Ceiling(dataPeriodoGeracao.EndDate.Subtract(dataPeriodoGeracao.StartDate).Days / 30.4375).toDecimal() + decimal.One;

            }

            return dataPeriodoGeracao.EndDate.Subtract(dataPeriodoGeracao.StartDate).Days + 1;
        }

        /// <summary>
        /// Works out the raw due date of the next receivable; the caller then moves it to a
        /// business day. Outside PeriodoEspecifico it is simply the contract's next generation
        /// date. The conta parameter is not read.
        /// </summary>
        public static DateTime getVencimentoRecebivel(Financeiro_Conta conta, FinanceiroContaContrato contrato, int tipoGeracao, List<DateTime> datasPeriodoGeracao)
        {
            if (tipoGeracao.Equals(Entity.Enumerators.ContratoEnumerators.TipoGeracao.PeriodoEspecifico.toInt()) && contrato.TipoIntervalo.Equals(Financeiro_Conta.TIPO_INTERVALO.Mensal.toInt()))
            {
                // Takes the first month-start entry on or after the next generation date moved
                // back by DiaBase - 1 days. For example, a next generation on day 10 with DiaBase
                // 10 gives day 1 of that month, so that month's entry is chosen. If no entry
                // qualifies, FirstOrDefault returns DateTime.MinValue.
                var dataPeriodoGeracao = datasPeriodoGeracao.FirstOrDefault(i => i >= contrato.getProximaGeracao().Date.AddDays(-contrato.DiaBase + 1));
                // The day base is clamped to the month length, so DiaBase 31 in a 30-day month
                // gives day 30.
                return new DateTime(dataPeriodoGeracao.Year, dataPeriodoGeracao.Month, dataPeriodoGeracao.endOfMonth().Day < contrato.DiaBase ? dataPeriodoGeracao.endOfMonth().Day : contrato.DiaBase);
            } else if (tipoGeracao.Equals(Entity.Enumerators.ContratoEnumerators.TipoGeracao.PeriodoEspecifico.toInt()) && contrato.TipoIntervalo.Equals(Financeiro_Conta.TIPO_INTERVALO.Diario.toInt()))
            {

                // Daily contracts take the first day of the period on or after the next generation
                // date, or DateTime.MinValue when the period has no such day.
                return datasPeriodoGeracao.FirstOrDefault(i => i >= contrato.getProximaGeracao().Date);
            }

            return contrato.getProximaGeracao();
        }

        /// <summary>
        /// Lists the candidate dates of a generation period, both ends included. Monthly intervals
        /// give the first day of each month from the start month to the end month. Other intervals
        /// give every day, keeping the time of day of the start value. A start after the end gives
        /// an empty list.
        /// </summary>
        public static List<DateTime> datasDoPeriodoEstabelecidoParaGeracao(int tipoIntervalo, DateTime dataInicioGeracao, DateTime dataFimGeracao)
        {
            var datasPeriodoGeracao = new List<DateTime>();

            if (tipoIntervalo.Equals(Financeiro_Conta.TIPO_INTERVALO.Mensal.toInt()))
            {
                for (DateTime i = dataInicioGeracao.startOfMonth(); i <= dataFimGeracao.startOfMonth(); i = i.AddMonths(1))
                {
                    datasPeriodoGeracao.Add(i);
                }

            } else
            {
                for (DateTime i = dataInicioGeracao; i <= dataFimGeracao; i = i.AddDays(1))
                {
                    datasPeriodoGeracao.Add(i);
                }
            }

            return datasPeriodoGeracao;
        }

        /// <summary>
        /// True only when the contract has an end date and its next generation falls after it;
        /// open-ended contracts never reach this limit.
        /// </summary>
        public static bool checkSeOLimiteDeRecebiveisFoiGeradoParaOContrato(FinanceiroContaContrato contrato) => contrato.getProximaGeracao() > contrato.DataFimContrato && contrato.DataFimContrato.isNotDefaultDate();

        /// <summary>
        /// Because of operator precedence, the four alternatives are grouped first and then
        /// combined with the end-date check, so the method is always false for open-ended
        /// contracts. For a contract with an end date, generation stops when the next date passes
        /// the end date. In a PeriodoEspecifico run it also stops when the next date is after the
        /// period end, the period starts after the contract ends, or the contract starts after the
        /// period end.
        /// </summary>
        public static bool checkSeNaoExisteProximoVencimento(FinanceiroContaContrato contrato, int tipoGeracao, DateRangeVr periodoGeracao) => (tipoGeracao.Equals(Entity.Enumerators.ContratoEnumerators.TipoGeracao.PeriodoEspecifico.toInt()) && contrato.getProximaGeracao() > periodoGeracao.EndDate 
                                                                                                                        || contrato.getProximaGeracao().Date > contrato.DataFimContrato.Date
                                                                                                                        || (tipoGeracao.Equals(Entity.Enumerators.ContratoEnumerators.TipoGeracao.PeriodoEspecifico.toInt()) && periodoGeracao.StartDate > contrato.DataFimContrato.Date)
                                                                                                                        || (tipoGeracao.Equals(Entity.Enumerators.ContratoEnumerators.TipoGeracao.PeriodoEspecifico.toInt()) && contrato.DataInicioContrato > periodoGeracao.EndDate)) && contrato.DataFimContrato.isNotDefaultDate();

        /// <summary>
        /// Creates receivables for each selected contract, each in its own transaction. A failure
        /// rolls back only the current contract and rethrows, so earlier contracts stay committed
        /// and the method returns nothing. Each pass stops early when the contract or period limit
        /// is reached, or when the due date falls outside the period or before the contract start.
        /// After the loop the contract is saved with its new UltimaGeracao, even when no receivable
        /// was created. The returned contracts carry their new accounts in FinanceirosGerados for
        /// the boleto export.
        /// </summary>
        public static List<FinanceiroContaContrato> gerarRecebiveis(int quantidade, List<FinanceiroContaContrato> listContratosAdicionados, int tipoBusca, int tipoGeracao, DateRangeVr periodoGeracao, bool gerarComVencimentoOriginal)
        {          
            List<FinanceiroContaContrato> contratosGerados = new List<FinanceiroContaContrato>();

            validDadosForGeracaoContrato(listContratosAdicionados, tipoBusca);            

            foreach (FinanceiroContaContrato contrato in listContratosAdicionados)
            {                 
                // The requested count is computed per contract because it depends on that
                // contract's interval type, and it is then capped by the contract's end date.
                decimal qtdRecebiveis = calcularQuantidadeRecebiveis(contrato, getQuantidadeRequisitadaFromGerador(contrato.TipoIntervalo.toInt(), tipoGeracao, periodoGeracao, quantidade));
                List<Financeiro_Conta> recebiveisGerados = new List<Financeiro_Conta>();

                List<DateTime> datasPeriodoGeracao = datasDoPeriodoEstabelecidoParaGeracao(contrato.TipoIntervalo, periodoGeracao.StartDate, periodoGeracao.EndDate);

                // Card contracts load the administrator's installment setup for installment 1 at
                // the user's branch once, before the loop. Every receivable of that contract then
                // shares the same administrator object.
                if (contrato.isCartao()) contrato.FinanceiroConta.AdministradoraCartao.ParcelaSelecionada = AdministradoraCartaoParcelaBLL.getByAdministradoraComParcela(contrato.FinanceiroConta.AdministradoraCartao.Ide, 1, Login.get.Filial.Codigo);

                try
                {
                DbHelper.instance.BeginTransaction();

                // The counter only limits how many passes run; the due date itself comes from the
                // contract state on each pass.
                for (int i = 1; i <= qtdRecebiveis; i++)
                {
                    if (checkSeOLimiteDeRecebiveisFoiGeradoParaOContrato(contrato) || checkSeNaoExisteProximoVencimento(contrato, tipoGeracao, periodoGeracao))
                    {
                        break;
                    }
                    
                    // constrói os recebíveis do contrato
                    var conta = new Financeiro_Conta
                    {
                        Ide = Guid.NewGuid(),
                        Filial = contrato.FinanceiroConta.Filial,
                        Caixa = contrato.FinanceiroConta.Caixa,
                        Pagar_Receber = Financeiro_Conta.PAGAR_RECEBER.Receber.toStringDescription(),
                        Cliente = contrato.FinanceiroConta.Cliente,
                        Vendedor = contrato.FinanceiroConta.Vendedor,
                        Tipo = contrato.TipoRecebivel,
                        Valor = contrato.FinanceiroConta.Valor,
                        Valor_Final = contrato.FinanceiroConta.Valor,
                        Descricao = contrato.FinanceiroConta.Descricao,
                        GeradoDoContrato__Ide = contrato.FinanceiroConta.GeradoDoContrato__Ide,
                        Plano_Conta = contrato.FinanceiroConta.Plano_Conta,
                        Centro_Custo = contrato.FinanceiroConta.Centro_Custo,
                        Tipo_Conta = contrato.FinanceiroConta.Tipo_Conta,
                        Situacao = Financeiro_Conta.SITUACAO.ABERTA.toStringDescription(),
                        Vencimento = FeriadoBLL.proximoDiaUtil(getVencimentoRecebivel(new Financeiro_Conta(), contrato, tipoGeracao, datasPeriodoGeracao)),
                        TokenBridge = contrato.FinanceiroConta.TokenBridge
                    };
                    
                    // Precedence makes this (PeriodoEspecifico and due after the period end) or
                    // (due before the contract start). The second test also applies to
                    // QuantidadeVencimentos runs.
                    if (tipoGeracao.Equals(Entity.Enumerators.ContratoEnumerators.TipoGeracao.PeriodoEspecifico.toInt()) && conta.Vencimento > periodoGeracao.EndDate || conta.Vencimento < contrato.DataInicioContrato.Date)
                    {
                        break;
                    }

                    // armazena a última data de geração
                    contrato.UltimaGeracao = conta.Vencimento.Date;

                    // The computed date is kept as Vencimento_Original. A past due date is then
                    // moved to tomorrow unless the caller asked to keep the original due dates.
                    conta.Vencimento_Original = conta.Vencimento.Date;
                    if (conta.Vencimento < DateTime.Now && !gerarComVencimentoOriginal) conta.Vencimento = DateTime.Now.AddDays(1);
                    conta.Emissao = DateTime.Now;

                    if (contrato.isParcelado())
                    {
                        conta.ContaCorrenteCarteira = contrato.FinanceiroConta.ContaCorrenteCarteira;
                    } else
                    {
                        conta.isOutro();
                    }

                    if (contrato.isCheque())
                    {
                        conta.Cheque_Banco = contrato.FinanceiroConta.Cheque_Banco;
                        conta.Cheque_Agencia = contrato.FinanceiroConta.Cheque_Agencia;
                        conta.Cheque_Conta = contrato.FinanceiroConta.Cheque_Conta;
                        conta.Cheque_Numero = contrato.FinanceiroConta.Cheque_Numero;
                        conta.Cheque_Terceiro = contrato.FinanceiroConta.Cheque_Terceiro;
                    } else if (contrato.isCartao())
                    {
                        conta.Cartao_Numero = contrato.FinanceiroConta.Cartao_Numero;
                        conta.AdministradoraCartao = contrato.FinanceiroConta.AdministradoraCartao;
                    }

                    // Each receivable is saved against the open cash movement of the user's
                    // default caixa, looked up again on every pass.
                    Financeiro_ContaBLL.saveLancamentoByGeradorRecebiveis(conta, Financeiro_Caixa_MovBLL.getIdeCaixa_MovAbertoByCaixa(Login.get.User.Caixa_Padrao, 0, Entity.Enumerators.FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.Padrao));

                    recebiveisGerados.Add(conta);
                }

                contrato.FinanceirosGerados = recebiveisGerados;
                contratosGerados.Add(contrato);

                // Persists the updated UltimaGeracao in the same transaction as the receivables.
                // This runs even when no receivable was created.
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Entity.Tela.AcessarTelaDeContratos, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Entity.Tela.AcessarTelaDeContratos.logGravou(contrato.Ide.ToString()), Entity.Tela.AcessarTelaDeContratos);
                }

                save(contrato);

                DbHelper.instance.Commit();
                }
                catch
                {
                    DbHelper.instance.Rollback();
                    throw;
                }
            }

            return contratosGerados;
        }

        /// <summary>
        /// Runs start on a thread-pool thread. start catches its own exceptions, so the task
        /// completes normally even on failure, and errors show up only in logHistory and a final
        /// report of 100.
        /// </summary>
        public static Task startSaveBoletosContratoAsync(IProgress<int> progress, CancellationToken cancellationToken, List<FinanceiroContaContrato> contratos, bool gerarBoletosComVencimentoOriginal, string destinoArquivo, bool compactarArquivos)
        {
            return Task.Run(() =>
            {
                start(progress, cancellationToken, contratos, gerarBoletosComVencimentoOriginal, destinoArquivo, compactarArquivos);
            });
        }

        /// <summary>
        /// For each contract, builds the boleto HTML for all contracts first, then writes one PDF
        /// per generated account into a folder. The folder is named from the destination path, a
        /// timestamp to the second, the client code, the client name after formatMaxLenght(30), and
        /// the contract sequence. When compression is on, the folder is zipped next to it and then
        /// deleted. Progress is reported as 20 at the start, 40 before each zip and 100 at the end.
        /// Any exception is appended to logHistory and reported as 100 instead of being thrown.
        /// </summary>
        public static void start(IProgress<int> progress, CancellationToken cancellationToken, List<FinanceiroContaContrato> contratos, 
                                bool gerarBoletosComVencimentoOriginal, string destinoArquivo, bool compactarArquivos)
        {
            try
            {
                logHistory += string.Format("{0}>   Salvando boletos na pasta destino" , step += 1) + Environment.NewLine;
                progress.Report(20);

                Financeiro_ContaBLL.genHTMLBoletosFromGeradorDeRecebiveis(contratos, gerarBoletosComVencimentoOriginal);

                // constroi a pasta
                foreach (FinanceiroContaContrato contrato in contratos)
                {
                    // salva cada contrato em uma pasta separada
                    var caminhoArquivoFolderSeparado = string.Format("{0}\\{1}-{2}-{3}-{4}", destinoArquivo, DateTime.Now.ToString("yyyy'-'MM'-'dd'-'HH'-'mm'-'ss"),
                                                                                       contrato.FinanceiroConta__Cliente__Codigo,
                                                                                       contrato.FinanceiroConta__Cliente__Nome.formatMaxLenght(30),
                                                                                       contrato.Sequencia);

                    // cria o diretorio
                    if (!Directory.Exists(caminhoArquivoFolderSeparado)) Directory.CreateDirectory(caminhoArquivoFolderSeparado);

                    // constrói todos os recebíveis dentro da pasta
                    foreach (Financeiro_Conta contaDoContrato in contrato.FinanceirosGerados)
                    {
                        // The PDF bytes come back as an array; they are wrapped in a stream and
                        // copied through a buffer of the same length into the output file.
                        MemoryStream boletoHTMLgerados = new MemoryStream(Financeiro_ContaBLL.buildBoletosEmPdfFromContrato(contaDoContrato));

                        // salva o boleto na pasta destino
                        using (FileStream output = new FileStream(string.Format("{0}\\{1}-{2}-{3}-{4}.pdf", caminhoArquivoFolderSeparado, contaDoContrato.Vencimento.ToString("yyyy'-'MM'-'dd"),
                                                                                contrato.Sequencia, contrato.FinanceiroConta__Cliente__Nome.formatMaxLenght(30),
                                                                                contaDoContrato.Nosso_Numero), FileMode.Create, FileAccess.Write))
                        {
                            byte[] bytes = new byte[boletoHTMLgerados.Length];
                            boletoHTMLgerados.Read(bytes, 0, (int)boletoHTMLgerados.Length);
                            output.Write(bytes, 0, bytes.Length);
                            boletoHTMLgerados.Close();
                        }
                    }

                    // The zip name repeats the folder name pattern with a .zip suffix, calling
                    // DateTime.Now again each time it is built.
                    if (compactarArquivos && !Directory.Exists(string.Format("{0}\\{1}-{2}-{3}-{4}.zip", destinoArquivo, DateTime.Now.ToString("yyyy'-'MM'-'dd'-'HH'-'mm'-'ss"),
                                                                            contrato.FinanceiroConta__Cliente__Codigo,
                                                                            contrato.FinanceiroConta__Cliente__Nome.formatMaxLenght(30),
                                                                            contrato.Sequencia)))
                    {
                        logHistory += string.Format("{0}> Compactando arquivos.", step += 1) + Environment.NewLine;
                        progress.Report(40);

                        // rotina de compactar os arquivos ------------------------
                        ZipFile.CreateFromDirectory(caminhoArquivoFolderSeparado, string.Format("{0}\\{1}-{2}-{3}-{4}.zip", destinoArquivo, DateTime.Now.ToString("yyyy'-'MM'-'dd'-'HH'-'mm'-'ss"),
                                                                                            contrato.FinanceiroConta__Cliente__Codigo,
                                                                                            contrato.FinanceiroConta__Cliente__Nome.formatMaxLenght(30),
                                                                                            contrato.Sequencia));

                        // The loose PDFs are removed once they are in the zip, so only the archive
                        // is left in the destination.
                        Directory.Delete(caminhoArquivoFolderSeparado, true);
                    }
                }
                logHistory += "Arquivos salvos com sucesso." + Environment.NewLine; progress.Report(100);
            } catch (Exception ex)
            {
                logHistory += "=== ERROR ===" + Environment.NewLine + ex.getExceptionMessage();
                progress.Report(100);
            }
        }

        /// <summary>
        /// The UI treats any text in the export history as a sign that the export has progressed or
        /// finished.
        /// </summary>
        public static bool verificaProgressSaveBoletos(string historico) => historico.isNotEmpty();

        /// <summary>
        /// Keeps only contracts with at least one generated boleto; other contracts are dropped
        /// from the result.
        /// </summary>
        public static List<FinanceiroContaContrato> getContratosComBoletosFromContratoList(List<FinanceiroContaContrato> listaContratos) => listaContratos.Where(i => i.FinanceirosGerados.Any(o => o.isBoleto())).ToList();

        /// <summary>
        /// Reads only the last generation date of one contract by Ide, without a Status filter, so
        /// it also answers for soft-deleted contracts.
        /// </summary>
        public static DateTime getOnlyUltimoGeradoByContratoIde(Guid contratoIde)
        {
            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();

            db.field = SqlField.onlyField(() => db.tbl.UltimaGeracao);

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, contratoIde),
            };

            return db.execScalarDateTime();
        }

        /// <summary>
        /// An empty id list returns an empty list without a query. No joins are set, so only the
        /// contract's own columns are loaded, and deleted contracts are left out.
        /// </summary>
        public static List<FinanceiroContaContrato> listFinanceiroContaContratoByIdes(List<Guid> idesFinanceiroContaContrato)
        {
            if (idesFinanceiroContaContrato.isEmpty()) return new List<FinanceiroContaContrato>();

            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, idesFinanceiroContaContrato) + " AND \r\n                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Status, SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.list();
        }

        /// <summary>
        /// Returns true when another non-deleted contract, with a different Ide, already uses the
        /// same Sequencia. The contract being edited is excluded, so saving it again with its own
        /// number does not count as a clash.
        /// </summary>
        internal static bool isValidExisteContratoComMesmaSequencia(FinanceiroContaContrato financeiroContaContrato)
        {
            FinanceiroContaContratoDAL db = new FinanceiroContaContratoDAL();

            db.where = SqlFilter.notEqual(() => db.tbl.Ide) + " AND\r\n                          " + SqlFilter.equal(() => db.tbl.Sequencia) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Ide, SqlDbType.UniqueIdentifier, financeiroContaContrato.Ide),
                SqlDbParameter.create(() => db.tbl.Sequencia, SqlDbType.Int, financeiroContaContrato.Sequencia),
                SqlDbParameter.create(() => db.tbl.Status, SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.exists();
        }
        #endregion
    }
}
