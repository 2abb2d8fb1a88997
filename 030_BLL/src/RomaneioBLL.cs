/*
 * Validates, saves, deletes and queries Romaneio records, and links Movimento records to them, on
 * top of RomaneioDAL query objects. Each query builds a fresh RomaneioDAL, sets its select, join,
 * where text, parameters and paging, and then calls one DAL read or write. Writes that change
 * several rows go through the shared DbHelper.instance transaction and roll back and rethrow on
 * any exception. Reads skip rows whose Status is Invisivel, which is how del hides a record when
 * Login.get.BridgeOn is set. save stamps DataAlteracao, and listAllBridge selects rows by that
 * stamp within BridgeBLL.DateRangeToSync.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Entity;
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Exceptions;
using Util.Collections;
using Util.Extensions;
using Entity.Enumerators;
using Util.Enumerators;
using TipoPermissionEnumerator = Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator;
using Status = Util.Enumerators.Registro.Status;
using ComercialEnumerators = Entity.Enumerators.ComercialEnumerators;

namespace BLL
{
    /// <summary>
    /// Stateless holder of static methods; all shared state comes from Login.get, DbHelper.instance
    /// and the database.
    /// </summary>
    public class RomaneioBLL
    {
        /// <summary>
        /// Throws ExceptionFP on the first broken rule; save calls it after it has assigned Ide
        /// and, where allowed, Numero, so those two rules only fail for values the caller set that
        /// save did not fill in.
        /// </summary>
        public static void isValid(Romaneio obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Romaneio não possui identificador.");

            if (obj.Situacao.Equals(EnumExtension.toInt(Romaneio.SITUACAO.NaoDefinida)))
                throw new ExceptionFP("Situação não definida.");

            if (obj.Filial__Codigo.Equals(0))
                throw new ExceptionFP("Não conseguimos identificar a filial.");

            // A zero number is accepted in bridge mode or during bridge sync. Example: ModoBridge
            // true, IsSyncBridge false, Numero 0 makes save skip nextNumero, and this check lets
            // the zero through.
            if (!Login.get.ModoBridge && !Login.get.IsSyncBridge && obj.Numero.Equals(0))
                throw new ExceptionFP("Número romaneio é obrigatório.");

            if (obj.Veiculo.Ide.isEmpty())
                throw new ExceptionFP("Veículo no romaneio é obrigatório.");
        }

        /// <summary>
        /// Runs before del opens its transaction, so a refusal here writes no log entry.
        /// </summary>
        public static void isValidDelete(Guid pk)
        {
            CommonBLL.verifBlockedByModoBridge();

            // A Romaneio still referenced by any movimento cannot be removed, in either the
            // physical or the soft delete path.
            if (MovimentoBLL.valExistsRomaneio(pk))
                throw new ExceptionFP("Existe movimento relacionado a esse romaneio.");
        }

        /// <summary>
        /// Existence test by Ide alone, with no Status filter, so a soft-deleted row still counts
        /// as existing and save updates it rather than inserting a duplicate.
        /// </summary>
        public static bool valNotExists(Romaneio obj)
        {
            var db = new RomaneioDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
            };

            return db.notExists();
        }

        /// <summary>
        /// Fills derived fields, validates and then inserts or updates; it opens no transaction of
        /// its own, so callers wrap it.
        /// </summary>
        public static void save(Romaneio obj)
        {
            // Who changed the situation, and when (the manifest is read joined to that employee).
            if (!Login.get.IsSyncBridge && obj.Situacao != get(obj.Ide).Situacao)
            {
                obj.SituacaoData = DateTime.Now;
                obj.SituacaoAlteradoPor = Login.get.copyUser;
            }

            // The Ide is assigned after the situation check and before valNotExists, so a new
            // record gets a fresh Guid, is not found, and is inserted.
            if (obj.Ide.isEmpty())
                obj.Ide = Guid.NewGuid();

            // During bridge sync the incoming DataAlteracao is kept, so listAllBridge ranges on
            // the other side see the original change time.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            //Modo Bridge o usuario sempre vai salvar com 0 e o sistema determina o numero assim que o padrao estiver no ar
            if ((Login.get.IsSyncBridge && Login.get.ModoBridge && obj.Numero.Equals(0))
                || (!Login.get.ModoBridge && obj.Numero.Equals(0)))
                obj.Numero = nextNumero();

            isValid(obj);

            RomaneioDAL db = new RomaneioDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Permission, save and log entry commit together; a permission failure or validation error
        /// rolls back everything already written in the transaction.
        /// </summary>
        public static void saveTransaction(Romaneio obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                PermissionValidatorBLL.valPermissao(Tela.Romaneio, TipoPermissionEnumerator.Gravar);

                save(obj);

                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Romaneio.logGravou(obj.Ide.ToString()), Tela.Romaneio, obj.Ide);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Validation and the delete permission are checked first; the transaction starts only
        /// after both pass.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                isValidDelete(pk);

                PermissionValidatorBLL.valPermissao(Tela.Romaneio, TipoPermissionEnumerator.Apagar);

                DbHelper.instance.BeginTransaction();

                // The log entry is written before the row is removed, inside the same transaction,
                // so a failed delete also undoes the log.
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Romaneio.logApagou(pk.ToString()), Tela.Romaneio, pk);

                // Without BridgeOn the row is physically deleted; with it, the record is kept and
                // marked Invisivel so that synchronisation can still carry the change.
                if (!Login.get.BridgeOn)
                {
                    RomaneioDAL db = new RomaneioDAL();
                    db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) + ")";
                    db.param = new List<System.Data.SqlClient.SqlParameter>
                    {
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk),
                    };
                    db.del();
                }
                else
                {
                    // get still finds the row here because its Status has not yet been stored as
                    // Invisivel.
                    var romaneio = get(pk);
                    romaneio.Status = Status.Invisivel.toInt();

                    // save stamps DataAlteracao (outside sync), which places this soft delete
                    // inside a later listAllBridge date range.
                    save(romaneio);
                }

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Deletes through the DAL with no permission check, validation, log entry or transaction
        /// of its own.
        /// </summary>
        public static void delAll()
        {
            var db = new RomaneioDAL();
            db.delAll();
        }

        /// <summary>
        /// Returns one more than the value db.getLast reads from the Numero field among rows with
        /// Numero above 0; for example a last number of 41 yields 42. Rows of any Status, including
        /// Invisivel, take part.
        /// </summary>
        public static int nextNumero()
        {
            RomaneioDAL db = new RomaneioDAL();
            db.field = SqlField.tableAndField<int>(() => db.tbl.Numero) ?? "";
            db.where = "(" + SqlFilter.greater<int>(() => db.tbl.Numero) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Numero), System.Data.SqlDbType.Int, 0), //identificador
            };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Counts rows of the logged-in branch that are not Invisivel and whose situation is
        /// neither Concluido nor Cancelado.
        /// </summary>
        public static int countRomaneioEmAberto()
        {
            RomaneioDAL db = new RomaneioDAL();
            db.where = "(" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ") AND (" + SqlFilter.notInForInt<int>(() => db.tbl.Situacao, new List<int> { Romaneio.SITUACAO.Concluido.toInt(),
                Romaneio.SITUACAO.Cancelado.toInt() }) + ") AND (" + SqlFilter.equal<int>(() => db.tbl.Filial__Codigo) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, Login.get.Filial.Codigo)
            };
            return db.count();
        }

        /// <summary>
        /// The stored copy is not reloaded here; isBlocked is called on the object the caller
        /// passes in.
        /// </summary>
        public static void isValidAssociar(Romaneio romaneio)
        {
            if (romaneio.Ide.isEmpty())
                throw new ExceptionFP("Selecione um romaneio.");

            romaneio.isBlocked();
        }

        /// <summary>
        /// Links one movimento to the Romaneio, setting the in-memory reference as well as storing
        /// the link, and logs it under the Romaneio screen.
        /// </summary>
        public static void associarMovimentoTransaction(Romaneio romaneio, Movimento movimento)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                // The permission check runs inside the transaction, so a refusal reaches the
                // rollback in the catch.
                PermissionValidatorBLL.valPermissao(Tela.RomaneioAssociarMovimento, TipoPermissionEnumerator.Permitir);

                isValidAssociar(romaneio);

                movimento.Romaneio = romaneio;
                MovimentoBLL.saveRomaneio(movimento.Ide, movimento.Romaneio.Ide);

                LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.RomaneioAssociarMovimento.logPermitiu(romaneio.getLogAssociou(movimento)), Tela.Romaneio, romaneio.Ide);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Checks the bridge-mode block and then the blocked state of the stored record, not of the
        /// caller's possibly edited copy.
        /// </summary>
        private static void isValidConcluir(Romaneio romaneio)
        {
            CommonBLL.verifBlockedByModoBridge();

            isBlocked(romaneio);
        }

        /// <summary>
        /// Reloads the record by Ide so that isBlocked sees the situation as saved, before this
        /// call changes it.
        /// </summary>
        private static void isBlocked(Romaneio romaneio)
        {
            var objBeforeUpdate = get(romaneio.Ide);

            objBeforeUpdate.isBlocked();
        }

        /// <summary>
        /// Validation and permission run before the transaction; then the situation is set and
        /// saved, so save sees a change from the stored value and stamps SituacaoData and
        /// SituacaoAlteradoPor unless syncing.
        /// </summary>
        public static void concluirMovimento(Romaneio romaneio)
        {
            try
            {
                isValidConcluir(romaneio);

                PermissionValidatorBLL.valPermissao(Tela.Romaneio, TipoPermissionEnumerator.Gravar);

                DbHelper.instance.BeginTransaction();

                romaneio.Situacao = Romaneio.SITUACAO.Concluido.toInt();
                // Setting Situacao before save matters, since save compares it against the stored
                // value to decide on the stamps.
                save(romaneio);

                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Romaneio.logPermitiu(romaneio.getLogConcluiu), Tela.Romaneio, romaneio.Ide);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The movimento must have an Ide and a linked Romaneio with an Ide; the blocked check runs
        /// on the Romaneio carried by the movimento.
        /// </summary>
        private static void isValidRemoverAssociar(Movimento movimento)
        {
            if (movimento.Ide.isEmpty())
                throw new ExceptionFP("Movimento não foi encontrado.");

            if (movimento.Romaneio.Ide.isEmpty())
                throw new ExceptionFP("Movimento não está relacionado a um Romaneio.");

            movimento.Romaneio.isBlocked();
        }

        public static void removerAssociarMovimento(Movimento movimento)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                PermissionValidatorBLL.valPermissao(Tela.RomaneioRemoverAssociarMovimento, TipoPermissionEnumerator.Permitir);

                isValidRemoverAssociar(movimento);

                // The log is written before the link is cleared because both the message and the
                // logged Ide read movimento.Romaneio, which is replaced two lines below.
                LogBLL.save(TipoPermissionEnumerator.Permitir, Tela.RomaneioRemoverAssociarMovimento.logPermitiu(Romaneio.getLogRemoveuAssociacao(movimento)), Tela.Romaneio, movimento.Romaneio.Ide);

                // A fresh Romaneio replaces the link, and its Ide is what saveRomaneio stores for
                // the movimento.
                movimento.Romaneio = new Romaneio();
                MovimentoBLL.saveRomaneio(movimento.Ide, movimento.Romaneio.Ide);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Loads one non-Invisivel record joined to its vehicle; an empty pk returns a fresh
        /// Romaneio and no query is run.
        /// </summary>
        public static Romaneio get(Guid pk)
        {
            RomaneioDAL db = new RomaneioDAL();
            db.select = db.tbl.selectJoinVeiculo();
            db.join = db.tbl.joinVeiculo();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk), //identificador
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
            };
            return pk.isNotEmpty() ? db.getJoin() : new Romaneio();
        }

        /// <summary>
        /// Two reads: the record with fields computed from its movimentos, then the linked product
        /// lines; an empty pk returns a fresh Romaneio with no query.
        /// </summary>
        public static Romaneio getFull(Guid pk)
        {
            return pk.isNotEmpty() ? fillFullWithMovimentoRelacionado(getCalculateFieldsMovimento(pk)) : new Romaneio();
        }

        /// <summary>
        /// Product lines are loaded only when the record has an Ide, so an unloaded or fresh object
        /// comes back untouched.
        /// </summary>
        public static Romaneio fillFullWithMovimentoRelacionado(Romaneio romanio)
        {
            if (romanio.Ide.isNotEmpty())
                romanio.MovimentoRelacionado = listMovimentoProdutoRelacionadoRomaneio(romanio);
            return romanio;
        }

        /// <summary>
        /// Lists product lines of the movimentos linked to this Romaneio, with product, class, unit
        /// and client data, skipping Invisivel movimentos.
        /// </summary>
        public static List<Movimento_ProdutoWrapper> listMovimentoProdutoRelacionadoRomaneio(Romaneio romaneio)
        {
            RomaneioDAL db = new RomaneioDAL();
            // The select and join below read db.tbl.MovimentoDR.Movimento_ProdutoDR, so it is set
            // before they are built.
            db.tbl.MovimentoDR.Movimento_ProdutoDR = new Movimento_ProdutoDR();
            db.select = db.tbl.MovimentoDR.Movimento_ProdutoDR.selectJoinProdutoClasseUnidade() + @",
                           " + db.tbl.MovimentoDR.selectJoinCliente();
            db.join = db.tbl.MovimentoDR.Movimento_ProdutoDR.joinProdutoClasseUnidade() + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.MovimentoDR.Cli_ForDR.Ide);
            // Only product lines of type Venda or Bonificado are kept, matched by their
            // description strings, which are inlined in the SQL rather than bound as parameters.
            db.where = SqlFilter.equal<int>(() => db.tbl.MovimentoDR.Romaneio__Ide) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.MovimentoDR.Status) + @" AND 
                          " + SqlFilter.inForString<int>(() => db.tbl.MovimentoDR.Movimento_ProdutoDR.Tipo, new List<string> { Movimento_Produto.TIPO.Venda.toStringDescription(), Movimento_Produto.TIPO.Bonificado.toStringDescription() });
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Romaneio__Ide), System.Data.SqlDbType.UniqueIdentifier, romaneio.Ide),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
            };

            return db.listMovimentoProdutoRelacionado();
        }

        /// <summary>
        /// Like get, but with select and join helpers that add values computed from the record's
        /// movimentos.
        /// </summary>
        public static Romaneio getCalculateFieldsMovimento(Guid pk)
        {
            RomaneioDAL db = new RomaneioDAL();
            db.select = db.tbl.selectJoinVeiculoCalculateFieldMovimento();
            db.join = db.tbl.joinVeiculoCalculateFieldMovimento();
            db.where = SqlFilter.equal<int>(() => db.tbl.Ide) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            // A MovimentoDR.Status value is bound as in list and listForSearchRomaneioView, next
            // to the two parameters named in the where clause.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk), //identificador
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
            };

            // The query is prepared either way but only runs for a non-empty pk.
            return pk.isNotEmpty() ? db.getJoinSelectCalculateFieldsMovimento() : new Romaneio();
        }

        /// <summary>
        /// Both dates must be set and the end may not precede the start; equal dates pass.
        /// </summary>
        public static void isValidForSearch(DateTime datain, DateTime datafn)
        {
            if (datain.isDefaultDate() || datafn.isDefaultDate())
                throw new Util.Exceptions.ExceptionFP("Data inicial e final é obrigatória.");

            if (datafn < datain)
                throw new Util.Exceptions.ExceptionFP("Data final não pode ser anterior a data inicial.");
        }

        /// <summary>
        /// Paged list over a date range on Data, compared by date only, with computed movimento
        /// fields; an empty order_by falls back to ascending Numero.
        /// </summary>
        public static List<Romaneio> list(DateTime dataIn, DateTime dataFn, int situacao, string order_by, int skip, int take)
        {
            RomaneioDAL db = new RomaneioDAL();
            db.select = db.tbl.selectJoinVeiculoCalculateFieldMovimento();
            db.join = db.tbl.joinVeiculoCalculateFieldMovimento();
            db.where = SqlFilter.betweenOnlyDate<int>(() => db.tbl.Data) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.orderby = order_by.isEmpty() ? SqlOrderBy.ascending<int>(() => db.tbl.Numero) ?? "" : order_by;
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), System.Data.SqlDbType.DateTime, dataIn.Date), //data inicial
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), System.Data.SqlDbType.DateTime, dataFn.Date), //data final
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int,Status.Invisivel.toInt()),
            };

            if (!situacao.Equals(EnumExtension.toInt(Romaneio.SITUACAO.Todos)))
            {
                List<int> situacoes;
                if (situacao.Equals(EnumExtension.toInt(Romaneio.SITUACAO.EmAberto)))
                    // Open: not yet concluded nor cancelled, as countRomaneioEmAberto counts them.
                    situacoes = new List<int> { EnumExtension.toInt(Romaneio.SITUACAO.ANDAMENTO), EnumExtension.toInt(Romaneio.SITUACAO.SEPARACAO), EnumExtension.toInt(Romaneio.SITUACAO.TRANSPORTE) };
                else
                    situacoes = new List<int> { situacao };

                db.where += " AND (" + SqlFilter.inForInt<int>(() => db.tbl.Situacao, situacoes) + ")";
            }

            // skip and take are handed to the DAL for paging as given, with no range checks here.
            db.skip = skip;
            db.take = take;

            return db.listJoinOrderByPaginationSelectCalculateFieldsMovimento();
        }

        /// <summary>
        /// Same filters as list, a lighter view-model select and join, and an optional plate
        /// filter.
        /// </summary>
        public static List<Romaneio> listForSearchRomaneioView(DateTime dataIn, DateTime dataFn, int situacao, string placa, string order_by, int skip, int take)
        {
            RomaneioDAL db = new RomaneioDAL();
            db.select = db.tbl.selectJoinVeiculoForViewModel();
            db.join = db.tbl.joinVeiculoForViewModel();
            db.where = "(" + SqlFilter.betweenOnlyDate<int>(() => db.tbl.Data) + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.orderby = string.IsNullOrEmpty(order_by) ? SqlOrderBy.ascending<int>(() => db.tbl.Numero) ?? "" : order_by;
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), System.Data.SqlDbType.DateTime, dataIn.Date), //data inicial
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), System.Data.SqlDbType.DateTime, dataFn.Date), //data final
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
            };

            if (!situacao.Equals(EnumExtension.toInt(Romaneio.SITUACAO.Todos)))
            {
                List<int> situacoes;
                if (situacao.Equals(EnumExtension.toInt(Romaneio.SITUACAO.EmAberto)))
                    // Open: not yet concluded nor cancelled, as countRomaneioEmAberto counts them.
                    situacoes = new List<int> { EnumExtension.toInt(Romaneio.SITUACAO.ANDAMENTO), EnumExtension.toInt(Romaneio.SITUACAO.SEPARACAO), EnumExtension.toInt(Romaneio.SITUACAO.TRANSPORTE) };
                else
                    situacoes = new List<int> { situacao };

                db.where += " AND (" + SqlFilter.inForInt<int>(() => db.tbl.Situacao, situacoes) + ")";
            }

            // The plate is wrapped in % on both sides for a contains match, e.g. "ABC" matches
            // "XABC123"; a blank plate adds no filter.
            if (placa.isNotEmpty())
            {
                db.where += " AND (" + SqlFilter.like<int>(() => db.tbl.VeiculoDR.Placa) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.VeiculoDR.Placa), System.Data.SqlDbType.VarChar, "%" + placa + "%"));
            }

            db.skip = skip;
            db.take = take;

            return db.listJoinOrderByPagination(db.tbl.buildIndexJoinForViewModel, db.tbl.fillJoinForViewModel);
        }

        /// <summary>
        /// Paged list for expedition screens, joined to vehicle, expedition and the employee who
        /// last changed the situation. Every filter but Status is optional: a zero filialCodigo or
        /// numeroRomaneio and an unset date leave that part out.
        /// </summary>
        public static List<Romaneio> listRomaneioToExpedicao(Int32 statusExpedicaoPesquisa, Int32 filialCodigo, DateRangeVr periodoBusca, String orderby, Int32 skip, Int32 take, Int32 numeroRomaneio = 0)
        {
            RomaneioDAL db = new RomaneioDAL();
            db.select = db.tbl.allFields() + @",
                           " + db.tbl.VeiculoDR.allFields() + @",
                           " + db.tbl.SituacaoAlteradoPorDR.allFields() + @",
                           " + db.tbl.ExpedicaoDR.allFields();
            // All joins are LEFT, so records with no vehicle, expedition or situation changer
            // still appear, with empty columns for the missing side.
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.VeiculoDR.TABLE_ALIAS, () => db.tbl.Veiculo__Ide, () => db.tbl.VeiculoDR.Ide, db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.ExpedicaoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ExpedicaoDR.Relacionado__Ide) + " AND " + SqlFilter.notEqual<int>(() => db.tbl.ExpedicaoDR.Status) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, db.tbl.SituacaoAlteradoPorDR.TABLE_ALIAS, () => db.tbl.SituacaoAlteradoPor__Ide, () => db.tbl.SituacaoAlteradoPorDR.Ide);
            db.where = SqlFilter.notEqual<int>(() => db.tbl.Status) ?? "";
            // Without a caller order the highest Numero comes first.
            db.orderby = orderby.isNotEmpty() ? orderby : SqlOrderBy.descending<int>(() => db.tbl.Numero) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ExpedicaoDR.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
            };

            // With both dates the range runs from the start date's midnight to the end date passed
            // through endOfDay; with one date only that bound is applied; with neither there is no
            // date filter.
            if (periodoBusca.StartDate.isNotDefaultDate() && periodoBusca.EndDate.isNotDefaultDate())
            {
                db.where += " AND " + SqlFilter.between<int>(() => db.tbl.Data);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), System.Data.SqlDbType.DateTime, periodoBusca.StartDate.Date)); //data inicial
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), System.Data.SqlDbType.DateTime, periodoBusca.EndDate.endOfDay())); //data final
            }
            else if (periodoBusca.StartDate.isNotDefaultDate())
            {
                db.where += " AND " + SqlFilter.greaterEqual<int>(() => db.tbl.Data);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data), System.Data.SqlDbType.DateTime, periodoBusca.StartDate.Date)); //data inicial
            }
            else if (periodoBusca.EndDate.isNotDefaultDate())
            {
                db.where += " AND " + SqlFilter.lessEqual<int>(() => db.tbl.Data) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data), System.Data.SqlDbType.DateTime, periodoBusca.EndDate.endOfDay())); //data final
            }

            if (filialCodigo.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.Filial__Codigo) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), System.Data.SqlDbType.Int, filialCodigo));
            }

            if (numeroRomaneio.isNotZero())
            {
                db.where += " AND " + SqlFilter.equal<int>(() => db.tbl.Numero) + " ";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Numero), System.Data.SqlDbType.Int, numeroRomaneio));
            }

            // NaoExpedido means no expedition start date, which also covers records without an
            // expedition row; Expedindo means DataFim earlier than DataInicio; Expedido means
            // DataFim at or after DataInicio; any other value adds no filter.
            if (statusExpedicaoPesquisa.Equals(EnumExtension.toInt(ComercialEnumerators.SaidaEnumerators.StatusExpedicao.NaoExpedido)))
            {
                db.where += " AND " + SqlFilter.isNull<int>(() => db.tbl.ExpedicaoDR.DataInicio);
            }
            else if (statusExpedicaoPesquisa.Equals(EnumExtension.toInt(ComercialEnumerators.SaidaEnumerators.StatusExpedicao.Expedindo)))
            {
                db.where += " AND " + SqlFilter.lessThanField<int>(() => db.tbl.ExpedicaoDR.DataFim, () => db.tbl.ExpedicaoDR.DataInicio);
            }
            else if (statusExpedicaoPesquisa.Equals(EnumExtension.toInt(ComercialEnumerators.SaidaEnumerators.StatusExpedicao.Expedido)))
            {
                db.where += " AND " + SqlFilter.greaterOrEqualsThanField<int>(() => db.tbl.ExpedicaoDR.DataFim, () => db.tbl.ExpedicaoDR.DataInicio) + " ";
            }

            db.skip = skip;
            db.take = take;

            return db.listJoinFullExpedicao();
        }

        /// <summary>
        /// Returns every record changed within BridgeBLL.DateRangeToSync, with no Status filter, so
        /// soft-deleted rows are carried too.
        /// </summary>
        public static List<Romaneio> listAllBridge()
        {
            RomaneioDAL db = new RomaneioDAL();
            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate), //data inicial
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate), //data final
            };
            return db.list();
        }

        /// <summary>
        /// An empty id list returns an empty list without a query; the Guids are written into the
        /// IN list, and only the Status value is bound.
        /// </summary>
        public static List<Romaneio> list(List<Guid> ides)
        {
            if (ides.isEmpty()) return new List<Romaneio>();

            RomaneioDAL db = new RomaneioDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.inForGuid<int>(() => db.tbl.Ide, ides) + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
            };
            return db.list();
        }

        /// <summary>
        /// Same query as get, but it runs even for an empty Guid, and then loads the products
        /// waiting for expedition.
        /// </summary>
        public static Romaneio getRomaneioFullToExpedicao(Guid romaneioIde)
        {
            // This initial object is replaced by the getJoin result below.
            Romaneio romaneio = new Romaneio();

            RomaneioDAL db = new RomaneioDAL();
            db.select = db.tbl.selectJoinVeiculo() ?? "";
            db.join = db.tbl.joinVeiculo();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, romaneioIde), //identificador
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.Invisivel.toInt()),
            };

            romaneio = db.getJoin();

            return fillProdutosParaSeremExpedidos(romaneio);
        }

        /// <summary>
        /// Products are loaded only for a record with an Ide, so a fresh or not-found record
        /// returns unchanged.
        /// </summary>
        public static Romaneio fillProdutosParaSeremExpedidos(Romaneio romaneio)
        {
            if (romaneio.Ide.isNotEmpty())
                romaneio.produtosParaSeremExpedidos = Movimento_ProdutoBLL.listMovimentoProdutoByRomaneioIde(romaneio.Ide);
            return romaneio;
        }

        /// <summary>
        /// Links several movimentos at once, all or none: permission, the Romaneio check and the
        /// check of every movimento run before the transaction opens, and no log entry is written.
        /// </summary>
        public static void associarMovimentosTransaction(Romaneio romaneio, List<Movimento> movimentos)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.RomaneioAssociarMovimento, TipoPermissionEnumerator.Permitir);

                isValidAssociar(romaneio);

                // If any movimento already has a Romaneio, the batch is refused and their
                // sequences are listed; for example two such movimentos with sequences 12 and 15
                // give "Sequências: 12, 15".
                if (movimentos.Exists(i => i.Romaneio__Ide.isNotEmpty()))
                    throw new ExceptionFP("Existem movimentos com romaneio relacionado. Sequências: " + movimentos
                                                                                                            .Where(i => i.Romaneio__Ide.isNotEmpty())
                                                                                                            .Select(i => i.getSeqOrIde)
                                                                                                            .join(", "));
                DbHelper.instance.BeginTransaction();

                // Each link is stored in the same transaction, so a failure on one undoes the
                // earlier ones.
                foreach (Movimento m in movimentos)
                    MovimentoBLL.saveRomaneio(m.Ide, romaneio.Ide);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
