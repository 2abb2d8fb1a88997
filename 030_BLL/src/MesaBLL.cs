/*
 * Holds the business rules for table, comanda and delivery-driver records (Mesa): validation,
 * saving, soft deletion and a wide set of lookups. Each query method creates a fresh DAL object,
 * fills its select, join, where and param members, and calls one of its list, get or exists
 * methods. Most queries leave out rows whose Status equals Excluido, so deleted records stay in
 * the table but drop out of lookups. Saves run from save(obj, tipo, ...) through save(Mesa), which
 * validates and then inserts or updates. del() marks a row deleted through that same path, all
 * inside the transaction held by the DbHelper singleton. The panel listings use OUTER APPLY to
 * attach one Movimento_Mesa row to each mesa.
 */
using DALCore.Databases.SqlRecords;
using DevExpress.Mvvm.Native;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading.Tasks;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Entity;
using Entity.Enumerators;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// All members are static and share no per-call state. Every query method below builds and
    /// discards its own DAL instance, so two calls never see each other's where text or parameters.
    /// </summary>
    public class MesaBLL
    {
        /// <summary>
        /// Created once by the static field initializer and shared by every thread that uses the
        /// class.
        /// </summary>
        private static DAL.Repositorys.MesaRepository linq = new DAL.Repositorys.MesaRepository();

        #region VALIDACOES
        /// <summary>
        /// Checks run in order, and the first that fails throws an ExceptionFP carrying a
        /// user-facing message, so a record with Numero 0 reports only the missing number even if
        /// other rules also fail. The same rules apply on insert, on update and on the soft delete
        /// done by del().
        /// </summary>
        public static void isValid(Mesa obj)
        {
            if (obj.Numero.isZero())
                throw new ExceptionFP("Número é obrigatório.");
            // valExistsMesa leaves out the row's own Ide, so re-saving an existing mesa with an
            // unchanged number does not collide with itself.
            if (valExistsMesa(obj))
                throw new ExceptionFP("Mesa já está configurada para esta filial");
            // Only the Entregador kind needs a Funcionario; for mesas and comandas
            // Funcionario__Ide may stay empty.
            if (obj.isEntregador() && obj.Funcionario__Ide.isEmpty())
                throw new ExceptionFP("Obrigatório o preenchimento do funcionário em mesas do tipo Entregador.");
            // The Status test lets a row being saved as Excluido pass even when another mesa holds
            // the same employee. del() depends on this, because it saves the row with Status
            // already set to Excluido.
            if (obj.isEntregador() && valExistsEntregadorAssociado(obj) && !obj.Status.Equals(Registro.Status.Excluido.toInt()))
                throw new ExceptionFP("Entregador já cadastrado em outra mesa.");
        }
        /// <summary>
        /// &amp;&amp; binds tighter than ||, so this reads (isMesa &amp;&amp; has associated
        /// comandas) || isEntregador. Because &amp;&amp; short-circuits, returnMesaIfAssociada is
        /// queried only for records whose isMesa() is true; drivers are refused without that
        /// lookup.
        /// </summary>
        public static void validMesaForOperacoesGourmet(Mesa mesa)
        {
            if (mesa.isMesa() && Movimento_MesaBLL.returnMesaIfAssociada(mesa).HasComandasAssociadas || mesa.isEntregador())
                throw new ExceptionFP("Operação inválida para entregadores ou mesas com associação.");
        }
        /// <summary>
        /// Throws only when isMesa() and isEntregador() both report true for the same record; any
        /// other combination returns without an error.
        /// </summary>
        public static void validMesaForJuntarMesaComandas(Mesa mesa)
        {
            if (mesa.isMesa() && mesa.isEntregador())
                throw new ExceptionFP("Operação inválida para entregadores");
        }
        /// <summary>
        /// The empty-Ide check comes first, so with no driver selected the caller's flag is never
        /// looked at.
        /// </summary>
        public static void validActionsEntregador(Funcionario entregador, bool isValidChangeStatusDelivery)
        {
            if (entregador.Ide.isEmpty())
                throw new ExceptionFP("Selecione ao menos um registro.");
            if (!isValidChangeStatusDelivery)
                throw new ExceptionFP("Não é possível alterar o delivery status de um pedido em modo de edição.");
        }
        /// <summary>
        /// Returns true when no row with this Ide has a Status other than Excluido. A row that was
        /// soft-deleted therefore counts as not existing here. save(Mesa) uses this result to
        /// choose between insert and update, and validInativarMesa uses it to skip brand-new rows.
        /// </summary>
        public static bool valNotExists(Mesa obj)
        {
            var db = new DAL.MesaDAL();
            // The Ide test sits in parentheses and is ANDed with the status test, so both must
            // hold for a row to count.
            db.where = @"(" + SqlFilter.equal(() => db.tbl.Ide) + @") AND
                           " + SqlFilter.notEqual(() => db.tbl.Status);

            // Each parameter is named through SqlFilter.get on the same column expression that the
            // filter above used, which pairs it with its placeholder in the where text.
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.notExists();
        }
        /// <summary>
        /// Returns true when another non-deleted mesa (different Ide) carries the same
        /// Funcionario__Ide and that value is not Guid.Empty. Example: saving mesa A for employee X
        /// while a live mesa B also points to X gives true. Saving A with an empty employee gives
        /// false, because the "Empty" clause rules out the match.
        /// </summary>
        public static bool valExistsEntregadorAssociado(Mesa obj)
        {
            var db = new DAL.MesaDAL();
            // The "Empty" suffix makes a second, separately named placeholder on the same
            // Funcionario__Ide column, so the column can be compared both with the record's
            // employee and with Guid.Empty.
            db.where = SqlFilter.equal(() => db.tbl.Funcionario__Ide) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Funcionario__Ide, null, "Empty") + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Ide) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Funcionario__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide, null, "Empty"), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }
        /// <summary>
        /// Returns true when another non-deleted row (different Ide) already uses this Numero. The
        /// branch restriction is added only when the record carries a positive Filial__Codigo.
        /// </summary>
        public static bool valExistsMesa(Mesa obj)
        {
            var db = new DAL.MesaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Numero) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            // With Filial__Codigo at 0 or below, no branch clause is added, so the number must be
            // unique across every branch.
            if (obj.Filial__Codigo.isGreaterThanZero())
                db.where += @" AND " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, Mesa.getFiltroFilial(obj.Filial__Codigo));
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero), System.Data.SqlDbType.Int, obj.Numero),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }
        /// <summary>
        /// Only rows that already exist are checked, so a brand-new row can be saved inactive. The
        /// rule throws for an inactive row that has an open movement or is open without items,
        /// or one that has a reservation.
        /// </summary>
        private static void validInativarMesa(Mesa mesa)
        {
            if (valNotExists(mesa))
                return;

            // An empty Guid from this lookup is taken to mean the mesa has no open movement.
            var movimentoIde = Movimento_MesaBLL.getMovimentoIdeByMesaIfOpen(mesa.Ide);
            if (mesa.Inativo && ((movimentoIde.isNotEmpty() || mesa.AbertaSemProduto) || mesa.Reserva__Ide.isNotEmpty()))
                throw new ExceptionFP("Mesa ou comanda está em uso e não pode ser inativada.");
        }
        #endregion
        #region metodos Core
        /// <summary>
        /// Metodo exclusivo para uso callback de mesa para reserva.
        /// </summary>
        /// <param name="obj"></param>
        public static void setMesaReserva(Mesa obj)
        {
            // Same validation as save(Mesa), but this path always updates and never inserts. It
            // also leaves SaveWeb unchanged.
            isValid(obj);
            // In sync-bridge mode the incoming Data_Alteracao is kept as it is; outside it, the
            // change time is stamped locally.
            if (!Login.get.IsSyncBridge)
                obj.Data_Alteracao = DateTime.Now;
            var db = new DAL.MesaDAL();
            db.update(obj);
        }
        /// <summary>
        /// Everything runs inside one transaction on the DbHelper singleton. Any exception rolls it
        /// back and is thrown again, so a range save either writes every new number or none of
        /// them. In sequence mode one record is created for each missing number from inicio to fim.
        /// In any other mode a single record is saved with Numero set to inicio.
        /// </summary>
        public static void save(Mesa obj, Mesa.TIPO_CADASTRO tipo, int inicio = 0, int fim = 0)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                if (tipo.Equals(Mesa.TIPO_CADASTRO.MesaComandaSequencia))
                {
                    // Read once, before the loop. It holds the non-deleted rows already numbered
                    // inside the range, filtered by status and number only.
                    var listOriginal = list(inicio, fim);
                    // Both bounds are inclusive. Example: inicio 5 and fim 8, with 6 already
                    // present, saves 5, 7 and 8, which is three inserts. When fim is less than
                    // inicio the loop body never runs, but the log entry below is still written.
                    for (int i = inicio; i <= fim; i++)
                    {
                        // The same obj instance is reused. Each pass overwrites Numero and gives
                        // it a new Ide, so save(obj) finds no row with that Ide and inserts
                        // instead of updating the row written on the previous pass.
                        obj.Numero = i;
                        obj.Ide = Guid.NewGuid();
                        if (!listOriginal.Any(o => o.Numero.Equals(i)))
                            save(obj);
                    }

                    // One log entry covers the whole range rather than one entry per created
                    // record. It is filed under the sequence-registration permission screen.
                    LogBLL.save
                        (
                            PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                            Tela.Mesa.logGravou($"{(Mesa.TIPO_MESA)obj.Tipo} -" + $" Número: {inicio} até {fim}, Limite: {obj.Limite}, Lugares: {obj.Lugares}, SetorIde: {obj.SetorIde}"),
                            Tela.PermiteCadastrarSequenciaMesas, false
                        );
                }
                else
                {
                    // In single mode inicio carries the number. Leaving inicio at its default of 0
                    // makes isValid throw "Número é obrigatório.".
                    obj.Numero = inicio;
                    // The turnstile-code and inactivation rules run only in single mode, and they
                    // run before any write, so their failures leave the database untouched.
                    // Sequence mode skips both.
                    validCodigoCatraca(obj);
                    validInativarMesa(obj);
                    save(obj);
                    if (obj.Equals(Mesa.TIPO_MESA.ENTREGADOR))
                        LogBLL.save
                        (
                            PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                            Tela.Mesa.logGravou($"{(Mesa.TIPO_MESA)obj.Tipo} -" + $" Número: {obj.Numero}, Entregador: {obj.Funcionario.Ide}"),
                            Tela.Mesa, false
                        );
                    else
                        LogBLL.save
                       (
                           PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir,
                           Tela.Mesa.logGravou($"{(Mesa.TIPO_MESA)obj.Tipo} -" + $" Número: {obj.Numero}, Limite: {obj.Limite}, Lugares: {obj.Lugares}, SetorIde: {obj.SetorIde}"),
                           Tela.Mesa, false
                       );
                }

                // Reached only when every save and every log call returned normally.
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                // The bare throw rethrows the same exception with its original stack trace after
                // the rollback.
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }
        /// <summary>
        /// Has no transaction of its own; the callers shown here open one around it. isValid runs
        /// before a missing Ide is generated, so for a new record the "other Ide" filters compare
        /// against Guid.Empty and rule out no real row.
        /// </summary>
        public static void save(Mesa obj)
        {
            isValid(obj);
            var db = new DAL.MesaDAL();
            // Example: a new record with an empty Ide gets a fresh Guid here. valNotExists then
            // finds no row with it, and the record is inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // Local saves stamp the change time, which places the row inside the Data_Alteracao
            // window that listAllBridge reads. They also reset SaveWeb to false; bridge-mode saves
            // leave both fields as received.
            if (Login.get.isNotSyncBridge())
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            // A row whose stored Status is Excluido counts as not existing here, so this branch
            // picks insert for it.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);

        }
        /// <summary>
        /// The bridge-mode block, the permission check and the sales check all run before the
        /// transaction starts, so a refused delete writes nothing. The delete itself is soft: the
        /// row is loaded, marked Excluido and saved back.
        /// </summary>
        public static void del(Guid ide)
        {
            try
            {
                var db = new DAL.MesaDAL();

                CommonBLL.verifBlockedByModoBridge();

                PermissionValidatorBLL.valPermissao(Tela.Mesa, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, null);
                isValidDelete(ide);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                // Loads the record with its joins; get(Guid) only returns rows that are not
                // already deleted.
                var obj = get(ide);
                // Setting Status first is what lets isValid's driver rule pass. valNotExists still
                // reads the stored, non-deleted row, so save takes the update branch and only the
                // status changes.
                obj.Status = Registro.Status.Excluido.toInt();
                save(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion
        #region
        /// <summary>
        /// Any Movimento_Mesa row pointing at this mesa blocks deletion.
        /// </summary>
        private static void isValidDelete(Guid ide)
        {
            if (valExistsMovimentoAssociado(ide))
                throw new ExceptionFP("Não é possível excluir esta mesa pois existem vendas relacionadas.");
        }
        /// <summary>
        /// There is no status filter on Movimento_Mesa, so any linked row counts, whatever its
        /// status or closing date.
        /// </summary>
        private static bool valExistsMovimentoAssociado(Guid ide)
        {
            var db = new DAL.Movimento_MesaDAL();
            // The ?? "" keeps where a string even if the filter helper returns null.
            db.where = SqlFilter.equal(() => db.tbl.Mesa__Ide) ?? "";

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Mesa__Ide), System.Data.SqlDbType.UniqueIdentifier, ide)
            };

            return db.exists();
        }
        /// <summary>
        /// Only comandas that carry a turnstile code are checked; mesas, drivers and comandas
        /// without a code return at once. The query looks for another non-deleted row (different
        /// Ide) with the same code.
        /// </summary>
        private static void validCodigoCatraca(Mesa obj)
        {
            if (obj.isNotComanda() || obj.CodigoCatraca.isEmpty())
                return;

            var db = new DAL.MesaDAL();
            db.where = SqlFilter.equal(() => db.tbl.CodigoCatraca) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Ide);

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CodigoCatraca), System.Data.SqlDbType.VarChar, obj.CodigoCatraca),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };

            // db.get() returns a record even when nothing matched; an empty Ide on it is taken as
            // no conflict. When there is a conflict, the message names the other comanda's Numero.
            var mesa = db.get();
            if (mesa.Ide.isNotEmpty())
                throw new ExceptionFP("Código de catraca já cadastrado na comanda: " + mesa.Numero);
        }
        /// <summary>
        /// Removes every row through the DAL. Nothing in this method checks permissions, bridge
        /// mode or linked sales, and no transaction is opened here.
        /// </summary>
        public static void delAll()
        {
            var db = new DAL.MesaDAL();
            db.delAll();
        }
        /// <summary>
        /// Returns every row changed inside BridgeBLL.DateRangeToSync, oldest change first. There
        /// is no Status filter, so rows soft-deleted in that window are included alongside live
        /// ones.
        /// </summary>
        public static System.Collections.Generic.List<Mesa> listAllBridge()
        {
            var db = new DAL.MesaDAL();
            db.select = db.tbl.allFields() ?? "";
            // The "IN" and "FN" suffixes give the two bounds of the same Data_Alteracao column
            // separate placeholders, matched by the two parameters below.
            db.where = SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };
            // Appended with += to whatever order text the DAL already holds.
            db.orderby += SqlOrderBy.ascending(() => db.tbl.Data_Alteracao);
            return db.listOrderBy();
        }
        /// <summary>
        /// Non-deleted rows whose Numero lies between inicio and fim, across all branches. save()
        /// uses it to skip numbers that already exist.
        /// </summary>
        public static System.Collections.Generic.List<Mesa> list(int inicio, int fim)
        {
            var db = new DAL.MesaDAL();
            db.select = db.tbl.allFields() ?? "";
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND " + SqlFilter.between(() => db.tbl.Numero, null, "IN", "FN") + @" ";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero, "IN"), System.Data.SqlDbType.Int, inicio),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero, "FN"), System.Data.SqlDbType.Int, fim)
                };
            return db.list();
        }
        /// <summary>
        /// An empty list returns an empty result without touching the database. The numbers and the
        /// branch codes go into IN lists, so the only parameter needed is the Status value.
        /// </summary>
        public static System.Collections.Generic.List<Mesa> listByNumeros(System.Collections.Generic.List<int> numeroMesas)
        {
            if (numeroMesas.isEmpty())
                return new System.Collections.Generic.List<Mesa>();
            var db = new DAL.MesaDAL();
            db.where = SqlFilter.inForInt(() => db.tbl.Numero, numeroMesas) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, Mesa.getFiltroFilial(0));

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.list();
        }
        /// <summary>
        /// Paged listing joined to sector and employee, so those columns can be shown and searched.
        /// A search text starting with '*' becomes a list of terms matched against sector name or
        /// number. Any other text is a prefix match on the same two columns. With no order_by, rows
        /// are ordered by sector name.
        /// </summary>
        public static System.Collections.Generic.List<Mesa> list(string search_criteria, string order_by = "", int skip = 0, int take = 0)
        {
            var db = new DAL.MesaDAL();
            db.skip = skip;
            db.take = take;
            // Selecting the sector and employee columns pairs with the two LEFT JOINs below. A
            // mesa without a sector or employee is still returned, with those columns empty.
            db.select = db.tbl.allFields() + ", " + db.tbl.SetorDR.allFields() + ", " + db.tbl.FuncionarioDR.allFields();
            db.join = @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.SetorDR.TABLE_ALIAS, () => db.tbl.SetorIde, () => db.tbl.SetorDR.Ide, db.tbl.TABLE_ALIAS) + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Funcionario__Ide, () => db.tbl.FuncionarioDR.Ide, "") + @"
                        ";
            db.where = @"(" + SqlFilter.notEqual(() => db.tbl.Status) + @")";
            db.orderby = order_by.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.SetorDR.Nome) ?? "" : order_by;
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
                };
            if (search_criteria.isNotEmpty())
            {
                // Safe to take the first character because an empty text never reaches this
                // branch.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    // Example: "*ab*12" becomes "AB*12" and then splits into the terms ["AB",
                    // "12"]. A bare "*" gives a single empty term.
                    var ListTextSplit = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += @" AND " + SqlFilter.likeAll(() => db.tbl.SetorDR.Nome, ListTextSplit) + @" OR " + SqlFilter.likeAll(() => db.tbl.Numero, ListTextSplit, false) + @" ";
                }
                else
                {
                    // Both columns get the typed text with "%" appended, so "12" matches numbers
                    // such as 12, 120 and 1234, and any sector name beginning with 12.
                    db.where += @" AND (" + SqlFilter.like(() => db.tbl.SetorDR.Nome, null, null, "", true) + @" OR " + SqlFilter.like(() => db.tbl.Numero, null, null, "", false) + @")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SetorDR.Nome), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                }
            }
            return db.listJoinOrderByPagination();
        }
        /// <summary>
        /// Loads one non-deleted mesa by Ide, with sector and employee columns from the LEFT JOINs.
        /// No branch or Inativo filter is applied here.
        /// </summary>
        public static Mesa get(Guid pk)
        {
            var db = new DAL.MesaDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.SetorDR.allFields() + ", " + db.tbl.FuncionarioDR.allFields();
            db.join = @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.SetorDR.TABLE_ALIAS, () => db.tbl.SetorIde, () => db.tbl.SetorDR.Ide, db.tbl.TABLE_ALIAS) + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Funcionario__Ide, () => db.tbl.FuncionarioDR.Ide, "") + @"
                        ";
            db.where = SqlFilter.equal(() => db.tbl.Ide) + @" AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
                };
            return db.getJoin();
        }
        /// <summary>
        /// Looks up by number within the current branch filter, ignoring deleted rows but not
        /// inactive ones, and without joins. getAndValidMesa relies on it and then applies its own
        /// checks.
        /// </summary>
        public static Mesa getByNumero(int numero)
        {
            var db = new DAL.MesaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Numero) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, Mesa.getFiltroFilial(0));

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero), System.Data.SqlDbType.Int, numero),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.get();
        }
        /// <summary>
        /// Checks run in order, and the first match throws. When modoAberturaComanda matches
        /// neither Abrir nor Fechar, only the existence, driver and inactive checks apply. Example:
        /// an inactive comanda opened in Abrir mode that is already flagged AbertaSemProduto
        /// reports "Comanda já está aberta", not the inactive message, because that test comes
        /// first.
        /// </summary>
        public static Mesa getAndValidMesa(int numero, int modoAberturaComanda = 0)
        {
            var mesa = getByNumero(numero);
            // An empty Ide from getByNumero means no live row has this number in the current
            // branch.
            if (mesa.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar a mesa/comanda selecionada.");
            // Unlike the other checks this throws System.Exception rather than ExceptionFP, so a
            // handler that catches only ExceptionFP does not catch it.
            if (mesa.isEntregador())
                throw new Exception("Não é possível abrir mesas do tipo entregador");
            // Abrir on a comanda already flagged as open without products is refused.
            if (modoAberturaComanda.Equals(Entity.Enumerators.GourmetEnumerators.ModoAberturaComandaEnumerator.Abrir.toInt()) && mesa.AbertaSemProduto)
                throw new ExceptionFP("Comanda já está aberta");
            if (modoAberturaComanda.Equals(Entity.Enumerators.GourmetEnumerators.ModoAberturaComandaEnumerator.Abrir.toInt()) && mesa.isNotComanda())
                throw new ExceptionFP("Opção disponível apenas para comanda");
            if (modoAberturaComanda.Equals(Entity.Enumerators.GourmetEnumerators.ModoAberturaComandaEnumerator.Fechar.toInt()) && !mesa.AbertaSemProduto)
                throw new ExceptionFP("Comanda sem produtos já fechada");
            // In either Abrir or Fechar mode, a mesa or comanda with an open movement is refused.
            if ((modoAberturaComanda.Equals(Entity.Enumerators.GourmetEnumerators.ModoAberturaComandaEnumerator.Fechar.toInt()) || modoAberturaComanda.Equals(Entity.Enumerators.GourmetEnumerators.ModoAberturaComandaEnumerator.Abrir.toInt()))
                && Movimento_MesaBLL.getMovimentoIdeByMesaIfOpen(mesa.Ide).isNotEmpty())
                throw new ExceptionFP("Não é possível abrir ou fechar comanda por este botão");
            if (mesa.Inativo)
                throw new ExceptionFP("Mesa ou comanda está inativa");

            return mesa;
        }
        /// <summary>
        /// Same columns and joins as get(Guid), but looked up by number inside the current branch
        /// filter. By default an extra Inativo = false clause hides inactive rows; passing false
        /// drops that clause.
        /// </summary>
        public static Mesa get(int numero, bool filtrarInativo = true)
        {
            var db = new DAL.MesaDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.SetorDR.allFields() + ", " + db.tbl.FuncionarioDR.allFields();
            db.join = @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.SetorDR.TABLE_ALIAS, () => db.tbl.SetorIde, () => db.tbl.SetorDR.Ide, db.tbl.TABLE_ALIAS) + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Funcionario__Ide, () => db.tbl.FuncionarioDR.Ide, "") + @"
                        ";
            db.where = SqlFilter.equal(() => db.tbl.Numero) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, Mesa.getFiltroFilial(0));

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero), System.Data.SqlDbType.Int, numero),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (filtrarInativo)
            {
                db.where += @" AND " + SqlFilter.equal(() => db.tbl.Inativo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, false));
            }

            return db.getJoin();

        }
        /// <summary>
        /// Returns the Movimento Ides for open mesas and comandas, using the query built by
        /// genMovimentoDALMesasAbertas.
        /// </summary>
        public static System.Collections.Generic.List<Guid> listIdeMovFromMesasAbertas()
        {
            var db = genMovimentoDALMesasAbertas();
            db.field = SqlField.get(() => db.tbl.Ide) ?? "";
            return db.listJoinField();
        }
        /// <summary>
        /// Same query as listIdeMovFromMesasAbertas, but it only asks whether any row exists.
        /// </summary>
        public static bool verifyMesaAberta()
        {
            var db = genMovimentoDALMesasAbertas();
            return db.existsJoin();
        }
        /// <summary>
        /// Builds a Movimento query that pairs each mesa with a single Movimento_Mesa row and keeps
        /// sales of type SAIDA. Those sales must be linked to MESA or COMANDA records with status
        /// Aberta or EmEndereco. The caller chooses whether to list Ides or test existence.
        /// </summary>
        private static DAL.MovimentoDAL genMovimentoDALMesasAbertas()
        {
            var db = new DAL.MovimentoDAL();
            var listTipoBuscados = new System.Collections.Generic.List<int>()
            {
                Entity.Mesa.TIPO_MESA.COMANDA.toInt(),
                Entity.Mesa.TIPO_MESA.MESA.toInt()
            };
            var listStatusBuscados = new System.Collections.Generic.List<int>()
            {
                Entity.Movimento_Mesa.STATUS_MESA.Aberta.toInt(),
                Entity.Movimento_Mesa.STATUS_MESA.EmEndereco.toInt()
            };

            // OUTER APPLY picks one Movimento_Mesa per mesa whose Movimento_Pai__Ide is null or
            // Guid.Empty. It prefers a row whose Data_Fechamento equals the default date, then the
            // newest Data_Abertura, then the highest Id. The sale is then LEFT JOINed on that
            // row's Ide.
            db.join = @" " + db.tbl.Movimento_MesaDR.MesaDR.TABLE_ALIAS + @"
                          OUTER APPLY (SELECT TOP 1 * FROM " + db.tbl.Movimento_MesaDR.TABLE_ALIAS + @" 
                            WHERE 
                                (" + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Mesa__Ide) + @" = " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.MesaDR.Ide) + @" AND 
                                (" + SqlFilter.isNull(() => db.tbl.Movimento_MesaDR.Movimento_Pai__Ide) + @" OR " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Movimento_Pai__Ide) + @"))
                            ORDER BY CASE WHEN " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Data_Fechamento, null, "DataCase") + @" THEN 0 ELSE 1 END, " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Data_Abertura) + @" DESC, " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Id) + @" DESC) " + SqlField.onlyTableAlias(() => db.tbl.Movimento_MesaDR.Ide) + @"
                          " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Ide, () => db.tbl.Movimento_Mesa__Ide, "");

            db.where = SqlFilter.inForInt(() => db.tbl.Movimento_MesaDR.MesaDR.Tipo, listTipoBuscados) + @" AND 
                          " + SqlFilter.inForInt(() => db.tbl.Movimento_MesaDR.StatusMesa, listStatusBuscados) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            // The first parameter serves the Guid.Empty side of the parent test inside the APPLY.
            // The "DataCase" parameter holds Util.Tool.getDefaultDateTime() for the ORDER BY CASE.
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Movimento_Pai__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Data_Fechamento, null, "DataCase"), System.Data.SqlDbType.Date, Util.Tool.getDefaultDateTime())
            };
            return db;
        }
        /// <summary>
        /// Base query for sales with no mesa: Movimento LEFT JOIN Movimento_Mesa, keeping rows
        /// whose Mesa__Ide is Guid.Empty or null, of type SAIDA, and not deleted. The two callers
        /// append their own clauses and Add their own parameters to the list created here.
        /// </summary>
        private static DAL.MovimentoDAL createDalParaVerificacaoMovimentoPendente()
        {
            var db = new DAL.MovimentoDAL();
            db.join = @" " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Ide, () => db.tbl.Movimento_Mesa__Ide, db.tbl.TABLE_ALIAS);
            db.where = @"(" + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Mesa__Ide) + @" OR " + SqlFilter.isNull(() => db.tbl.Movimento_MesaDR.Mesa__Ide) + @") AND
                           " + SqlFilter.equal(() => db.tbl.Tipo) + @" AND
                           " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Mesa__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.VarChar, Entity.Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db;
        }
        /// <summary>
        /// Counts a pending mesa-less sale: not Efetivado, not Desefetivado, and with a mesa status
        /// other than FechadaSemPagar.
        /// </summary>
        public static bool verifyPedidoAberto()
        {
            var db = createDalParaVerificacaoMovimentoPendente();
            db.where += @" AND " + SqlFilter.equal(() => db.tbl.Efetivado) + @" 
                            AND " + SqlFilter.equal(() => db.tbl.Desefetivado) + @"
                            AND " + SqlFilter.notEqual(() => db.tbl.Movimento_MesaDR.StatusMesa);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Efetivado), System.Data.SqlDbType.Bit, false));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Desefetivado), System.Data.SqlDbType.Bit, false));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.StatusMesa), System.Data.SqlDbType.Int, Movimento_Mesa.STATUS_MESA.FechadaSemPagar.toInt()));
            return db.existsJoin();
        }
        public static bool verifyDeliveryAberto()
        {
            var db = createDalParaVerificacaoMovimentoPendente();
            // The monitor's default list also holds plain sales, delivered and cancelled orders: none is open.
            var finais = new List<int> { Movimento_Delivery_Status.DELIVERY_STATUS.MesaLibreParaUso.toInt(), Movimento_Delivery_Status.DELIVERY_STATUS.Entregue.toInt(), Movimento_Delivery_Status.DELIVERY_STATUS.Cancelada.toInt() };
            // Except also removes duplicates, so the IN list holds each remaining status once.
            // Example: if the default list held A, B and Entregue, only A and B would be searched.
            db.where += @" AND " + SqlFilter.inForInt(() => db.tbl.Delivery_Status, Movimento_Delivery_StatusBLL.ListStatusDefault.Except(finais).ToList());
            return db.existsJoin();
        }

        /// <summary>
        /// Starting from Mesa, takes each MESA or COMANDA row's preferred Movimento_Mesa, with no
        /// parent filter here. It keeps only rows whose status is Aberta and returns the linked
        /// sale's Ide; EmEndereco is not included.
        /// </summary>
        public static System.Collections.Generic.List<Guid> listIdeMovimentoFromMesasAbertas(System.Collections.Generic.List<Guid> setores)
        {
            var db = new DAL.MesaDAL();
            // These related records are created here because the field, join and filter
            // expressions below reach through them.
            db.tbl.MovimentoDR = new DAL.DataRecords.MovimentoDR();
            db.tbl.Movimento_MesaDR = new DAL.DataRecords.Movimento_MesaDR();
            db.field = SqlField.get(() => db.tbl.MovimentoDR.Ide) ?? "";
            db.join = @" " + db.tbl.TABLE_ALIAS + @"
                          OUTER APPLY (SELECT TOP 1 * FROM " + db.tbl.Movimento_MesaDR.TABLE_ALIAS + @" WHERE " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Mesa__Ide) + @" = " + SqlField.tableAndField(() => db.tbl.Ide) + @" 
                          ORDER BY CASE WHEN " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Data_Fechamento, null, "DataCase") + @" THEN 0 ELSE 1 END, " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Data_Abertura) + @" DESC) " + SqlField.onlyTableAlias(() => db.tbl.Movimento_MesaDR.Ide) + @"
                          " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Ide, () => db.tbl.MovimentoDR.Movimento_Mesa__Ide, "");
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.StatusMesa) + @" AND 
                          " + SqlFilter.inForInt(() => db.tbl.Tipo, new System.Collections.Generic.List<int> { Mesa.TIPO_MESA.MESA.toInt(), Mesa.TIPO_MESA.COMANDA.toInt() });
            // The argument only decides whether a sector clause is added; the sector list placed
            // in that clause comes from Login.get.Gourmet.Setores.
            if (setores.isNotEmpty())
                db.where += @" AND " + SqlFilter.inForGuid(() => db.tbl.SetorIde, Entity.Login.get.Gourmet.Setores);

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.StatusMesa), System.Data.SqlDbType.Int, Movimento_Mesa.STATUS_MESA.Aberta.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Data_Fechamento, null, "DataCase"), System.Data.SqlDbType.Date, Util.Tool.getDefaultDateTime())
            };
            return db.listJoinField();
        }

        /// <summary>
        /// Shared builder for the table/comanda panel. The APPLY only attaches Movimento_Mesa rows
        /// whose Data_Fechamento equals the default date and whose parent is null or empty. Through
        /// OUTER APPLY, mesas with no such row still appear, with empty movement columns. Base
        /// filters: not deleted, current branch, active.
        /// </summary>
        private static DAL.MesaDAL listMesasComandasBase(System.Collections.Generic.List<Guid> setores, string numeroMesa, Guid mesaAssociada, int skip, int take, Mesa.FILTRO_TIPO_MESA tipoFiltro, int tipoListaComanda)
        {
            var db = new DAL.MesaDAL();
            db.tbl.Movimento_MesaDR = new DAL.DataRecords.Movimento_MesaDR();
            db.tbl.MovimentoDR = new DAL.DataRecords.MovimentoDR();
            db.tbl.CliForDR = new DAL.DataRecords.Cli_ForDR();
            // The select list and the group-by list below hold the same columns in the same order.
            // Any column a caller adds to select must also be added to groupby, or SQL Server
            // rejects the query.
            db.select += SqlField.get(() => db.tbl.Ide) + @",
                            " + SqlField.get(() => db.tbl.Numero) + @",
                            " + SqlField.get(() => db.tbl.Filial__Codigo) + @",
                            " + SqlField.get(() => db.tbl.ReservaData) + @", 
                            " + SqlField.get(() => db.tbl.GarcomNotificacaoData) + @", 
                            " + SqlField.get(() => db.tbl.Tipo) + @",
                            " + SqlField.get(() => db.tbl.Movimento_MesaDR.Ide) + @", 
                            " + SqlField.get(() => db.tbl.Movimento_MesaDR.Data_Abertura_Original) + @", 
                            " + SqlField.get(() => db.tbl.Movimento_MesaDR.Data_Fechamento) + @", 
                            " + SqlField.get(() => db.tbl.Movimento_MesaDR.StatusMesa) + @",
                            " + SqlField.get(() => db.tbl.Movimento_MesaDR.Mesa_Associada__Ide) + @",
                            " + SqlField.get(() => db.tbl.MesaReservaDR.Data) + @",
                            " + SqlField.get(() => db.tbl.MovimentoDR.Data_Alteracao) + @",
                            " + SqlField.get(() => db.tbl.MovimentoDR.Total_Final) + @",
                            " + SqlField.get(() => db.tbl.CliForDR.Nome) + @",
                            " + SqlField.get(() => db.tbl.ApelidoComanda) + @",
                            " + SqlField.get(() => db.tbl.AbertaSemProduto);

            db.groupby += SqlField.tableAndField(() => db.tbl.Ide) + @",
                             " + SqlField.tableAndField(() => db.tbl.Numero) + @",
                             " + SqlField.tableAndField(() => db.tbl.Filial__Codigo) + @",
                             " + SqlField.tableAndField(() => db.tbl.ReservaData) + @",
                             " + SqlField.tableAndField(() => db.tbl.GarcomNotificacaoData) + @",
                             " + SqlField.tableAndField(() => db.tbl.Tipo) + @",
                             " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Ide) + @",
                             " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Data_Abertura_Original) + @",
                             " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Data_Fechamento) + @",
                             " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.StatusMesa) + @",
                             " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Mesa_Associada__Ide) + @",
                             " + SqlField.tableAndField(() => db.tbl.MesaReservaDR.Data) + @",
                             " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Data_Alteracao) + @",
                             " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Total_Final) + @",
                             " + SqlField.tableAndField(() => db.tbl.CliForDR.Nome) + @",
                             " + SqlField.tableAndField(() => db.tbl.ApelidoComanda) + @",
                             " + SqlField.tableAndField(() => db.tbl.AbertaSemProduto);

            // Comandas are listed when their movement is Aberta or EmEndereco. A list for a new
            // order also accepts AssociadaSemPagar.
            var listStatusFiltrarComanda = new System.Collections.Generic.List<int> { Movimento_Mesa.STATUS_MESA.Aberta.toInt(), Movimento_Mesa.STATUS_MESA.EmEndereco.toInt() };

            if (tipoListaComanda.Equals(Util.Enumerators.TipoListaComanda.ComandaNovoPedido.toInt()))
                listStatusFiltrarComanda.Add(Movimento_Mesa.STATUS_MESA.AssociadaSemPagar.toInt());

            db.join = @" " + db.tbl.TABLE_ALIAS + @"
                          OUTER APPLY (SELECT TOP 1 * FROM " + db.tbl.Movimento_MesaDR.TABLE_ALIAS + @" WHERE " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Mesa__Ide) + @" = " + SqlField.tableAndField(() => db.tbl.Ide) + @"
                          AND (" + SqlFilter.isNull(() => db.tbl.Movimento_MesaDR.Movimento_Pai__Ide) + @" OR " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Movimento_Pai__Ide) + @") AND " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Data_Fechamento) + @"
                          ORDER BY CASE WHEN " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Data_Fechamento, null, "DataCase") + @" THEN 0 ELSE 1 END, " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Id) + @" DESC) " + SqlField.onlyTableAlias(() => db.tbl.Movimento_MesaDR.Ide) + @"
                          " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.MesaReservaDR.TABLE_ALIAS, () => db.tbl.Reserva__Ide, () => db.tbl.MesaReservaDR.Ide, "") + @"
                          " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Garcom_Abertura__Ide, () => db.tbl.FuncionarioDR.Ide, "") + @"
                          " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Ide, () => db.tbl.MovimentoDR.Movimento_Mesa__Ide, "") + @"
                          " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.CliForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.CliForDR.Ide, "");
            db.where = @" " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                           " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, Mesa.getFiltroFilial(0)) + @" AND
                           " + SqlFilter.equal(() => db.tbl.Inativo);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Movimento_Pai__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Data_Fechamento, null, "DataCase"), System.Data.SqlDbType.Date, Util.Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Data_Fechamento), System.Data.SqlDbType.Date, Util.Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, false)
            };
            // Three search modes. A leading '*' runs term matching on number, nickname and client
            // name. Text whose toInt() is positive is a prefix match on the number (as the parsed
            // integer) and on nickname and client name (as typed). Any other text searches only
            // nickname and client name.
            if (numeroMesa.isNotEmpty())
            {
                if (numeroMesa.Substring(0, 1).Equals("*"))
                {
                    var ListTextSplit = numeroMesa.ToUpper().Substring(1).Split('*').ToList();
                    db.where += @" AND (" + SqlFilter.likeAll(() => db.tbl.Numero, ListTextSplit, false) + @"
                                    OR   " + SqlFilter.likeAll(() => db.tbl.ApelidoComanda, ListTextSplit) + @"
                                    OR   " + SqlFilter.likeAll(() => db.tbl.CliForDR.Nome, ListTextSplit) + ")";
                }
                else if (numeroMesa.toInt().isGreaterThanZero())
                {
                    db.where += @" AND (" + SqlFilter.like(() => db.tbl.Numero, null, null, "", false) + @"
                                    OR   " + SqlFilter.like(() => db.tbl.ApelidoComanda, null, null, "", false) + @"
                                    OR   " + SqlFilter.like(() => db.tbl.CliForDR.Nome, null, null, "", false) + ")";
                    // The number pattern uses the parsed integer, while the two text patterns keep
                    // the raw input. Example: "15" gives '15%' for all three columns.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero), System.Data.SqlDbType.VarChar, numeroMesa.toInt() + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CliForDR.Nome), System.Data.SqlDbType.VarChar, numeroMesa + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ApelidoComanda), System.Data.SqlDbType.VarChar, numeroMesa + "%"));
                }
                else
                {
                    db.where += @" AND (" + SqlFilter.like(() => db.tbl.CliForDR.Nome, null, null, "", false) + @" OR
                                         " + SqlFilter.like(() => db.tbl.ApelidoComanda, null, null, "", false) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CliForDR.Nome), System.Data.SqlDbType.VarChar, numeroMesa + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ApelidoComanda), System.Data.SqlDbType.VarChar, numeroMesa + "%"));
                }
            }
            // Keeps only rows whose applied Movimento_Mesa carries this Mesa_Associada__Ide.
            if (mesaAssociada.isNotEmpty())
            {
                db.where += @" AND " + SqlFilter.like(() => db.tbl.Movimento_MesaDR.Mesa_Associada__Ide, null, null, "", false);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Mesa_Associada__Ide), System.Data.SqlDbType.UniqueIdentifier, mesaAssociada));
            }
            // The two kinds get different conditions. The MESA side gets the status list only for
            // new-order lists, plus the optional sector clause. The COMANDA side always gets the
            // status list, or else AbertaSemProduto = 1.
            if (tipoFiltro.Equals(Mesa.FILTRO_TIPO_MESA.MesaComanda))
            {
                db.where += @" AND ( " + SqlFilter.equal(() => db.tbl.Tipo, null, "Mesa");
                if (tipoListaComanda.Equals(Util.Enumerators.TipoListaComanda.ComandaNovoPedido.toInt()))
                    db.where += @" AND " + SqlFilter.inForInt(() => db.tbl.Movimento_MesaDR.StatusMesa, listStatusFiltrarComanda);
                // The sector clause is added only when some entry is not Guid.Empty, and it always
                // lets through mesas whose SetorIde is Guid.Empty.
                if (setores.Any(i => i.isNotEquals(Guid.Empty)))
                {
                    db.where += @" AND (" + SqlFilter.inForGuid(() => db.tbl.SetorIde, setores) + @" OR " + SqlFilter.equal(() => db.tbl.SetorIde) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SetorIde), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty));
                }
                db.where += @") OR (" + SqlFilter.equal(() => db.tbl.Tipo, null, "Comanda") + @" 
                                AND " + SqlFilter.inForInt(() => db.tbl.Movimento_MesaDR.StatusMesa, listStatusFiltrarComanda) + @"
                                 OR " + SqlFilter.equal(() => db.tbl.AbertaSemProduto) + ")";
                // The "Mesa" and "Comanda" suffixes give the Tipo column two placeholders, each
                // bound to its own type value.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, "Mesa"), System.Data.SqlDbType.Int, Entity.Mesa.TIPO_MESA.MESA.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, "Comanda"), System.Data.SqlDbType.Int, Entity.Mesa.TIPO_MESA.COMANDA.toInt()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AbertaSemProduto), System.Data.SqlDbType.Bit, true));
            }
            else if (tipoFiltro.Equals(Mesa.FILTRO_TIPO_MESA.Mesa))
            {
                db.where += @" AND (" + SqlFilter.inForInt(() => db.tbl.Tipo, new System.Collections.Generic.List<int> { Entity.Mesa.TIPO_MESA.MESA.toInt() }) + @")";
                if (setores.Any(i => i.isNotEquals(Guid.Empty)))
                {
                    db.where += @" AND (" + SqlFilter.inForGuid(() => db.tbl.SetorIde, setores) + @" OR " + SqlFilter.equal(() => db.tbl.SetorIde) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SetorIde), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty));
                }
            }
            else if (tipoFiltro.Equals(Mesa.FILTRO_TIPO_MESA.Comanda))
            {
                // Comanda-only lists keep comandas with a listed movement status, or those flagged
                // as open without products. No sector clause applies.
                db.where += @" AND (" + SqlFilter.inForInt(() => db.tbl.Tipo, new System.Collections.Generic.List<int> { Entity.Mesa.TIPO_MESA.COMANDA.toInt() }) + @" 
                                AND (" + SqlFilter.inForInt(() => db.tbl.Movimento_MesaDR.StatusMesa, listStatusFiltrarComanda) + @") OR " + SqlFilter.equal(() => db.tbl.AbertaSemProduto) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.AbertaSemProduto), System.Data.SqlDbType.Bit, true));
            }
            // Sorted by type, then number; skip and take are passed on for paging.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Tipo) + ", " + SqlOrderBy.ascending(() => db.tbl.Numero);
            db.skip = skip;
            db.take = take;

            return db;
        }
        public static System.Collections.Generic.List<MesaWrapper> listMesasComandas(System.Collections.Generic.List<Guid> setores, string numeroMesa = "", Guid mesaAssociada = default, int skip = 0, int take = 0, Mesa.FILTRO_TIPO_MESA tipoFiltro = Mesa.FILTRO_TIPO_MESA.MesaComanda, int tipoListaComanda = 0)
        {
            // Extends the shared query with capacity, reservation, seat, waiter and note columns.
            var db = listMesasComandasBase(setores, numeroMesa, mesaAssociada, skip, take, tipoFiltro, tipoListaComanda);
            db.select += "," + SqlField.get(() => db.tbl.Limite) + @",
                             " + SqlField.get(() => db.tbl.Reserva__Ide) + @", 
                             " + SqlField.get(() => db.tbl.Lugares) + @",
                             " + SqlField.get(() => db.tbl.Movimento_MesaDR.Qtde_Pessoas) + @", 
                             " + SqlField.get(() => db.tbl.FuncionarioDR.Apelido) + @",
                             " + SqlField.get(() => db.tbl.MovimentoDR.Observacao) + @",
                             " + SqlField.get(() => db.tbl.MesaReservaDR.Obs) + @",
                             " + SqlField.get(() => db.tbl.MesaReservaDR.QtdePessoa);
            // Mirrors the columns just added to select, as the group-by rule requires. Status is
            // grouped as well.
            db.groupby += @"," + SqlField.tableAndField(() => db.tbl.Limite) + @",
                              " + SqlField.tableAndField(() => db.tbl.Reserva__Ide) + @",
                              " + SqlField.tableAndField(() => db.tbl.Lugares) + @",
                              " + SqlField.tableAndField(() => db.tbl.Status) + @",
                              " + SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Qtde_Pessoas) + @",
                              " + SqlField.tableAndField(() => db.tbl.FuncionarioDR.Apelido) + @",
                              " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Observacao) + @",
                              " + SqlField.tableAndField(() => db.tbl.MesaReservaDR.Obs) + @",
                              " + SqlField.tableAndField(() => db.tbl.MesaReservaDR.QtdePessoa);
            var list = db.listMesasComandas();

            if (tipoFiltro.Equals(Mesa.FILTRO_TIPO_MESA.Comanda))
            {
                // Mesa_Associada__Ide is resolved as a Movimento_Mesa Ide: the helper filters on
                // Movimento_Mesa.Ide, and the match below compares it with MovimentoMesa.Ide.
                var listMesaAssociada = listMesaByMovimentoMesaIde(list.Where(i => i.MovimentoMesa.Mesa_Associada__Ide.isNotEmpty()).Select(i => i.MovimentoMesa.Mesa_Associada__Ide).ToList());
                if (listMesaAssociada.Any())
                {
                    // Every row is assigned, including rows without an association. A row with no
                    // match gets a new Mesa() rather than null.
                    foreach (var mesaWrapper in list)
                        mesaWrapper.Mesa_Associada = listMesaAssociada.FirstOrDefault(i => i.MovimentoMesa.Ide.Equals(mesaWrapper.MovimentoMesa.Mesa_Associada__Ide))?.Mesa ?? new Mesa();
                }
            }

            return list;
        }
        public static System.Collections.Generic.List<Entity.Models.View.MesaComandaViewModel.MesaViewModel> listMesasComandasViewModel(System.Collections.Generic.List<Guid> setores, string numeroMesa = "", Guid mesaAssociadaIde = default, int skip = 0, int take = 0, Mesa.FILTRO_TIPO_MESA tipoFiltro = Mesa.FILTRO_TIPO_MESA.MesaComanda, int tipoListaComanda = 0)
        {
            // Same base query as listMesasComandas. It is filled directly into view models through
            // the DAL's index and fill callbacks, without the extra columns.
            var db = listMesasComandasBase(setores, numeroMesa, mesaAssociadaIde, skip, take, tipoFiltro, tipoListaComanda);

            var retorno = db.listJoinGroupOrderByPaginationFill(db.buildIndexForListMesaComanda, db.fillForListMesaComanda);

            if (tipoFiltro.Equals(Mesa.FILTRO_TIPO_MESA.Comanda))
            {
                var listMesaAssociada = listMesaByMovimentoMesaIdeViewModel(retorno.Where(i => i.MovimentoMesaAssociadaIde.isNotEmpty()).Select(i => i.MovimentoMesaAssociadaIde).ToList());
                if (listMesaAssociada.Any())
                {
                    // For each resolved associated mesa, its number is copied onto every row that
                    // points at the same Movimento_Mesa. Rows with no match keep their filled
                    // value.
                    foreach (var mesaAssociada in listMesaAssociada)
                        retorno.Where(i => i.MovimentoMesaAssociadaIde.Equals(mesaAssociada.MovimentoMesaIde)).ToList().ForEach(i => i.NumeroMesaAssociada = mesaAssociada.Numero);
                }
            }

            return retorno;
        }
        /// <summary>
        /// RIGHT JOIN from Mesa to Movimento_Mesa, limited to the given Movimento_Mesa Ides. There
        /// is no Status filter on either table.
        /// </summary>
        private static DAL.MesaDAL listMesaByMovimentoMesaIdeBase(System.Collections.Generic.List<Guid> listMesaAssociada)
        {
            var db = new DAL.MesaDAL();
            db.tbl.Movimento_MesaDR = new DAL.DataRecords.Movimento_MesaDR();
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.RIGHT_JOIN, db.tbl.Movimento_MesaDR.TABLE_ALIAS, () => db.tbl.Movimento_MesaDR.Mesa__Ide, () => db.tbl.Ide, db.tbl.TABLE_ALIAS) ?? "";
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.Movimento_MesaDR.Ide, listMesaAssociada) + ")";
            return db;
        }
        private static System.Collections.Generic.List<Entity.Models.View.MesaComandaViewModel.MesaViewModel> listMesaByMovimentoMesaIdeViewModel(System.Collections.Generic.List<Guid> listMovimentoMesaAssociada)
        {
            // An empty list returns at once, so the IN filter is never built from an empty list.
            if (listMovimentoMesaAssociada.isEmpty())
                return new System.Collections.Generic.List<Entity.Models.View.MesaComandaViewModel.MesaViewModel>();
            var db = listMesaByMovimentoMesaIdeBase(listMovimentoMesaAssociada);
            db.select = SqlField.get(() => db.tbl.Ide) + @",
                           " + SqlField.get(() => db.tbl.Numero) + @",
                           " + SqlField.get(() => db.tbl.Movimento_MesaDR.Ide);
            // Only mesa Ide, number and Movimento_Mesa Ide are read, which is all the caller needs
            // to copy the associated number.
            return db.listJoin(db.buildIndexForListMesaComandaAssociada, db.fillForListMesaComandaAssociada);
        }
        private static System.Collections.Generic.List<Entity.MesaWrapper> listMesaByMovimentoMesaIde(System.Collections.Generic.List<Guid> loIdeMovimentoMesa)
        {
            // An empty list returns at once, without a query.
            if (loIdeMovimentoMesa.isEmpty())
                return new System.Collections.Generic.List<Entity.MesaWrapper>();
            var db = listMesaByMovimentoMesaIdeBase(loIdeMovimentoMesa);
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.Movimento_MesaDR.allFields();
            return db.listJoinMovimentoMesaRetornaOnlyMesa();
        }
        #endregion

        // Delivery
        #region Gourmet-Oppen-Delevery

        private static System.Collections.Generic.List<Mesa> fillDeliverys(System.Collections.Generic.List<Mesa> listEntregador)
        {
            // Loads the orders of every driver in one call, then gives each mesa the orders whose
            // Delivery.Entregador__Ide equals its Funcionario__Ide. Two mesas sharing an employee
            // receive the same orders.
            var listEntregadorIde = listEntregador.Select(i => i.Funcionario__Ide).ToList();
            var listMovimentoDelivery = MovimentoBLL.listMovimentosByEntregador(listEntregadorIde, true);
            foreach (var entregador in listEntregador)
                entregador.ListMovimentoDelivery = listMovimentoDelivery.Where(i => i.Delivery.Entregador__Ide.Equals(entregador.Funcionario__Ide)).ToList();
            return listEntregador;
        }

        /// <summary>
        /// With isResumo false the list comes back untouched. Otherwise only drivers named on the
        /// selected orders are kept, and each one's orders are replaced by its selected ones.
        /// Example: orders for X, X and Y with drivers X, Y and Z leaves X with 2 orders and Y with
        /// 1; Z is dropped.
        /// </summary>
        public static System.Collections.Generic.List<Mesa> makeResumoEntregas(System.Collections.Generic.List<Mesa> listMesaEntregador, System.Collections.Generic.List<Movimento> listPedidosSelecionadosForDelivery, bool isResumo)
        {
            if (isResumo)
            {
                // Grouping on the driver Ide and taking the key from each group's first item gives
                // each driver Ide once.
                var listIdeEntregadorGroupByDelivery = listPedidosSelecionadosForDelivery.GroupBy(i => i.Delivery.Entregador__Ide).Select(i => i.FirstOrDefault().Delivery.Entregador__Ide).ToList();
                listMesaEntregador = listMesaEntregador.Where(i => listIdeEntregadorGroupByDelivery.Contains(i.Funcionario__Ide)).ToList();
                foreach (var mesaEntregador in listMesaEntregador)
                    mesaEntregador.ListMovimentoDelivery = listPedidosSelecionadosForDelivery.Where(i => i.Delivery.Entregador__Ide.Equals(mesaEntregador.Funcionario__Ide)).ToList();
            }

            return listMesaEntregador;
        }
        /// <summary>
        /// Task.Run runs both the driver query and the summary on a thread-pool thread; the
        /// returned task completes with the list.
        /// </summary>
        public static Task<System.Collections.Generic.List<Mesa>> listEntregadoresForDeliveryGourmetAsync(System.Collections.Generic.List<Movimento> listPedidosSelecionadosForDelivery, bool isResumo = false) => Task.Run(() => makeResumoEntregas(listEntregadoresForDeliveryGourmet(), listPedidosSelecionadosForDelivery, isResumo));

        /// <summary>
        /// Lists live, active driver mesas in the current branch, joined to the employee and the
        /// employee's vehicle. Each driver's delivery orders are then attached.
        /// </summary>
        public static System.Collections.Generic.List<Mesa> listEntregadoresForDeliveryGourmet()
        {
            var db = new DAL.MesaDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.FuncionarioDR.allFields() + ", " + db.tbl.FuncionarioDR.VeiculoDR.allFields();
            db.join = @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.Funcionario__Ide, () => db.tbl.FuncionarioDR.Ide, db.tbl.TABLE_ALIAS) + @"
                        " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, db.tbl.FuncionarioDR.VeiculoDR.TABLE_ALIAS, () => db.tbl.FuncionarioDR.Veiculo__Ide, () => db.tbl.FuncionarioDR.VeiculoDR.Ide, "") + @"
                        ";
            // Inativo <> true keeps active drivers, and Tipo is bound to ENTREGADOR.
            db.where = SqlFilter.equal(() => db.tbl.Tipo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, Mesa.getFiltroFilial(0)) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Inativo);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), System.Data.SqlDbType.Int, Entity.Mesa.TIPO_MESA.ENTREGADOR.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), System.Data.SqlDbType.Bit, true)
                };

            return fillDeliverys(db.listJoinForDelivery());
        }

        #endregion
        /// <summary>
        /// True when any non-deleted mesa, in any branch and including the same record, points at
        /// this employee. Unlike valExistsEntregadorAssociado, no row is excluded by Ide.
        /// </summary>
        public static bool valExistsEntregadorCadastrado(Guid ide)
        {
            var db = new DAL.MesaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Funcionario__Ide) + @" AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }
        /// <summary>
        /// Returns one more than the Numero value getLast() yields over non-deleted rows with
        /// Numero above 0. A positive branch with isForCadastro matches that exact branch; a
        /// positive branch without it uses the branch filter list; 0 searches all branches.
        /// Example: if getLast() yields 7, the result is 8.
        /// </summary>
        public static int nextCodigo(int numeroFilial = 0, bool isForCadastro = false)
        {
            var db = new DAL.MesaDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Numero) ?? "";
            db.where = SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.greater(() => db.tbl.Numero, null, "min");
            if (numeroFilial.isGreaterThanZero())
            {
                if (isForCadastro)
                {
                    db.where += @" AND (" + SqlFilter.equal(() => db.tbl.Filial__Codigo) + @")";
                    // Only this branch creates the parameter list; the two parameters below are
                    // appended to it.
                    db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, numeroFilial)
                    };
                }
                else
                {
                    db.where += @" AND (" + SqlFilter.inForInt(() => db.tbl.Filial__Codigo, Mesa.getFiltroFilial(numeroFilial)) + @")";
                }
            }
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt()));
            // The "min" suffix names the lower-bound placeholder, bound to 0, so rows numbered 0
            // or below never count.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero, "min"), System.Data.SqlDbType.Int, 0));
            return db.getLast() + 1;
        }
        /// <summary>
        /// True when any non-deleted mesa is assigned to the given sector.
        /// </summary>
        public static bool existJoinMesaSetor(Guid setorIde)
        {
            var db = new DAL.MesaDAL();
            db.where = SqlFilter.equal(() => db.tbl.SetorIde) + @" AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.SetorIde), System.Data.SqlDbType.UniqueIdentifier, setorIde),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }

        /// <summary>
        /// Turns a display property name into the SQL column to sort on. Three computed properties
        /// map to the sector name, the type column and the employee code. Any other name is
        /// returned as given, so it must already be usable in an ORDER BY.
        /// </summary>
        public static string getCustomOrderByName(string field)
        {
            var tbl = new DAL.DataRecords.MesaDR();

            if (field.Equals(SqlField.onlyField<string>(() => new Entity.Mesa().SetorNome)))
                return SqlField.tableAndField(() => tbl.SetorDR.Nome);
            if (field.Equals(SqlField.onlyField<string>(() => new Entity.Mesa().getTipoMesa)))
                return SqlField.tableAndField(() => tbl.Tipo);
            if (field.Equals(SqlField.onlyField<string>(() => new Entity.Mesa().getFuncionarioCodigoWithNome)))
                return SqlField.tableAndField(() => tbl.FuncionarioDR.Codigo);

            return field;
        }
        #region ApelidoComanda

        /// <summary>
        /// Updates only the ApelidoComanda column of the non-deleted row with this Ide. The
        /// OnlyField filter helpers build the SET and WHERE text for this single-column update.
        /// </summary>
        private static void updateApelidoComanda(Guid mesa__Ide, string nomeTemporario)
        {
            var db = new DAL.MesaDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.ApelidoComanda);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) + @" 
                      AND " + SqlFilter.notEqualOnlyField(() => db.tbl.Status);

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ApelidoComanda), System.Data.SqlDbType.VarChar, nomeTemporario),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, mesa__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            db.updateField();
        }
        /// <summary>
        /// Writes an empty string, not NULL. Unlike the overload below, it leaves the passed
        /// object's ApelidoComanda unchanged.
        /// </summary>
        public static void limpaApelidoComanda(Mesa mesa) => updateApelidoComanda(mesa.Ide, string.Empty);
        public static void updateApelidoComanda(Mesa mesa, string apelidoComanda)
        {
            // The database is written first, so if the update throws, the in-memory nickname keeps
            // its old value.
            updateApelidoComanda(mesa.Ide, apelidoComanda);
            mesa.ApelidoComanda = apelidoComanda;
        }

        #endregion
        #region Utilitarios

        /// <summary>
        /// An empty list returns an empty result without a query; otherwise it returns non-deleted
        /// rows whose Ide is in the list.
        /// </summary>
        public static System.Collections.Generic.List<Mesa> listMesaByIdes(System.Collections.Generic.List<Guid> listIdesMesa)
        {
            if (listIdesMesa.isEmpty())
                return new System.Collections.Generic.List<Mesa>();
            var db = new DAL.MesaDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, listIdesMesa.ToList()) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.list();
        }
        /// <summary>
        /// Returns true when another non-deleted row (different Ide) uses the same number. No
        /// branch filter is applied, unlike valExistsMesa.
        /// </summary>
        public static bool isValidExisteMesaComMesmoNumero(Mesa obj)
        {
            var db = new DAL.MesaDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Numero) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Numero), System.Data.SqlDbType.Int, obj.Numero),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }


        /// <summary>
        /// Same single-column update pattern as updateApelidoComanda, applied to the
        /// AbertaSemProduto flag.
        /// </summary>
        private static void updateAbertoSemProdutos(Guid mesa__Ide, bool isAberto)
        {
            var db = new DAL.MesaDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.AbertaSemProduto);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqualOnlyField(() => db.tbl.Status);

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.AbertaSemProduto), System.Data.SqlDbType.Bit, isAberto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, mesa__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            db.updateField();
        }
        public static void updateAbertoSemProdutos(Mesa mesa, bool isAbertoSemProduto)
        {
            // The database is written before the object, so a failed update leaves the in-memory
            // flag as it was.
            updateAbertoSemProdutos(mesa.Ide, isAbertoSemProduto);
            mesa.AbertaSemProduto = isAbertoSemProduto;
        }
        /// <summary>
        /// Keeps a comanda's open-without-products flag in step with its current movement. Mesas
        /// and drivers are skipped.
        /// </summary>
        public static void syncAbertaSemProduto(Entity.Movimento movimento)
        {
            var mesa = movimento.Movimento_Mesa.Mesa;
            if (mesa.isNotComanda())
                return;

            // True when the movement has no entrada/saida products. Example: a comanda flagged
            // true whose movement now has items gets false written.
            var isAbbertoSemProduto = movimento.ProdutosOnlyEntradaSaida.isEmpty();
            // Writes only on a change, so saving an unchanged comanda costs no extra update.
            if (mesa.AbertaSemProduto != isAbbertoSemProduto)
                updateAbertoSemProdutos(mesa, isAbbertoSemProduto);

        }
        /// <summary>
        /// Clears the flag both in the database and on the passed object.
        /// </summary>
        public static void resetComandaAbertaSemProdutos(Mesa mesa) => updateAbertoSemProdutos(mesa, false);
        #endregion

    }
}
