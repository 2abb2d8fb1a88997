/*
 * Manages tax classes and their operations: validation, saving with change logging, soft deletion,
 * lookup, cloning, JSON import, and matching a tax class against tax rules from Imendes responses.
 * Each public method ending in Transaction wraps a plain method between
 * DbHelper.instance.BeginTransaction and Commit, and on any exception calls Rollback and rethrows;
 * the plain methods expect to run inside a transaction the caller already opened. save is the
 * single write path for the class row: it assigns an Ide, validates, stamps, logs the prior state,
 * then hands the object to ClasseImpostoDAL. Read methods build DAL queries by appending SQL
 * fragments to where or join and adding one named parameter per fragment, and many of them skip
 * rows whose Status is Excluido. Imendes matching comes in two forms: findByImendes builds one
 * query with sale and purchase aliases per state, while findByImendes30Uf runs one query per
 * distinct input model and intersects the resulting sets of tax class Ides.
 */
using DAL;
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Data.SqlClient;
using Util.Extensions;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using ApiImendes.Responses.Tributos;
using Util;
using System.ComponentModel;
using Entity.Models.Input.ImendesInputModels;
using Util.Exceptions;
using System.Globalization;
using Util.Enumerators;
using Util.CustomClasses;

namespace BLL
{
    /// <summary>
    /// Every member is static; the only shared state is the progressWork string, which every caller
    /// of reportarProgresso appends to.
    /// </summary>
    public class ClasseImpostoBLL
    {
        #region Valida

        /// <summary>
        /// Throws ExceptionFP on the first rule that fails, checked in this order: empty Ide, zero
        /// Codigo, negative Codigo, empty Nome. save runs genGuidIfEmpty on the Ide before calling
        /// this.
        /// </summary>
        public static void isValid(ClasseImposto classeImposto)
        {
            if (classeImposto.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
            if (classeImposto.Codigo.isZero()) throw new ExceptionFP("Código é obrigatório.");
            // Zero was already rejected by the previous check, so this check only throws for
            // negative codes, such as -5.
            if (classeImposto.Codigo.isLessThanZero()) throw new ExceptionFP("Código deve ser entre 1 e 9999.");
            if (classeImposto.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório");
        }

        #endregion

        #region Grava

        /// <summary>
        /// The steps must stay in this order. The Ide is generated before validation because
        /// isValid rejects an empty Ide. The previous state is read before the DAL write, so the
        /// log compares the stored row with the new values and not with itself.
        /// </summary>
        public static void save(ClasseImposto classeImposto)
        {
            classeImposto.Ide = classeImposto.Ide.genGuidIfEmpty();
            isValid(classeImposto);

            // When the login runs as the sync bridge, DataAlteracao and SaveWeb keep the values
            // that came with the object. Otherwise the record is stamped with the local time and
            // SaveWeb is set to false.
            if (!Login.get.IsSyncBridge)
            {
                classeImposto.DataAlteracao = DateTime.Now;
                classeImposto.SaveWeb = false;
            }

            // get filters out rows with Excluido status and loads operations. A brand new Ide, or
            // a row already marked deleted, gives no stored match, and whatever get returns is
            // passed to the log as the old state.
            ClasseImposto oldClasseImposto = get(classeImposto.Ide);
            saveLogClasseImposto(classeImposto, oldClasseImposto);

            ClasseImpostoDAL db = new ClasseImpostoDAL();
            db.save(classeImposto);
        }

        /// <summary>
        /// The permission check runs inside the transaction, so a denied permission throws, the
        /// catch block rolls back, and the exception is rethrown to the caller.
        /// </summary>
        public static void saveTransaction(ClasseImposto classeImposto)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                PermissionValidatorBLL.valPermissao(Tela.ClasseImposto, TipoPermissionEnumerator.Gravar);
                save(classeImposto);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// The detailed log runs only when the branch (Filial) has LogAvancado set, and it receives
        /// both the new and the old object. The plain Gravar entry, which records the Ide, is
        /// written every time.
        /// </summary>
        public static void saveLogClasseImposto(ClasseImposto classeImposto, ClasseImposto oldClasseImposto)
        {
            if (Login.get.Filial.LogAvancado)
            {
                // Sets SerializeOperacoes to false on both objects before the detailed log. The
                // flag stays false on the object that save then passes to the DAL.
                oldClasseImposto.SerializeOperacoes = classeImposto.SerializeOperacoes = false;
                LogBLL.save(TipoPermissionEnumerator.Avancado, Tela.ClasseImposto, classeImposto.Ide, classeImposto, oldClasseImposto);
            }

            LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.ClasseImposto.logGravou(classeImposto.Ide.ToString()), Tela.ClasseImposto);
        }

        /// <summary>
        /// Used for records received through the bridge. upByNewIde may first move a local row that
        /// has the same Codigo onto the incoming Ide, so that save then writes over that row.
        /// </summary>
        public static void saveForBridge(ClasseImposto classeImpostoServidor)
        {
            upByNewIde(classeImpostoServidor);
            save(classeImpostoServidor);
        }

        /// <summary>
        /// Acts only while syncing through the bridge and only when the incoming Ide is not stored
        /// locally. If a non-deleted local class has the same Codigo under another Ide, that
        /// class's Ide is rewritten to the incoming one, and so are the references to it in
        /// operations, products and CST rows. Without this step the incoming record would be stored
        /// as a second class with a duplicate Codigo.
        /// </summary>
        private static void upByNewIde(ClasseImposto classeImposto)
        {
            if (!Login.get.IsSyncBridge || valExists(classeImposto)) return;

            ClasseImposto classeImpostoServidor = getByCodigo(classeImposto.Codigo);
            // An empty Ide means getByCodigo found no non-deleted class with that code. An equal
            // Ide means there is nothing to rename.
            if (classeImpostoServidor.Ide.isEmpty() || classeImpostoServidor.Ide.Equals(classeImposto.Ide)) return;

            // The class row is renamed first and the dependent tables after it, all with the same
            // old and new Ide pair, inside the caller's transaction.
            updateClasseImpostoIde(classeImpostoServidor.Ide, classeImposto.Ide);
            ClasseImpostoOperacaoBLL.updateClasseImpostoIde(classeImpostoServidor.Ide, classeImposto.Ide);
            ProdutoBLL.updateClasseImpostoIde(classeImpostoServidor.Ide, classeImposto.Ide);
            CstBLL.updateClasseImpostoIde(classeImpostoServidor.Ide, classeImposto.Ide);
        }

        /// <summary>
        /// Returns true when no row has this Ide, whatever its Status, because no status filter is
        /// added.
        /// </summary>
        public static bool valNotExists(ClasseImposto obj)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();
            // The Ide column is compared with a named parameter whose value is supplied on the
            // next line.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide));
            return db.notExists();
        }
        #endregion

        #region Exclui

        /// <summary>
        /// Refuses deletion while any product still references the class.
        /// ProdutoBLL.getByClasseImposto is expected to return an object with an empty Codigo when
        /// no product matches, and the error message names the code of the product it found.
        /// </summary>
        private static void isValidDelete(Guid ideClasseImposto)
        {
            Produto produto = ProdutoBLL.getByClasseImposto(ideClasseImposto);
            if (produto.Codigo.isNotEmpty())
                throw new ExceptionFP($"A Classe de imposto não pode ser excluida pois está em uso no produto {produto.Codigo}");
        }

        /// <summary>
        /// Checks for the Ide across all statuses, so a row marked deleted still counts as
        /// existing. upByNewIde depends on this, and in that case it leaves the row alone.
        /// </summary>
        private static bool valExists(ClasseImposto classeImposto)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, classeImposto.Ide));
            return db.exists();
        }

        /// <summary>
        /// Rewrites the primary key. The SET and the WHERE use the same Ide column, so the WHERE
        /// parameter gets the "old" suffix to tell the two apart. For example, with ideAntigo A and
        /// ideNovo B, only the row whose Ide is A ends up with Ide B.
        /// </summary>
        private static void updateClasseImpostoIde(Guid ideAntigo, Guid ideNovo)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Ide);

            db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide, "old")})";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideNovo));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo));

            db.updateField();
        }

        /// <summary>
        /// Deletion is logical. The class and each of its loaded operations get Excluido status and
        /// are saved again. The bridge block, the permission and the product-usage check all run
        /// before the transaction opens, so when one of them throws, nothing has been written yet.
        /// </summary>
        public static void delTransaction(Guid ideClasseImposto)
        {
            try
            {
                CommonBLL.verifBlockedByModoBridge();
                PermissionValidatorBLL.valPermissao(Tela.ClasseImposto, TipoPermissionEnumerator.Apagar);
                isValidDelete(ideClasseImposto);

                DbHelper.instance.BeginTransaction();

                // The deletion log entry is written inside the transaction, so a later failure
                // rolls it back together with the status changes.
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.ClasseImposto.logApagou(ideClasseImposto.ToString()), Tela.ClasseImposto);

                //Classe de imposto não tem como excluir fisicamente, até que sejá definido outra solução.
                ClasseImposto classeImposto = get(ideClasseImposto);
                // save then reads the stored row, which still has its old status because the
                // database has not changed yet, and logs that as the previous state.
                classeImposto.Status = Registro.Status.Excluido.toInt();
                save(classeImposto);

                // Operacoes was filled by get. Each operation is marked Excluido separately
                // because changing the class row does not change its children.
                foreach (ClasseImpostoOperacao classeImpostoOperacao in classeImposto.Operacoes)
                {
                    classeImpostoOperacao.Status = Registro.Status.Excluido.toInt();
                    ClasseImpostoOperacaoBLL.save(classeImpostoOperacao);
                }

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion

        #region Busca

        /// <summary>
        /// Returns the value that getLast gives for Codigo among rows not marked Excluido, plus
        /// one. For example, if that value is 41, the result is 42. Codes held only by deleted rows
        /// are not counted, so a deleted class at the top of the range can have its code handed out
        /// again.
        /// </summary>
        public static int nextCodigo()
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo);
            db.where = SqlFilter.notEqual(() => db.tbl.Status);

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            return db.getLast() + 1;
        }

        /// <summary>
        /// Loads operations only when Codigo is non-zero. An empty object, such as one returned
        /// when no row matched, therefore costs no extra query. The same instance is changed and
        /// returned.
        /// </summary>
        private static ClasseImposto fillClasseImposto(ClasseImposto classeImposto)
        {
            if (classeImposto.Codigo.isNotZero())
                classeImposto.Operacoes = ClasseImpostoOperacaoBLL.listByClasseImposto(classeImposto.Ide);

            return classeImposto;
        }

        /// <summary>
        /// fillClasseImposto changes each element in place, so the list passed in is filled and
        /// returned as the same list; assigning to the lambda parameter has no further effect.
        /// </summary>
        public static List<ClasseImposto> fillListClasseImposto(List<ClasseImposto> classesImposto)
        {
            classesImposto.ForEach(i => i = fillClasseImposto(i));
            return classesImposto;
        }

        /// <summary>
        /// Reads the class row only, without operations, and skips rows marked Excluido. The two
        /// conditions are joined with AND, and each one has its own parameter.
        /// </summary>
        public static ClasseImposto getLight(Guid ideClasseImposto)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideClasseImposto));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            return db.get();
        }

        /// <summary>
        /// Same filter as getLight, then operations are attached when a row was found.
        /// </summary>
        public static ClasseImposto get(Guid ideClasseImposto)
        {
            return fillClasseImposto(getLight(ideClasseImposto));
        }

        /// <summary>
        /// Looks a class up by its user-facing code among rows not marked Excluido, and attaches
        /// its operations.
        /// </summary>
        public static ClasseImposto getByCodigo(int codigoClasseImposto)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigoClasseImposto));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            return fillClasseImposto(db.get());
        }

        /// <summary>
        /// Paged search. With no criteria, every non-deleted class is returned in pages. The
        /// order_by string is used as given when it is not empty; otherwise the results are sorted
        /// by ascending Codigo.
        /// </summary>
        public static List<ClasseImposto> list(string search_criteria, string order_by, int skip, int take)
        {
            #region query

            ClasseImpostoDAL db = new ClasseImpostoDAL();
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));

            // A leading '*' asks for a match on every word. For example, "*ab*cd" becomes ["AB",
            // "CD"], and each word must appear in Nome, or each in Codigo, through likeAll. Any
            // other text is a prefix match: "12" becomes the parameter "12%" and is compared
            // against both Nome and Codigo.
            if (search_criteria.isNotEmpty())
            {
                //Busca por todas palavras
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    // Uppercases the text, drops the leading '*' and splits on the rest.
                    // Consecutive asterisks produce empty strings in the list.
                    List<string> nomes = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $@" AND ({SqlFilter.likeAll(() => db.tbl.Nome, nomes, true, null, "", null, true)}
                                    OR {SqlFilter.likeAll(() => db.tbl.Codigo, nomes, false, null, "", null, true)})";
                }
                else
                {
                    db.where += $@" AND ({SqlFilter.like(() => db.tbl.Nome)}
                                    OR {SqlFilter.like(() => db.tbl.Codigo)})";

                    // Nome and Codigo get separate parameters that hold the same value, because
                    // each LIKE fragment refers to its own column parameter.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + '%'));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + '%'));
                }
            }

            db.orderby = order_by.isNotEmpty() ? order_by : SqlOrderBy.ascending(() => db.tbl.Codigo);

            // skip and take are passed to the DAL as they are, with no range check here.
            db.skip = skip;
            db.take = take;

            #endregion

            return db.listOrderByPagination();
        }
        #endregion

        /// <summary>
        /// By default, rows marked Excluido are left out. With listarExcluidos true, no filter is
        /// added and every row is returned. Operations are not loaded.
        /// </summary>
        public static List<ClasseImposto> listAll(bool listarExcluidos = false)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();

            if (!listarExcluidos)
            {
                db.where = SqlFilter.notEqual(() => db.tbl.Status);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            }

            return db.list();
        }

        /// <summary>
        /// Same rows as listByIdeLight, with operations attached to each class.
        /// </summary>
        public static List<ClasseImposto> listByIde(List<Guid> guids) => fillListClasseImposto(listByIdeLight(guids));

        /// <summary>
        /// No status filter is applied, so classes marked deleted are returned too. The Guid list
        /// goes into the SQL through SqlFilter.inForGuid rather than through parameters.
        /// </summary>
        public static List<ClasseImposto> listByIdeLight(List<Guid> guids)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, guids);
            return db.list();
        }

        /// <summary>
        /// An empty list returns a new empty list at once and never reaches the database. Otherwise
        /// the classes are matched by Ide, with rows marked Excluido left out, and operations are
        /// not loaded.
        /// </summary>
        public static List<ClasseImposto> listClasseImpostoByIdes(List<Guid> idesClasseImposto)
        {
            if (!idesClasseImposto.Any()) return new();

            ClasseImpostoDAL db = new ClasseImpostoDAL();
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, idesClasseImposto)} AND 
                            {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));
            return db.list();
        }

        /// <summary>
        /// Needs the Gravar permission. The clone gets a new Ide, the next free code and the
        /// current time, and is saved. Each operation is then given a new Ide that points at the
        /// clone, and each UF row a new Ide that points at its new operation. Only the operations
        /// already loaded on the source object are copied.
        /// </summary>
        public static ClasseImposto cloneClasseImposto(ClasseImposto clonarEssaClasseImposto)
        {
            #region Clona ClasseImposto
            PermissionValidatorBLL.valPermissao(Tela.ClasseImposto, TipoPermissionEnumerator.Gravar);

            // The deep copy lets the new Ides be written without changing the source object or its
            // operation and UF lists.
            ClasseImposto classeImpostoClone = clonarEssaClasseImposto.deepCloneByExpressionTree();
            classeImpostoClone.Ide = Guid.NewGuid();
            classeImpostoClone.Codigo = nextCodigo();
            classeImpostoClone.DataAlteracao = DateTime.Now;
            // Splash screen messages are sent only while a DevExpress splash screen is showing, so
            // the same code can run without a UI.
            if (DevExpress.Xpf.Core.DXSplashScreen.IsActive) DevExpress.Xpf.Core.DXSplashScreen.SetState("Clonando classe de imposto...");
            save(classeImpostoClone);

            #region ClasseImpostoOperacao
            foreach (ClasseImpostoOperacao classeImpostoOperacao in classeImpostoClone.Operacoes)
            {
                // The parent Ide is set before the operation is saved, and the operation's new Ide
                // is set before its UF rows are handled, because each UF row copies that Ide on
                // the next level.
                classeImpostoOperacao.ClasseImposto__Ide = classeImpostoClone.Ide;
                classeImpostoOperacao.Ide = Guid.NewGuid();
                classeImpostoOperacao.DataAlteracao = DateTime.Now;

                if (DevExpress.Xpf.Core.DXSplashScreen.IsActive) DevExpress.Xpf.Core.DXSplashScreen.SetState($"{"Clonando operação"} {classeImpostoOperacao.Operacao.Codigo} ...");
                ClasseImpostoOperacaoBLL.save(classeImpostoOperacao);

                #region ClasseImpostoOperacaoUf
                // The UF rows belong to the cloned operation object, so they are relinked to the
                // operation Ide assigned just above.
                foreach (ClasseImpostoOperacaoUf classeImpostoOperacaoUf in classeImpostoOperacao.Ufs)
                {
                    classeImpostoOperacaoUf.Ide = Guid.NewGuid();
                    classeImpostoOperacaoUf.ClasseImpostoOperacao__Ide = classeImpostoOperacao.Ide;
                    classeImpostoOperacaoUf.DataAlteracao = DateTime.Now;

                    if (DevExpress.Xpf.Core.DXSplashScreen.IsActive) DevExpress.Xpf.Core.DXSplashScreen.SetState($"{"Clonando operação"} {classeImpostoOperacao.Operacao.Codigo} da UF {classeImpostoOperacaoUf.Uf}...");
                    ClasseImpostoOperacaoUfBLL.save(classeImpostoOperacaoUf);
                }
                #endregion
            }
            #endregion

            if (DevExpress.Xpf.Core.DXSplashScreen.IsActive) DevExpress.Xpf.Core.DXSplashScreen.SetState("Finalizando clone da classe de imposto...");

            return classeImpostoClone;

            #endregion
        }

        /// <summary>
        /// Runs the whole clone, covering the class, its operations and their UF rows, as one unit.
        /// Any failure rolls back everything written so far.
        /// </summary>
        public static ClasseImposto cloneClasseImpostoTransaction(ClasseImposto clonarEssaClasseImposto)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                ClasseImposto classeImposto = cloneClasseImposto(clonarEssaClasseImposto);

                DbHelper.instance.Commit();

                return classeImposto;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Builds one query whose joins add a sale and a purchase operation alias per state, and
        /// returns the first non-deleted tax class whose operations match every state rule. Empty
        /// ufs or a rule list with none of them return a new empty ClasseImposto.
        /// </summary>
        public static ClasseImposto findByImendes(GrupoResponse grupoResponse, Operacao operacaoCompra, Operacao operacaoVenda, List<string> ufs, bool convertCstPisCofinsImendes)
        {
            // FirstOrDefault returns null when no row matches, so a caller may get null here as
            // well as the empty object from the guard.
            if (ufs.isEmpty() || !grupoResponse.regra.Any(i => ufs.Contains(i.uf))) return new();

            string nameAlias = String.Empty;
            string cst = String.Empty;

            ClasseImpostoDAL db = new ClasseImpostoDAL();
            ClasseImpostoOperacaoDAL dboperacao = new ClasseImpostoOperacaoDAL();
            ClasseImpostoOperacaoUfDAL dbuf = new ClasseImpostoOperacaoUfDAL();

            db.select = $" {db.tbl.allFields()}";
            // The base LEFT join adds one operation row per class. The joins added per state in
            // the loop use their own aliases, and every condition in the loop refers to those
            // aliases.
            db.join = $" {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, dboperacao.tbl.TABLE_ALIAS, () => db.tbl.Ide, () => dboperacao.tbl.ClasseImposto__Ide, db.tbl.TABLE_ALIAS)}";

            db.where = $" {SqlFilter.notEqual(() => db.tbl.Status)} ";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));

            foreach (string uf in ufs)
            {
                // FirstOrDefault yields null when the response has no rule for this state; that
                // state then adds no condition, as createClasseImposto makes no row for it.
                RegraResponse regra = grupoResponse.regra.Where(i => i.uf.Equals(uf)).FirstOrDefault();
                if (regra == null) continue;
                // Companies under the simplified regime are matched on CSOSN and all others on
                // CST. The choice is made once per state from the branch configuration.
                cst = Login.get.Filial.isRegimeSimples() ? regra.getCsosn() : regra.getCst();

                #region Pesquisa

                #region Alias de Venda

                if (operacaoVenda.Codigo.isNotZero())
                {
                    // Every state adds its own pair of aliases, for example "vendaSP" for the
                    // operation and UF tables, so that each state's conditions apply to a separate
                    // operation row of the same class.
                    nameAlias = "venda" + uf;
                    db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, dboperacao.tbl.TABLE_ALIAS, () => db.tbl.Ide, () => dboperacao.tbl.ClasseImposto__Ide, "", null, nameAlias)}";
                    db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, dbuf.tbl.TABLE_ALIAS, () => dboperacao.tbl.Ide, () => dbuf.tbl.ClasseImpostoOperacao__Ide, "", nameAlias, nameAlias)}";

                    // When the operation has no UF row, the LEFT join gives NULL, and that still
                    // counts as a match, so an operation without UF rows passes the UF check. When
                    // a UF row exists, its UF must equal the current state.
                    db.where += $@" AND ({SqlFilter.isNull(() => dbuf.tbl.Uf, nameAlias)} OR {SqlFilter.equal(() => dbuf.tbl.Uf, nameAlias)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dbuf.tbl.Uf, nameAlias), SqlDbType.VarChar, uf));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.Operacao__Codigo, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.Operacao__Codigo, nameAlias), SqlDbType.Int, operacaoVenda.Codigo));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IpiCst, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IpiCst, nameAlias), SqlDbType.VarChar, grupoResponse.ipi.cstSai));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.PisCofinsTipo, nameAlias)}";
                    // On the sale side, the PIS/COFINS CST comes from getCstSaida, which receives
                    // convertCstPisCofinsImendes. The purchase side uses cstEnt as it stands.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.PisCofinsTipo, nameAlias), SqlDbType.VarChar, grupoResponse.piscofins.getCstSaida(convertCstPisCofinsImendes)));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.Cfop__Codigo, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.Cfop__Codigo, nameAlias), SqlDbType.Int, regra.cfopVenda));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IpiPerc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IpiPerc, nameAlias), SqlDbType.Decimal, grupoResponse.ipi.aliqIPI));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CodEnq, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CodEnq, nameAlias), SqlDbType.Int, grupoResponse.ipi.codenq));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.PisPerc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.PisPerc, nameAlias), SqlDbType.Decimal, grupoResponse.piscofins.aliqPIS));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CofinsPerc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CofinsPerc, nameAlias), SqlDbType.Decimal, grupoResponse.piscofins.aliqCOFINS));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPerc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPerc, nameAlias), SqlDbType.Decimal, regra.getAliqIcmsMenosFcp()));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercRedBc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercRedBc, nameAlias), SqlDbType.Decimal, regra.reducaobcicms));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercSt, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercSt, nameAlias), SqlDbType.Decimal, regra.aliqicmsst));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercRedBcSt, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercRedBcSt, nameAlias), SqlDbType.Decimal, regra.reducaobcicmsst));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercDiferido, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercDiferido, nameAlias), SqlDbType.Decimal, regra.pDifer));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsCst, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsCst, nameAlias), SqlDbType.VarChar, cst));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.FcpPerc, nameAlias)}";
                    // The FCP percentage is expected only when the CST is in
                    // cstFundoCombatePobrezaCalculaImposto; for any other CST the operation must
                    // hold 0.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.FcpPerc, nameAlias), SqlDbType.Decimal, ClasseImpostoOperacao.cstFundoCombatePobrezaCalculaImposto().Contains(cst) ? regra.fcp.toDecimal() : 0));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercDeson, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercDeson, nameAlias), SqlDbType.Decimal, regra.icmsdeson));

                    // The ad rem value may be stored in either of the two monophasic fields. Both
                    // parameters carry the same regra.adRemICMS.
                    db.where += $" AND ({SqlFilter.equal(() => dboperacao.tbl.AdRemIcmsMonofasico, nameAlias)}\r\n" +
                                        $" OR {SqlFilter.equal(() => dboperacao.tbl.AdRemIcmsMonofasicoRetido, nameAlias)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.AdRemIcmsMonofasico, nameAlias), SqlDbType.Decimal, regra.adRemICMS));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.AdRemIcmsMonofasicoRetido, nameAlias), SqlDbType.Decimal, regra.adRemICMS));

                    // The reason for exemption is compared only when the rule gives a non-zero
                    // reason or a zero exemption percentage. A rule with a percentage but reason 0
                    // accepts an operation with any reason.
                    if (regra.desonerado.toInt().isNotZero() || regra.icmsdeson.isZero())
                    {
                        db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.MotivoDesonerado, nameAlias)}";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.MotivoDesonerado, nameAlias), SqlDbType.Int, regra.desonerado.toInt()));
                    }

                    // Both the operation and its UF row must have Default status, so deleted
                    // children never count as a match.
                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.Status, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.Status, nameAlias), SqlDbType.Int, Registro.Status.Default.toInt()));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CodigoBenefUf, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CodigoBenefUf, nameAlias), SqlDbType.VarChar, regra.codBenef));

                    db.where += $" AND {SqlFilter.equal(() => dbuf.tbl.Status, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dbuf.tbl.Status, nameAlias), SqlDbType.Int, Registro.Status.Default.toInt()));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.cClassTribIbsCbs, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.cClassTribIbsCbs, nameAlias), SqlDbType.VarChar, grupoResponse.cbs.cClassTrib));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CstIbsCbs, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CstIbsCbs, nameAlias), SqlDbType.VarChar, grupoResponse.cbs.cst));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pCbs, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pCbs, nameAlias), SqlDbType.Decimal, grupoResponse.cbs.aliquota));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pRedAliqCbs, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pRedAliqCbs, nameAlias), SqlDbType.Decimal, grupoResponse.cbs.reducao));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pIbsUf, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pIbsUf, nameAlias), SqlDbType.Decimal, regra.ibs.ibsUF));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pIbsMun, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pIbsMun, nameAlias), SqlDbType.Decimal, regra.ibs.ibsMun));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pRedAliqIbsUf, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pRedAliqIbsUf, nameAlias), SqlDbType.Decimal, regra.ibs.reducaoaliqIBS));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pRedAliqIbsMun, nameAlias)}";
                    // The IBS reduction for the municipality is compared with reducaoaliqIBS, the
                    // same value used for the state.
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pRedAliqIbsMun, nameAlias), SqlDbType.Decimal, regra.ibs.reducaoaliqIBS));
                }

                #endregion

                #region Alias de Compra

                // Same conditions as the sale block, under a "compra" alias, except for three
                // values: the IPI and PIS/COFINS use their entry CSTs, and the CFOP comes from
                // cfopCompra.
                if (operacaoCompra.Codigo.isNotZero())
                {
                    nameAlias = "compra" + uf;
                    db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, dboperacao.tbl.TABLE_ALIAS, () => db.tbl.Ide, () => dboperacao.tbl.ClasseImposto__Ide, "", null, nameAlias)}";
                    db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, dbuf.tbl.TABLE_ALIAS, () => dboperacao.tbl.Ide, () => dbuf.tbl.ClasseImpostoOperacao__Ide, "", nameAlias, nameAlias)}";

                    db.where += $" AND ({SqlFilter.isNull(() => dbuf.tbl.Uf, nameAlias)} OR " + $"{SqlFilter.equal(() => dbuf.tbl.Uf, nameAlias)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dbuf.tbl.Uf, nameAlias), SqlDbType.VarChar, uf));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.Operacao__Codigo, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.Operacao__Codigo, nameAlias), SqlDbType.Int, operacaoCompra.Codigo));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IpiCst, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IpiCst, nameAlias), SqlDbType.VarChar, grupoResponse.ipi.cstEnt));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.PisCofinsTipo, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.PisCofinsTipo, nameAlias), SqlDbType.VarChar, grupoResponse.piscofins.cstEnt));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.Cfop__Codigo, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.Cfop__Codigo, nameAlias), SqlDbType.Int, regra.cfopCompra));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IpiPerc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IpiPerc, nameAlias), SqlDbType.Decimal, grupoResponse.ipi.aliqIPI));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CodEnq, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CodEnq, nameAlias), SqlDbType.Int, grupoResponse.ipi.codenq));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.PisPerc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.PisPerc, nameAlias), SqlDbType.Decimal, grupoResponse.piscofins.aliqPIS));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CofinsPerc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CofinsPerc, nameAlias), SqlDbType.Decimal, grupoResponse.piscofins.aliqCOFINS));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPerc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPerc, nameAlias), SqlDbType.Decimal, regra.getAliqIcmsMenosFcp()));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercRedBc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercRedBc, nameAlias), SqlDbType.Decimal, regra.reducaobcicms));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercSt, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercSt, nameAlias), SqlDbType.Decimal, regra.aliqicmsst));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercRedBcSt, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercRedBcSt, nameAlias), SqlDbType.Decimal, regra.reducaobcicmsst));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercDiferido, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercDiferido, nameAlias), SqlDbType.Decimal, regra.pDifer));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsCst, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsCst, nameAlias), SqlDbType.VarChar, cst));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.FcpPerc, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.FcpPerc, nameAlias), SqlDbType.Decimal, ClasseImpostoOperacao.cstFundoCombatePobrezaCalculaImposto().Contains(cst) ? regra.fcp.toDecimal() : 0));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercDeson, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercDeson, nameAlias), SqlDbType.Decimal, regra.icmsdeson));

                    db.where += $" AND ({SqlFilter.equal(() => dboperacao.tbl.AdRemIcmsMonofasico, nameAlias)}\r\n" +
                                        $" OR {SqlFilter.equal(() => dboperacao.tbl.AdRemIcmsMonofasicoRetido, nameAlias)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.AdRemIcmsMonofasico, nameAlias), SqlDbType.Decimal, regra.adRemICMS));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.AdRemIcmsMonofasicoRetido, nameAlias), SqlDbType.Decimal, regra.adRemICMS));

                    // The same conditional reason-for-exemption rule as in the sale block.
                    if (regra.desonerado.toInt().isNotZero() || regra.icmsdeson.isZero())
                    {
                        db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.MotivoDesonerado, nameAlias)}";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.MotivoDesonerado, nameAlias), SqlDbType.Int, regra.desonerado.toInt()));
                    }

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.Status, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.Status, nameAlias), SqlDbType.Int, Registro.Status.Default.toInt()));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CodigoBenefUf, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CodigoBenefUf, nameAlias), SqlDbType.VarChar, regra.codBenef));

                    db.where += $" AND {SqlFilter.equal(() => dbuf.tbl.Status, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dbuf.tbl.Status, nameAlias), SqlDbType.Int, Registro.Status.Default.toInt()));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.cClassTribIbsCbs, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.cClassTribIbsCbs, nameAlias), SqlDbType.VarChar, grupoResponse.cbs.cClassTrib));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CstIbsCbs, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CstIbsCbs, nameAlias), SqlDbType.VarChar, grupoResponse.cbs.cst));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pCbs, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pCbs, nameAlias), SqlDbType.Decimal, grupoResponse.cbs.aliquota));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pRedAliqCbs, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pRedAliqCbs, nameAlias), SqlDbType.Decimal, grupoResponse.cbs.reducao));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pIbsUf, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pIbsUf, nameAlias), SqlDbType.Decimal, regra.ibs.ibsUF));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pIbsMun, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pIbsMun, nameAlias), SqlDbType.Decimal, regra.ibs.ibsMun));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pRedAliqIbsUf, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pRedAliqIbsUf, nameAlias), SqlDbType.Decimal, regra.ibs.reducaoaliqIBS));

                    db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pRedAliqIbsMun, nameAlias)}";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pRedAliqIbsMun, nameAlias), SqlDbType.Decimal, regra.ibs.reducaoaliqIBS));
                }

                #endregion
                #endregion
            }

            // All the conditions for every state must hold at the same time for one class, so the
            // first row returned is a class that has a matching sale and purchase operation in
            // each state that has a rule.
            return db.listJoin().FirstOrDefault();
        }

        /// <summary>
        /// Keeps only the classes that have a matching operation for every input model. For
        /// example, if the models for SP and RJ give candidates {A, B} and {B, C}, the intersection
        /// is {B}. Any empty step returns an empty ClasseImposto at once. When ClasseImpostoProduto
        /// is left at its default, Guid.Empty, no class is preferred.
        /// </summary>
        internal static ClasseImposto findByImendes30Uf(List<ClasseImpostoOperacaoImendesInputModel> inputModel, Guid ClasseImpostoProduto = new Guid())
        {
            if (inputModel == null || !inputModel.Any()) return new ClasseImposto();

            Dictionary<string, List<ClasseImpostoOperacaoImendesCandidatoInputModel>> dictModelos = new();
            HashSet<Guid> candidatosComuns = null;

            foreach (ClasseImpostoOperacaoImendesInputModel model in inputModel)
            {
                string assinaturaModelo = getAssinaturaModeloImendes30(model);

                // Models with the same signature share one query result, so repeated identical
                // models, for example the same rule in several states with equal values, hit the
                // database once.
                if (!dictModelos.ContainsKey(assinaturaModelo)) dictModelos.Add(assinaturaModelo, listCandidatosByModeloImendes30(model));

                // A new HashSet is built every time, so IntersectWith changes only
                // candidatosComuns and never the lists cached in dictModelos.
                HashSet<Guid> idesModelo = new(dictModelos[assinaturaModelo].Select(i => i.ClasseImposto__Ide));
                if (!idesModelo.Any()) return new ClasseImposto();

                // The first model's set becomes the starting point, and each later model narrows
                // it.
                if (candidatosComuns == null)
                    candidatosComuns = idesModelo;
                else
                    candidatosComuns.IntersectWith(idesModelo);

                if (!candidatosComuns.Any()) return new ClasseImposto();
            }

            return getClasseImpostoCandidataImendes30(candidatosComuns, ClasseImpostoProduto);
        }

        /// <summary>
        /// Lists the distinct operations of non-deleted classes that match the model through INNER
        /// joins to a UF row, and returns only the class Ide and operation Ide pairs.
        /// </summary>
        private static List<ClasseImpostoOperacaoImendesCandidatoInputModel> listCandidatosByModeloImendes30(ClasseImpostoOperacaoImendesInputModel model)
        {
            ClasseImpostoDAL db = new ClasseImpostoDAL();
            ClasseImpostoOperacaoDAL dboperacao = new ClasseImpostoOperacaoDAL();
            ClasseImpostoOperacaoUfDAL dbuf = new ClasseImpostoOperacaoUfDAL();

            db.select = $" DISTINCT {dboperacao.tbl.allFields()}";
            db.join = $" {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, dboperacao.tbl.TABLE_ALIAS, () => db.tbl.Ide, () => dboperacao.tbl.ClasseImposto__Ide, db.tbl.TABLE_ALIAS)}";
            db.join += $" {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, dbuf.tbl.TABLE_ALIAS, () => dboperacao.tbl.Ide, () => dbuf.tbl.ClasseImpostoOperacao__Ide, "")}";

            db.where = $" {SqlFilter.notEqual(() => db.tbl.Status)} ";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt()));

            // A null alias makes the filters refer to the tables' own aliases from the joins
            // above. The where clause already holds the status condition, which the leading AND of
            // every appended filter requires.
            addFiltrosComparacaoImendes30(db, dboperacao, dbuf, null, model);

            // Ordenação determinística pela classe de imposto e, em seguida, pela operação.
            db.orderby = $" {SqlField.tableAndField(() => dboperacao.tbl.ClasseImposto__Ide)}, {SqlField.tableAndField(() => dboperacao.tbl.Ide)}";

            return db.listJoinOrderBy(dr => dboperacao.tbl.buildIndex(dr), dr => dboperacao.tbl.fill(dr))
                     .Select(i => new ClasseImpostoOperacaoImendesCandidatoInputModel
                     {
                         ClasseImposto__Ide = i.ClasseImposto__Ide,
                         ClasseImpostoOperacao__Ide = i.Ide
                     })
                     .ToList();
        }

        /// <summary>
        /// Loads the non-deleted candidates and sorts them with key 0 for the product's current
        /// class and key 1 for all others. OrderBy keeps the order of equal keys, so when there is
        /// no preference, or the current class is not a candidate, the first class returned by the
        /// query wins.
        /// </summary>
        private static ClasseImposto getClasseImpostoCandidataImendes30(HashSet<Guid> classesComuns, Guid ClasseImpostoProduto)
        {
            if (classesComuns == null || !classesComuns.Any()) return new ClasseImposto();

            return listClasseImpostoByIdes(classesComuns.ToList())
                .OrderBy(i => !ClasseImpostoProduto.isNotEmpty() || !i.Ide.Equals(ClasseImpostoProduto) ? 1 : 0)
                .FirstOrDefault() ?? new ClasseImposto();
        }

        /// <summary>
        /// The field list must stay in step with addFiltrosComparacaoImendes30. A field that is
        /// filtered but left out of the signature would let two different models share one cached
        /// result.
        /// </summary>
        private static string getAssinaturaModeloImendes30(ClasseImpostoOperacaoImendesInputModel model)
        {
            // Cada valor é escapado de forma independente antes de ser concatenado com '|',
            // garantindo que a assinatura seja determinística para duas instâncias semanticamente
            // equivalentes do mesmo modelo. Usa InvariantCulture para não depender do CurrentCulture
            // (decimais e datas convertidos com ToString(culture) podem variar entre culturas).
            return string.Join("|",
                getValorAssinaturaImendes30(model.Uf),
                getValorAssinaturaImendes30(model.Operacao__Codigo),
                getValorAssinaturaImendes30(model.IpiCst),
                getValorAssinaturaImendes30(model.PisCofinsTipo),
                getValorAssinaturaImendes30(model.Cfop__Codigo),
                getValorAssinaturaImendes30(model.IpiPerc),
                getValorAssinaturaImendes30(model.CodEnq),
                getValorAssinaturaImendes30(model.PisPerc),
                getValorAssinaturaImendes30(model.CofinsPerc),
                getValorAssinaturaImendes30(model.IcmsPerc),
                getValorAssinaturaImendes30(model.IcmsPercRedBc),
                getValorAssinaturaImendes30(model.IcmsBcstMva),
                getValorAssinaturaImendes30(model.IcmsPercSt),
                getValorAssinaturaImendes30(model.IcmsPercRedBcSt),
                getValorAssinaturaImendes30(model.IcmsEfetivoPerc),
                getValorAssinaturaImendes30(model.IcmsEfetivoRedBc),
                getValorAssinaturaImendes30(model.IcmsPercDiferido),
                getValorAssinaturaImendes30(model.IcmsCst),
                getValorAssinaturaImendes30(model.FcpPerc),
                getValorAssinaturaImendes30(model.IcmsPercDeson),
                getValorAssinaturaImendes30(model.DiminuirIcmsDesonerado),
                getValorAssinaturaImendes30(model.MotivoDesonerado),
                getValorAssinaturaImendes30(model.PIcmsDeson),
                getValorAssinaturaImendes30(model.CodigoBenefUf),
                getValorAssinaturaImendes30(model.cClassTribIbsCbs),
                getValorAssinaturaImendes30(model.CstIbsCbs),
                getValorAssinaturaImendes30(model.pCbs),
                getValorAssinaturaImendes30(model.pRedAliqCbs),
                getValorAssinaturaImendes30(model.pIbsUf),
                getValorAssinaturaImendes30(model.pIbsMun),
                getValorAssinaturaImendes30(model.pRedAliqIbsUf),
                getValorAssinaturaImendes30(model.pRedAliqIbsMun),
                getValorAssinaturaImendes30(model.TipoBC),
                getValorAssinaturaImendes30(model.TipoBcSt));
        }

        /// <summary>
        /// Escapes the backslash before the pipe, so the second replacement does not double the
        /// backslashes just added. Without escaping, ("a|", "b") and ("a", "|b") would both join to
        /// "a||b". With it, they become "a\||b" and "a|\|b". A null value becomes an empty string.
        /// </summary>
        private static string getValorAssinaturaImendes30(object valor)
        {
            return (Convert.ToString(valor, CultureInfo.InvariantCulture) ?? string.Empty)
                .Replace("\\", "\\\\")
                .Replace("|", "\\|");
        }

        /// <summary>
        /// Appends one equality per model field, each with its own parameter under the given alias.
        /// Every fragment starts with AND, so db.where must already hold a condition. The last line
        /// links the operation to the outer class row.
        /// </summary>
        private static void addFiltrosComparacaoImendes30(ClasseImpostoDAL db, ClasseImpostoOperacaoDAL dboperacao, ClasseImpostoOperacaoUfDAL dbuf, string alias, ClasseImpostoOperacaoImendesInputModel model)
        {
            db.where += $" AND {SqlFilter.equal(() => dbuf.tbl.Uf, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dbuf.tbl.Uf, alias), SqlDbType.VarChar, model.Uf));

            db.where += $" AND {SqlFilter.equal(() => dbuf.tbl.Status, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dbuf.tbl.Status, alias), SqlDbType.Int, Registro.Status.Default.toInt()));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.Operacao__Codigo, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.Operacao__Codigo, alias), SqlDbType.Int, model.Operacao__Codigo));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IpiCst, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IpiCst, alias), SqlDbType.VarChar, model.IpiCst));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.PisCofinsTipo, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.PisCofinsTipo, alias), SqlDbType.VarChar, model.PisCofinsTipo));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.Cfop__Codigo, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.Cfop__Codigo, alias), SqlDbType.Int, model.Cfop__Codigo));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IpiPerc, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IpiPerc, alias), SqlDbType.Decimal, model.IpiPerc));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CodEnq, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CodEnq, alias), SqlDbType.Int, model.CodEnq));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.PisPerc, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.PisPerc, alias), SqlDbType.Decimal, model.PisPerc));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CofinsPerc, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CofinsPerc, alias), SqlDbType.Decimal, model.CofinsPerc));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPerc, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPerc, alias), SqlDbType.Decimal, model.IcmsPerc));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercRedBc, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercRedBc, alias), SqlDbType.Decimal, model.IcmsPercRedBc));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsBcstMva, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsBcstMva, alias), SqlDbType.Decimal, model.IcmsBcstMva));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercSt, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercSt, alias), SqlDbType.Decimal, model.IcmsPercSt));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercRedBcSt, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercRedBcSt, alias), SqlDbType.Decimal, model.IcmsPercRedBcSt));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsEfetivoPerc, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsEfetivoPerc, alias), SqlDbType.Decimal, model.IcmsEfetivoPerc));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsEfetivoRedBc, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsEfetivoRedBc, alias), SqlDbType.Decimal, model.IcmsEfetivoRedBc));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercDiferido, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercDiferido, alias), SqlDbType.Decimal, model.IcmsPercDiferido));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsCst, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsCst, alias), SqlDbType.VarChar, model.IcmsCst));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.FcpPerc, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.FcpPerc, alias), SqlDbType.Decimal, model.FcpPerc));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.IcmsPercDeson, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.IcmsPercDeson, alias), SqlDbType.Decimal, model.IcmsPercDeson));

            // DiminuirIcmsDesonerado is sent as a Bit, so the bool matches the column directly.
            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.DiminuirIcmsDesonerado, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.DiminuirIcmsDesonerado, alias), SqlDbType.Bit, model.DiminuirIcmsDesonerado));

            // Same rule as in findByImendes, except that the percentage checked is PIcmsDeson. A
            // non-zero percentage with reason 0 leaves the reason unchecked.
            if(model.MotivoDesonerado.toInt().isNotZero() || model.PIcmsDeson.isZero())
            {
                db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.MotivoDesonerado, alias)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.MotivoDesonerado, alias), SqlDbType.Int, model.MotivoDesonerado));
            }

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CodigoBenefUf, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CodigoBenefUf, alias), SqlDbType.VarChar, model.CodigoBenefUf));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.Status, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.Status, alias), SqlDbType.Int, Registro.Status.Default.toInt()));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.cClassTribIbsCbs, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.cClassTribIbsCbs, alias), SqlDbType.VarChar, model.cClassTribIbsCbs));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.CstIbsCbs, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.CstIbsCbs, alias), SqlDbType.VarChar, model.CstIbsCbs));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pCbs, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pCbs, alias), SqlDbType.Decimal, model.pCbs));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pRedAliqCbs, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pRedAliqCbs, alias), SqlDbType.Decimal, model.pRedAliqCbs));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pIbsUf, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pIbsUf, alias), SqlDbType.Decimal, model.pIbsUf));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pIbsMun, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pIbsMun, alias), SqlDbType.Decimal, model.pIbsMun));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pRedAliqIbsUf, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pRedAliqIbsUf, alias), SqlDbType.Decimal, model.pRedAliqIbsUf));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.pRedAliqIbsMun, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.pRedAliqIbsMun, alias), SqlDbType.Decimal, model.pRedAliqIbsMun));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.TipoBC, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.TipoBC, alias), SqlDbType.Int, model.TipoBC));

            db.where += $" AND {SqlFilter.equal(() => dboperacao.tbl.TipoBcSt, alias)}";
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => dboperacao.tbl.TipoBcSt, alias), SqlDbType.Int, model.TipoBcSt));

            db.where += $" AND {SqlField.tableAndField(() => dboperacao.tbl.ClasseImposto__Ide, alias)} = {SqlField.tableAndField(() => db.tbl.Ide)}";
        }

        /// <summary>
        /// Turns one V30 group and rule into the model that the signature and the filters compare.
        /// When the cbs or ibs sections are null, the fields become an empty string or 0, so they
        /// still produce a definite value to compare.
        /// </summary>
        internal static ClasseImpostoOperacaoImendesInputModel fromGrupoAndRegra(string uf, GrupoResponseV30 grupo, CaracTribResponseV30 regra, Operacao operacao, bool isVenda)
        {
            // As in findByImendes, the simplified regime uses the CSOSN and every other regime the
            // CST. This value also decides whether FcpPerc is filled.
            var cst = Login.get.Filial.isRegimeSimples() ? regra.getCsosn() : regra.getCst();
            // isVenda chooses between the sale and entry CSTs for IPI and PIS/COFINS. All the
            // other fields are the same for both directions.
            return new ClasseImpostoOperacaoImendesInputModel
            {
                Uf = uf,
                Operacao__Codigo = operacao.Codigo,
                IpiCst = isVenda ? grupo.ipi.cstSai : grupo.ipi.cstEnt,
                PisCofinsTipo = isVenda ? grupo.piscofins.cstSai : grupo.piscofins.cstEnt,
                Cfop__Codigo = regra.cfop,
                IpiPerc = grupo.ipi.aliqIPI,
                CodEnq = grupo.ipi.codenq.toInt(),
                PisPerc = grupo.piscofins.aliqPIS,
                CofinsPerc = grupo.piscofins.aliqCOFINS,
                IcmsPerc = regra.getAliqIcmsMenosFcp(),
                IcmsPercRedBc = regra.reducaoBcIcms,
                IcmsPercSt = regra.aliqIcmsSt,
                IcmsPercRedBcSt = regra.reducaoBcIcmsSt,
                IcmsPercDiferido = regra.pDifer,
                IcmsCst = cst,
                FcpPerc = ClasseImpostoOperacao.cstFundoCombatePobrezaCalculaImposto().Contains(cst) ? regra.fcp.toDecimal() : 0,
                IcmsPercDeson = regra.pICMSDeson,
                MotivoDesonerado = regra.motDesICMS.toInt(),
                CodigoBenefUf = regra.codBenef,
                cClassTribIbsCbs = grupo.cbs?.cClassTrib ?? string.Empty,
                CstIbsCbs = grupo.cbs?.cst ?? string.Empty,
                pCbs = grupo.cbs?.aliquota ?? 0,
                pRedAliqCbs = grupo.cbs?.reducao ?? 0,
                pIbsUf = regra.ibs?.ibsUF ?? 0,
                pIbsMun = regra.ibs?.ibsMun ?? 0,
                pRedAliqIbsUf = regra.ibs?.reducaoaliqIBS ?? 0,
                pRedAliqIbsMun = regra.ibs?.reducaoaliqIBS ?? 0,
                IcmsBcstMva = regra.iva,
                PIcmsDeson = regra.pICMSDeson,
                IcmsEfetivoPerc = regra.pIcmsEfet,
                IcmsEfetivoRedBc = regra.pRedBcEfet,
                DiminuirIcmsDesonerado = regra.desonerado.Equals(ApiImendes.Enums.IndicadorDiminuirIcmsDesoneradoEnumerator.S.toString()) && regra.indDeduzDeson.toInt().isGreaterThanZero(),
                TipoBC = regra.modbc.toInt(),
                TipoBcSt = regra.modbcst.toInt()
            };
        }

        /// <summary>
        /// Needs the Gravar permission. Imports every class in one transaction, so a failure on any
        /// class rolls back the whole batch. With gerarNovosIdentificadores, the Ides are cleared
        /// and every class gets a new code. Without it, classes already stored keep their stored
        /// Codigo and new ones get the next code.
        /// </summary>
        public static void importClasseImpostoFromJsonTransaction(List<ClasseImposto> classesImposto, bool gerarNovosIdentificadores, BackgroundWorker worker)
        {
            try
            {
                int progress = 0;
                PermissionValidatorBLL.valPermissao(Tela.ClasseImposto, TipoPermissionEnumerator.Gravar);

                List<ClasseImposto> classesImpostoDb = new List<ClasseImposto>();

                DbHelper.instance.BeginTransaction();

                // Existing rows are read once, without a status filter, before the loop. This list
                // then serves as the lookup for the codes to keep.
                if (!gerarNovosIdentificadores) classesImpostoDb = listByIdeLight(classesImposto.Select(i => i.Ide).ToList());

                foreach (ClasseImposto classeImposto in classesImposto)
                {
                    // The counter is increased before it is shown, so the first message reads
                    // "Importando classe de imposto 1 de N".
                    reportarProgresso(worker, $"Importando classe de imposto {++progress} de {classesImposto.Count}{Environment.NewLine}");

                    if (gerarNovosIdentificadores)
                    {
                        // An empty Ide lets save generate a new one through genGuidIfEmpty. The
                        // operation and UF Ides and their parent links are cleared as well, so the
                        // import creates new child rows instead of writing over the source rows.
                        classeImposto.Ide = Guid.Empty;
                        classeImposto.Codigo = nextCodigo();

                        classeImposto.Operacoes.ForEach(i =>
                        {
                            i.Ide = i.ClasseImposto__Ide = Guid.Empty;

                            i.Ufs.ForEach(j =>
                            {
                                j.Ide = j.ClasseImpostoOperacao__Ide = Guid.Empty;
                            });
                        });
                    }
                    else
                    {
                        // SingleOrDefault expects at most one stored row per Ide, and the code
                        // found replaces the code in the file.
                        if (classesImpostoDb.Select(i => i.Ide).Contains(classeImposto.Ide))
                            classeImposto.Codigo = classesImpostoDb.Where(i => i.Ide.Equals(classeImposto.Ide)).Select(i => i.Codigo).SingleOrDefault();
                        else
                        {
                            //Gera um novo código para cadastro
                            classeImposto.Codigo = nextCodigo();
                            //Adiciona o novo à lista para verificação
                            classesImpostoDb.Add(classeImposto);
                        }
                    }

                    // The log records the Codigo, not the Ide, because with new identifiers the
                    // Ide is still empty at this point.
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.ClasseImposto.logGravou(classeImposto.Codigo.ToString()), Tela.ClasseImposto);
                    save(classeImposto);
                    // Operations are saved after the class, and saveForImport receives the parent
                    // object.
                    classeImposto.Operacoes.ForEach(i => ClasseImpostoOperacaoBLL.saveForImport(classeImposto, i, worker));
                }

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Shared by every caller and never cleared here. Each message is appended, and the
        /// worker's progress listener is expected to read the text that has built up.
        /// </summary>
        public static string progressWork = string.Empty;

        /// <summary>
        /// Appends the message, then raises ReportProgress with a percentage of 0. The worker must
        /// have WorkerReportsProgress enabled, since BackgroundWorker throws otherwise.
        /// </summary>
        public static void reportarProgresso(BackgroundWorker worker, string message)
        {
            progressWork += message;
            worker.ReportProgress(0);
        }
    }
}
