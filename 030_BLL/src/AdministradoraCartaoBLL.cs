/*
 * Business rules for card administrator records (AdministradoraCartao): validation, saving, soft
 * deletion, lookups by Codigo or Ide, paged searches and sync listings. Every query builds a fresh
 * AdministradoraCartaoDAL and pairs each SqlFilter clause with a SqlParameter named by
 * SqlFilter.get over the same column expression. Most reads drop rows whose Status is Excluido;
 * valNotExists and listAllBridge do not. Saving runs validation, stamps change data unless
 * Login.get.IsSyncBridge, then inserts or updates by Ide. saveTransaction wraps the save and the
 * installments (Parcela) in the shared DbHelper.instance transaction, and del soft-deletes by
 * setting Status to Excluido and saving again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity;
using Entity.Enumerators;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;
using System.Data.SqlClient;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class AdministradoraCartaoBLL
    {
        /// <summary>
        /// Throws ExceptionFP at the first rule that fails and otherwise returns true, so it never
        /// returns false. Taxa must lie in 0..99.99 and TaxaFixa must not be negative.
        /// Intermediador requires CodigoMarketPlace, and a nonzero TipoPosIntegrado requires
        /// ChaveUnicaEmpresaPos.
        /// </summary>
        public static bool isValid(AdministradoraCartao obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            // Zero is tested before the range so it gets its own message: Codigo 0 reports "Código
            // é obrigatório", while 10000 or -5 report the 1..9999 range message.
            if (obj.Codigo.Equals(0))
                throw new ExceptionFP("Código é obrigatório");

            if (obj.Codigo < 1 || obj.Codigo > 9999)
                throw new ExceptionFP("Código deve ser entre 1 e 9999");

            if (string.IsNullOrEmpty(obj.Nome))
                throw new ExceptionFP("Nome é obrigatório");

            if (string.IsNullOrEmpty(obj.Tipo))
                throw new ExceptionFP("Tipo é obrigatório");

            // Only Taxa has an upper bound: 99.99 passes and 100 fails. TaxaFixa is only checked
            // for being negative.
            if (obj.Taxa.isLessThanZero() || obj.TaxaFixa.isLessThanZero() || obj.Taxa > 99.99M)
                throw new ExceptionFP("Taxa inválida");

            if (obj.Intermediador && obj.CodigoMarketPlace.isEmpty())
                throw new ExceptionFP("Marketplace obrigatório para intermediador");


            if (obj.TipoPosIntegrado.isNotZero() && obj.ChaveUnicaEmpresaPos.isEmpty())
                throw new ExceptionFP("Chave única do Pos é obrigatório");

            return true;
        }

        /// <summary>
        /// Looks for a row by Ide alone, with no Status filter, so a soft-deleted row with the same
        /// Ide counts as existing and sends save down the update path.
        /// </summary>
        public static bool valNotExists(AdministradoraCartao obj)
        {
            var db = new AdministradoraCartaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Neither opens a transaction nor checks permission; saveTransaction and del add those
        /// around it.
        /// </summary>
        public static void save(AdministradoraCartao obj)
        {
            // Must come before isValid, which throws when Ide is empty; a new object therefore
            // gets its Guid here and keeps it for the insert.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            isValid(obj);

            // Under the sync bridge the incoming DataAlteracao and SaveWeb are kept as received.
            // Otherwise the record is stamped now, and listAllBridge, which selects by
            // DataAlteracao, will see it in any sync range that covers this moment.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            
            var dbAdmCartao = new AdministradoraCartaoDAL();

            // Insert when no row has this Ide, otherwise update the existing row, even one whose
            // Status is Excluido.
            if (valNotExists(obj))
                dbAdmCartao.insert(obj);
            else
                dbAdmCartao.update(obj);
        }

        /// <summary>
        /// Any exception, including a permission refusal or a validation error from save, is
        /// caught, rolls back the transaction and is rethrown with the bare throw so the original
        /// stack trace is kept.
        /// </summary>
        public static void saveTransaction(AdministradoraCartao obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // Permission check and log entry are skipped for sync bridge writes; for
                // interactive writes a refused permission throws before anything is saved.
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.AdministradoraCartao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.AdministradoraCartao.logGravou(obj.Codigo.ToString()), Tela.AdministradoraCartao);
                }

                save(obj);

                // Runs after save because save may generate obj.Ide, and each installment needs
                // that value as its foreign key.
                saveParcelas(obj);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Copies the parent Ide into every installment before saving it. The loop only saves the
        /// items present in obj.Parcela; it deletes nothing.
        /// </summary>
        private static void saveParcelas(AdministradoraCartao obj)
        {
            foreach (var item in obj.Parcela)
            {
                item.AdministradoraCartao__Ide = obj.Ide;
                AdministradoraCartaoParcelaBLL.save(item);
            }
        }

        /// <summary>
        /// Maps an order-by field to a qualified column. A field equal to BandeiraCartao's Nome in
        /// table-and-field form is mapped to the joined BandeiraCartaoDR column; any other field is
        /// prefixed with the type name of AdministradoraCartaoCoreDR and a dot.
        /// </summary>
        public static string getCustomOrderByName(string field)
        {
            var tbl = new AdministradoraCartaoCoreDR();

            if (field.Equals(SqlField.tableAndField(() => new BandeiraCartao().Nome)))
                return SqlField.tableAndField(() => tbl.BandeiraCartaoDR.Nome);

            return tbl.getObjectTypeName() + "." + field;
        }

        /// <summary>
        /// Steps run in order: dependency check, delete permission, log entry, bridge-mode block,
        /// then the soft delete. The row is reloaded with get, its Status set to Excluido, and it
        /// goes back through save, so it must still pass isValid to be deleted.
        /// </summary>
        public static void del(Guid pk)
        {
            isValidDelete(pk);

            PermissionValidatorBLL.valPermissao(Tela.AdministradoraCartao, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.AdministradoraCartao.logApagou(pk.ToString()), Tela.AdministradoraCartao);

            CommonBLL.verifBlockedByModoBridge();

            var obj = get(pk);

            obj.Status = Registro.Status.Excluido.toInt();
            save(obj);
        }

        /// <summary>
        /// Goes straight to the DAL; none of del's dependency, permission, log or bridge steps run
        /// here.
        /// </summary>
        public static void delAll()
        {
            new AdministradoraCartaoDAL().delAll();
        }

        /// <summary>
        /// A true result from either helper means related movements or accounts exist, and deletion
        /// is refused with the matching message.
        /// </summary>
        public static void isValidDelete(Guid ide)
        {
            if (Movimento_FinanceiroBLL.validDeleteByAdministradoraCartao(ide))
                throw new ExceptionFP("Não é possível excluir a Administradora de cartão. Existem um ou mais movimentos relacionados a ela.");

            if (Financeiro_ContaBLL.validDeleteByAdministradoraCartao(ide))
                throw new ExceptionFP("Não é possível excluir a Administradora de cartão. Existem uma ou mais contas relacionadas a ela.");
        }

        /// <summary>
        /// Returns the value getLast yields for Codigo over non-deleted rows plus one; if getLast
        /// yields 12 the next code is 13. No upper limit is applied here, so 9999 would give 10000,
        /// which isValid rejects.
        /// </summary>
        public static int nextCodigo()
        {
            var db = new AdministradoraCartaoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo) ?? "";

            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.getLast() + 1;
        }

        public static AdministradoraCartao get(int pk, FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix filtrarPix = FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos)
        {
            var db = new AdministradoraCartaoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + ") AND\r\n                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (!filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Pix);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pix), SqlDbType.Bit, filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Sim)));
            }

            return db.get();
        }

        /// <summary>
        /// Same filters as get by Codigo, but LEFT JOINs CliFor and BandeiraCartao and selects all
        /// fields of the three tables, so a record with no client or brand is still returned.
        /// </summary>
        public static AdministradoraCartao getFull(
            int codigo,
            FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix filtrarPix = FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos)
        {
            var db = new AdministradoraCartaoDAL();

            db.select = db.tbl.allFields() + @",
                           " + db.tbl.CliForDR.allFields() + @",
                           " + db.tbl.BandeiraCartaoDR.allFields();

            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT,
                                    db.tbl.CliForDR.TABLE_ALIAS,
                                    () => db.tbl.Cli_For__Ide,
                                    () => db.tbl.CliForDR.Ide,
                                    db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT,
                                    db.tbl.BandeiraCartaoDR.TABLE_ALIAS,
                                    () => db.tbl.Bandeira__Ide,
                                    () => db.tbl.BandeiraCartaoDR.Ide);

            db.where = SqlFilter.equal(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (!filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Pix);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pix), SqlDbType.Bit, filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Sim)));
            }

            return db.getJoinFull();
        }

        /// <summary>
        /// Same as the Codigo overload but matches on Ide; a soft-deleted record is not returned
        /// even when its Ide matches.
        /// </summary>
        public static AdministradoraCartao get(Guid ide, FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix filtrarPix = FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos)
        {
            var db = new AdministradoraCartaoDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND\r\n                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (!filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Pix);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pix), SqlDbType.Bit, filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Sim)));
            }

            return db.get();
        }

        /// <summary>
        /// Joined variant of get by Ide, with the same LEFT JOINs and selected fields as getFull by
        /// Codigo.
        /// </summary>
        public static AdministradoraCartao getFull(
            Guid ide,
            FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix filtrarPix = FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos)
        {
            var db = new AdministradoraCartaoDAL();

            db.select = db.tbl.allFields() + @",
                           " + db.tbl.CliForDR.allFields() + @",
                           " + db.tbl.BandeiraCartaoDR.allFields();

            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT,
                                    db.tbl.CliForDR.TABLE_ALIAS,
                                    () => db.tbl.Cli_For__Ide,
                                    () => db.tbl.CliForDR.Ide,
                                    db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT,
                                    db.tbl.BandeiraCartaoDR.TABLE_ALIAS,
                                    () => db.tbl.Bandeira__Ide,
                                    () => db.tbl.BandeiraCartaoDR.Ide);

            db.where = SqlFilter.equal(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (!filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Pix);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pix), SqlDbType.Bit, filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Sim)));
            }
            return db.getJoinFull();
        }

        /// <summary>
        /// Base query for the search lists: non-deleted rows, optional text search, default order
        /// by Nome ascending, and the given skip and take.
        /// </summary>
        private static AdministradoraCartaoDAL createDalForSearch(string search_criteria, string order_by, int skip, int take)
        {
            var db = new AdministradoraCartaoDAL();

            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (search_criteria.isNotEmpty())
            {
                // A leading "*" switches to multi-term search: "*visa*deb" becomes the terms
                // ["VISA", "DEB"], each applied through likeAll to Nome and Codigo. A lone "*"
                // yields one empty term.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    var startSearchCriteria = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND ((" + SqlFilter.likeAll(() => db.tbl.Nome, startSearchCriteria, true) + @")
                        OR (" + SqlFilter.likeAll(() => db.tbl.Codigo, startSearchCriteria, false) + "))";
                }
                else
                {
                    // Without "*" the text is a prefix match on Nome or Codigo: "vi" is sent as
                    // "vi%". Both parameters carry the same text, with Codigo compared as VarChar.
                    db.where += " AND ((" + SqlFilter.like(() => db.tbl.Nome) + ") OR (" + SqlFilter.like(() => db.tbl.Codigo) + "))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            db.orderby = string.IsNullOrEmpty(order_by) ? SqlOrderBy.ascending(() => db.tbl.Nome) ?? "" : order_by;

            db.skip = skip;
            db.take = take;

            return db;
        }

        /// <summary>
        /// Adds active-only (Inativo = 0) and the optional Pix filter to the search query. It can
        /// also exclude ShipayPixDict values: "Pix Saque" is hidden by default and "Pix Troco" is
        /// shown by default.
        /// </summary>
        private static AdministradoraCartaoDAL createDalForlistOnlyAtivos(
            string search_criteria,
            string order_by,
            int skip,
            int take,
            FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix filtrarPix,
            bool ocultarPixSaque = true,
            bool ocultarPixTroco = false)
        {
            var db = createDalForSearch(search_criteria, order_by, skip, take);

            var ocultarTiposPix = new List<string>();

            if (ocultarPixSaque)
                ocultarTiposPix.Add("Pix Saque");

            if (ocultarPixTroco)
                ocultarTiposPix.Add("Pix Troco");

            db.where += " AND (" + SqlFilter.equal(() => db.tbl.Inativo) + ")";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, false));

            if (!filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Todos))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Pix);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Pix), SqlDbType.Bit, filtrarPix.Equals(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix.Sim)));
            }

            // The NOT IN clause is only added when at least one type is hidden, so both flags
            // false adds no clause. The values go to notInForString directly, with no SqlParameter
            // added for them.
            if (ocultarTiposPix.isNotEmpty())
                db.where += " AND " + SqlFilter.notInForString(() => db.tbl.ShipayPixDict, ocultarTiposPix);

            return db;
        }

        /// <summary>
        /// Paged listing of active records with the caller's search, order and Pix visibility
        /// flags.
        /// </summary>
        public static List<AdministradoraCartao> listOnlyAtivos(string search_criteria,
            string order_by, 
            int skip,
            int take, 
            FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix filtrarPix, 
            bool ocultarPixSaque,
            bool ocultarPixTroco)
            => createDalForlistOnlyAtivos(search_criteria, order_by, skip, take, filtrarPix, ocultarPixSaque, ocultarPixTroco).listOrderByPagination();

        /// <summary>
        /// Unpaged listing of active records with no search and the default order; Pix Saque is
        /// hidden and Pix Troco is shown.
        /// </summary>
        public static List<AdministradoraCartao> listOnlyAtivos(FinanceiroContaEnumerators.AdministradoraCartaoEnumerators.FiltrarTipoPix filtrarPix)
            => createDalForlistOnlyAtivos(string.Empty, string.Empty, 0, 0, filtrarPix).listOrderBy();

        /// <summary>
        /// The Guids are matched against Ide. An empty list returns an empty list without querying,
        /// and inactive records are included.
        /// </summary>
        public static List<AdministradoraCartao> listByCodigos(List<Guid> codigos)
        {
            if (codigos.isEmpty()) return new List<AdministradoraCartao>();

            var db = new AdministradoraCartaoDAL();

            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + @")
                        AND (" + SqlFilter.inForGuid(() => db.tbl.Ide, codigos) + ")";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.list();
        }

        /// <summary>
        /// Every non-deleted record, active or not, ordered by Nome.
        /// </summary>
        public static List<AdministradoraCartao> list() => createDalForSearch(string.Empty, string.Empty, 0, 0).listOrderBy();

        /// <summary>
        /// Joined, paged listing. Unlike createDalForSearch, the text search here only looks at
        /// Nome, never Codigo.
        /// </summary>
        public static List<AdministradoraCartao> list(string search_criteria, string order_by, int skip, int take, bool? onlyAtivos)
        {
            var db = new AdministradoraCartaoDAL();

            db.select = db.tbl.allFields() + @",
                           " + db.tbl.BandeiraCartaoDR.allFields() + @",
                           " + db.tbl.CliForDR.allFields();

            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT,
                                    db.tbl.BandeiraCartaoDR.TABLE_ALIAS,
                                    () => db.tbl.Bandeira__Ide,
                                    () => db.tbl.BandeiraCartaoDR.Ide,
                                    db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT,
                                    db.tbl.CliForDR.TABLE_ALIAS,
                                    () => db.tbl.Cli_For__Ide,
                                    () => db.tbl.CliForDR.Ide);

            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";

            db.orderby = !order_by.isEmpty() ? order_by : (SqlOrderBy.ascending(() => db.tbl.Nome) ?? "");

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (search_criteria.isNotEmpty())
            {
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    var startSearchCriteria = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND (" + SqlFilter.likeAll(() => db.tbl.Nome, startSearchCriteria, true) + ")";
                }
                else
                {
                    db.where += " AND (" + SqlFilter.like(() => db.tbl.Nome) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                }
                
            }

            // Adds Inativo <> onlyAtivos: true leaves only active rows, false leaves only inactive
            // rows, and null applies no filter.
            if (onlyAtivos.HasValue)
            {
                db.where += " AND (" + SqlFilter.notEqual(() => db.tbl.Inativo) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, onlyAtivos));
            }

            db.skip = skip;
            db.take = take;

            return db.listJoinOrderByPaginationFull();
        }

        /// <summary>
        /// Reads every row whose DataAlteracao lies within BridgeBLL.DateRangeToSync, oldest first.
        /// There is no Status or Inativo filter, so deleted and inactive rows are included.
        /// </summary>
        public static List<AdministradoraCartao> listAllBridge()
        {
            var db = new AdministradoraCartaoDAL();

            //É necessário o Between por conta do horário. Muitos registros ficam com hora diferente de 00:00:00
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao) ?? "";
            // The "IN" and "FN" suffixes name the start and end parameters of the between filter.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            db.orderby += SqlOrderBy.ascending(() => db.tbl.DataAlteracao);

            return db.listOrderBy();
        }

        /// <summary>
        /// Returns one non-deleted record that uses the given brand, not a boolean; inactive
        /// records also match.
        /// </summary>
        public static AdministradoraCartao hasBandeiraCartao(Guid ideBandeira)
        {
            var db = new AdministradoraCartaoDAL();

            db.where = SqlFilter.equal(() => db.tbl.Bandeira__Ide) + @"
                       AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Bandeira__Ide), SqlDbType.UniqueIdentifier, ideBandeira),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.get();
        }

        /// <summary>
        /// Same selection as listByCodigos; an empty list returns an empty list without querying.
        /// </summary>
        public static List<AdministradoraCartao> listAdministradoraCartaoByIdes(List<Guid> ideListAdministradoraCartao)
        {
            if (ideListAdministradoraCartao.isEmpty()) return new List<AdministradoraCartao>();

            var db = new AdministradoraCartaoDAL();

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideListAdministradoraCartao.ToList()) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.VarChar, Registro.Status.Excluido.toInt())
            };

            return db.list();
        }

        /// <summary>
        /// True when another non-deleted record, one with a different Ide, already uses this
        /// Codigo. Excluding the record's own Ide lets an update keep its own code without a
        /// conflict.
        /// </summary>
        internal static bool isValidExisteAdmCartaoComMesmoCodigo(AdministradoraCartao obj)
        {
            var db = new AdministradoraCartaoDAL();

            db.where = SqlFilter.notEqual(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Codigo) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            return db.exists();
        }

        /// <summary>
        /// Splits a comma-separated list into containers and drops empty entries, without trimming:
        /// "A,,B" gives "A" and "B", and "A, B" gives "A" and " B".
        /// </summary>
        public static ObservableCollection<IdentificadorTefContainer> convertIdentificadorTefToObservableCollection(string identificadorTef)
            => new ObservableCollection<IdentificadorTefContainer>(identificadorTef.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries).Select(i => new IdentificadorTefContainer()
            {
                IdentificadorTef = i
            }));

        /// <summary>
        /// Returns one non-deleted record whose Inativo is not true. The default contains-match
        /// ("%12%") also hits a stored list holding "123". The exact match compares the whole
        /// column, so a record whose column holds several comma-separated identifiers will not
        /// match a single one.
        /// </summary>
        public static AdministradoraCartao getAdministradoraCartaoByIdentificadorTef(string identificadorTef, bool utilizarFiltroComLike = true)
        {
            var db = new AdministradoraCartaoDAL();

            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Inativo);

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, true)
            };

            if (utilizarFiltroComLike)
            {
                db.where += " AND " + SqlFilter.like(() => db.tbl.IdentificadorTef);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdentificadorTef), SqlDbType.VarChar, "%" + identificadorTef + "%"));
            }
            else
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.IdentificadorTef);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.IdentificadorTef), SqlDbType.VarChar, identificadorTef));
            }

            return db.get();
        }
    }
}
