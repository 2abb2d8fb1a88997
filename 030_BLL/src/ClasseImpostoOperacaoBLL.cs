/*
 * Maintains the tax rules of one operation inside a tax class, together with the per-state (UF)
 * rows that hang off each rule. Writes go through isValid, then an optional before/after audit
 * log, then an insert or an update chosen by whether the Ide already exists; the UF rows are saved
 * afterwards, and the caller's in-memory ClasseImposto.Operacoes list is kept in step. The
 * transactional entry points wrap this path in DbHelper's shared transaction, and deletion is a
 * soft delete that marks the rows Excluido and reuses the same save path. Readers load the rows
 * with joins and then attach their UF rows, and two pure helpers compute deferred and reduced tax
 * rates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

using DAL;
using DAL.DataRecords;
using DAL.Repositorys;

using DALCore.Databases;
using DALCore.Databases.SqlRecords;

using Entity;
using Entity.Enumerators;
using static Entity.Enumerators.DfeEnumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;

using Util;
using Util.CustomClasses;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class ClasseImpostoOperacaoBLL
    {
        /// <summary>
        /// Shared static repository instance.
        /// </summary>
        private static Classe_Imposto_OperacaoRepository db = new Classe_Imposto_OperacaoRepository();
        /// <summary>
        /// Runs the checks in order and throws on the first failure, so a caller only ever sees one
        /// message. skipValidForDelete only lifts the "at least one state" rule, so a soft-deleted
        /// operation can be saved with every UF already marked Excluido. When the session is a sync
        /// bridge, both UF rules are skipped.
        /// </summary>
        public static void isValid(ClasseImpostoOperacao obj, bool skipValidForDelete)
        {
            // Also enforces the Ide, which save fills in before calling here, so new records pass
            // this check.
            if (obj.ClasseImposto__Ide.isEmpty())
                throw new ExceptionFP("Classe de imposto é obrigatório.");

            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            if (obj.Operacao.Codigo.isZero())
                throw new ExceptionFP("Operação é obrigatório.");

            if (!skipValidForDelete &&
                !Login.get.IsSyncBridge &&
                !obj.UfsOnlyAtivo().Any())
                throw new ExceptionFP("Escolha ao menos um Estado");

            // Only applies once an IBS/CBS CST is set. The class code must then be exactly six
            // characters: five or seven fail. This check throws a plain Exception rather than
            // ExceptionFP.
            if (obj.CstIbsCbs.isNotEmpty() && obj.cClassTribIbsCbs.Length.isNotEquals(6))
                throw new Exception(@"O campo cClassTrib é obrigatório com 6 dígitos");

            // Applies only when all three conditions hold: ISS CST 8, the ISSQN kind equal to the
            // retention value, and no immunity type chosen (zero or negative).
            if (obj.IssCst.Equals(8) && obj.TribIssqn.Equals(TipoIssqnMunicipalEnumerator.EXIGIVEL_R_RETENCAO.toInt()) && obj.TpImunidade.isLessThanEqualToZero())
                throw new ExceptionFP("Preencha o tipo de imunidade na aba ISS");

            // The tax-range and tax-choice checks are kept in a public method of their own, so
            // they can also be called without the identity and UF rules.
            isValidImpostos(obj);

            if (!Login.get.IsSyncBridge)
            {
                // Takes the first active UF that ClasseImpostoOperacaoUfBLL.val rejects. The ??
                // fallback yields a blank UF whose empty Ide lets the next check pass, so the
                // error is raised only when a rejected UF also has a non-empty Ide.
                var ufInvalida = obj.UfsOnlyAtivo().FirstOrDefault(i =>
                        !ClasseImpostoOperacaoUfBLL.val(obj, i.Uf)) ??
                    new ClasseImpostoOperacaoUf();
                if (ufInvalida.Ide.isNotEmpty())
                    throw new ExceptionFP("Essa operação já foi adicionada para o estado de  " + ufInvalida.Uf);
            }
        }

        /// <summary>
        /// Each FCP percentage must lie between 0 and 999.99 inclusive: 999.99 passes, while 1000
        /// or -0.01 throws. A non-zero ISS CST satisfies both the ICMS and the PIS/COFINS choice,
        /// so a service-only operation needs neither.
        /// </summary>
        public static void isValidImpostos(ClasseImpostoOperacao obj)
        {
            if (obj.FcpPerc.isLessThanZero() || obj.FcpPerc > 999.99m)
                throw new ExceptionFP("Percentual de Fundo Combate Pobreza incorreto");

            if (obj.FcpPercSt.isLessThanZero() || obj.FcpPercSt > 999.99m)
                throw new ExceptionFP("Percentual ST do Fundo Combate Pobreza incorreto");

            if (obj.FcpPercStRet.isLessThanZero() || obj.FcpPercStRet > 999.99m)
                throw new ExceptionFP("Percentual ST Retido do Fundo Combate Pobreza incorreto");

            if (obj.IcmsCst.isEmpty() && obj.IssCst.isZero())
                throw new ExceptionFP("Escolha uma tributação para o ICMS ou ISS");

            if (obj.PisCofinsTipo.isEmpty() && obj.IssCst.isZero())
                throw new ExceptionFP("Escolha uma tributação para o PIS/COFINS");
        }

        /// <summary>
        /// Looks up the Ide with no Status filter, so a soft-deleted row still counts as existing.
        /// save therefore updates it rather than inserting a duplicate key.
        /// </summary>
        public static bool valNotExists(ClasseImpostoOperacao obj)
        {
            ClasseImpostoOperacaoDAL db = new ClasseImpostoOperacaoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),
                    SqlDbType.UniqueIdentifier, obj.Ide),
            ];
            return db.notExists();
        }

        /// <summary>
        /// True when a row that is not Excluido uses this operation code, in any tax class.
        /// </summary>
        public static bool existsOperacao(int codigoOperacao)
        {
            ClasseImpostoOperacaoDAL db = new ClasseImpostoOperacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Operacao__Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Operacao__Codigo),
                    SqlDbType.Int, codigoOperacao),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
            ];
            return db.exists();
        }

        /// <summary>
        /// True when any row has automatic ISS percentage calculation switched on. Rows marked
        /// Excluido are included, because Status is not filtered here.
        /// </summary>
        public static bool existsOperacaoIssAutomatico()
        {
            ClasseImpostoOperacaoDAL db = new ClasseImpostoOperacaoDAL();
            db.where = SqlFilter.equal(() => db.tbl.CalculoAutomaticoIssPerc) ?? "";
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.CalculoAutomaticoIssPerc),
                    SqlDbType.Bit, true),
            ];
            return db.exists();
        }

        /// <summary>
        /// A new Guid is assigned before validation, so isValid's Ide check and the later exists
        /// query both see the final key.
        /// </summary>
        public static void save(ClasseImpostoOperacao classeImpostoOperacao, bool skipValidForDelete = false)
        {
            classeImpostoOperacao.Ide = classeImpostoOperacao.Ide.genGuidIfEmpty();
            isValid(classeImpostoOperacao, skipValidForDelete);

            // Under a sync bridge the incoming DataAlteracao and SaveWeb are kept as received.
            // Local edits are stamped now and flagged as not yet sent to the web.
            if (!Login.get.IsSyncBridge)
            {
                classeImpostoOperacao.DataAlteracao = DateTime.Now;
                classeImpostoOperacao.SaveWeb = false;
            }

            // Must run before the write, because the log reads the stored row through get to
            // record the old state next to the new one.
            saveLogClasseImpostoOperacao(classeImpostoOperacao);

            ClasseImpostoOperacaoDAL db = new ClasseImpostoOperacaoDAL();
            // Insert or update is chosen by an extra query on the Ide, not by the Ide being
            // freshly generated.
            if (valNotExists(classeImpostoOperacao))
                db.insert(classeImpostoOperacao);
            else
                db.update(classeImpostoOperacao);
        }

        /// <summary>
        /// The permission check runs first, so a denied user writes nothing. The UF rows are saved
        /// only after the parent row has been written. The final step replaces or appends the
        /// object in the caller's classeImposto.Operacoes, so the screen's list matches the
        /// database without a reload.
        /// </summary>
        public static void save(ClasseImposto classeImposto, ClasseImpostoOperacao classeImpostoOperacao,
            bool skipValidForDelete = false)
        {
            PermissionValidatorBLL.valPermissao(Tela.ClasseImposto, TipoPermissionEnumerator.Gravar);
            save(classeImpostoOperacao, skipValidForDelete);
            LogBLL.save(TipoPermissionEnumerator.Gravar,
                Tela.ClasseImposto.logGravou(classeImposto.Codigo.ToString()), Tela.ClasseImposto);
            setIdeForUF(classeImpostoOperacao, skipValidForDelete);
            fillOperacoesByIndex(classeImposto, classeImpostoOperacao);
        }

        /// <summary>
        /// Runs the whole save, including the UF rows and the logs, inside one transaction. Any
        /// exception rolls everything back and is rethrown unchanged to the caller.
        /// </summary>
        public static void saveTransaction(ClasseImposto classeImposto, ClasseImpostoOperacao classeImpostoOperacao,
            bool skipValidForDelete = false)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                save(classeImposto, classeImpostoOperacao, skipValidForDelete);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Runs only when the branch has advanced logging on. SerializeOperacao is set to false on
        /// both the stored copy and the incoming object before they are compared, and the incoming
        /// object keeps that false value for the rest of the save.
        /// </summary>
        public static void saveLogClasseImpostoOperacao(ClasseImpostoOperacao classeImpostoOperacao)
        {
            if (Login.get.Filial.LogAvancado)
            {
                var old = get(classeImpostoOperacao.Ide);
                old.SerializeOperacao = classeImpostoOperacao.SerializeOperacao = false;
                LogBLL.save(TipoPermissionEnumerator.Avancado, Tela.ClasseImposto,
                    classeImpostoOperacao.Ide
                    , classeImpostoOperacao, old);
            }
        }

        /// <summary>
        /// Used by the import: the rule is kept only if a local operation with the same code and
        /// the same entry/exit direction exists. It is then attached to the imported class and
        /// saved without the permission check, the Gravar log or the list sync. Otherwise a line
        /// naming the class, the operation code and the direction is reported to the worker, and
        /// the import carries on.
        /// </summary>
        public static void saveForImport(ClasseImposto classeImposto, ClasseImpostoOperacao classeImpostoOperacao,
            BackgroundWorker worker)
        {
            if (OperacaoBLL.existsOperacao(classeImpostoOperacao.Operacao__Codigo,
                    classeImpostoOperacao.Operacao.Entrada_Saida))
            {
                classeImpostoOperacao.ClasseImposto__Ide = classeImposto.Ide;
                save(classeImpostoOperacao);
                setIdeForUF(classeImpostoOperacao);
            }
            else
            {
                ClasseImpostoBLL.reportarProgresso(worker,
                    $"Classe de Imposto de código {classeImposto.Codigo}, classe de imposto operação {classeImpostoOperacao.Operacao__Codigo} tipo {classeImpostoOperacao.Operacao.Entrada_Saida} não importada, não foi encontrada uma operação equivalente. {Environment.NewLine}");
            }
        }

        /// <summary>
        /// Matches by Ide: an existing entry is overwritten in place so its position is kept, and
        /// an unmatched one is appended at the end.
        /// </summary>
        public static void fillOperacoesByIndex(ClasseImposto classeImposto, ClasseImpostoOperacao classeImpostoOperacao)
        {
            var index = classeImposto.Operacoes.FindIndex(i =>
                i.Ide.Equals(classeImpostoOperacao.Ide));
            if (index.isGreaterThanEqualToZero())
                classeImposto.Operacoes[index] = classeImpostoOperacao;
            else
                classeImposto.Operacoes.Add(classeImpostoOperacao);
        }

        /// <summary>
        /// Points every UF row, including rows marked Excluido, at the parent's Ide before saving
        /// it, so UFs of a newly generated Ide are linked correctly.
        /// </summary>
        public static void setIdeForUF(ClasseImpostoOperacao classeImpostoOperacao, bool skipValidForDelete = false)
        {
            foreach (var uf in classeImpostoOperacao.Ufs)
            {
                uf.ClasseImpostoOperacao__Ide = classeImpostoOperacao.Ide;
                ClasseImpostoOperacaoUfBLL.save(uf);
            }
        }

        /// <summary>
        /// Soft delete: the operation and all its UFs are marked Excluido in memory, then saved in
        /// a transaction with skipValidForDelete. The "choose a state" rule would otherwise fail
        /// once no active UF remains. The Ide is looked up only in the in-memory
        /// classeImposto.Operacoes, not in the database.
        /// </summary>
        public static void del(ClasseImposto classeImposto, Guid classeImpostoOperacaoIde)
        {
            var classeImpostoOperacao = classeImposto.Operacoes.FirstOrDefault(i =>
                i.Ide.Equals(classeImpostoOperacaoIde));
            classeImpostoOperacao.Status = Registro.Status.Excluido.toInt();

            foreach (var uf in classeImpostoOperacao.Ufs)
                uf.Status = Registro.Status.Excluido.toInt();

            saveTransaction(classeImposto, classeImpostoOperacao, true);
        }

        /// <summary>
        /// Replaces any UFs brought by the join with the full list from
        /// ClasseImpostoOperacaoUfBLL.listAll for this Ide.
        /// </summary>
        private static ClasseImpostoOperacao fillUfs(ClasseImpostoOperacao obj)
        {
            obj.Ufs = ClasseImpostoOperacaoUfBLL.listAll(obj.Ide);
            return obj;
        }

        /// <summary>
        /// Loads the UF rows for all operations in one call and then splits them by parent Ide in
        /// memory, rather than running one query per operation. An empty list is returned as it is,
        /// with no query.
        /// </summary>
        private static List<ClasseImpostoOperacao> fillListJoin(List<ClasseImpostoOperacao> lo)
        {
            if (lo.Any())
            {
                var l = ClasseImpostoOperacaoUfBLL.listAll(lo);

                foreach (var item in lo)
                    item.Ufs = l
                        .Where(i => i.ClasseImpostoOperacao__Ide.Equals(item.Ide)).ToList();
            }

            return lo;
        }

        /// <summary>
        /// Reads by primary key with no Status filter, so an Excluido row is returned as well. The
        /// UF list is then reloaded through fillUfs.
        /// </summary>
        public static ClasseImpostoOperacao get(Guid pk)
        {
            ClasseImpostoOperacaoDAL db = new();

            db.select = db.tbl.selectForJoinDefaultWithUf() ?? "";
            db.join = db.tbl.joinDefaultWithUf() ?? "";
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),
                    SqlDbType.UniqueIdentifier, pk),
            ];
            return fillUfs(db.getJoin());
        }

        /// <summary>
        /// Finds the operation of one class and one operation code that has the given UF. Both the
        /// operation row and the UF row must not be Excluido.
        /// </summary>
        public static ClasseImpostoOperacao get(Guid ideClasseImposto, int operacao, string uf)
        {
            ClasseImpostoOperacaoDAL db = new();
            ClasseImpostoOperacaoUfDR ufDr = new();

            db.select = db.tbl.selectForJoinDefaultWithUf() ?? "";
            db.join = db.tbl.joinDefaultWithUf() ?? "";
            db.where = SqlFilter.equal(() => db.tbl.ClasseImposto__Ide) + @" AND 
                          " + SqlFilter.equal(() => db.tbl.Operacao__Codigo) + @" AND 
                          " + SqlFilter.equal(() => ufDr.Uf) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.notEqual(() => ufDr.Status);
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide),
                    SqlDbType.UniqueIdentifier, ideClasseImposto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Operacao__Codigo),
                    SqlDbType.Int, operacao),
                SqlDbParameter.create(SqlFilter.get(() => ufDr.Uf),
                    SqlDbType.VarChar, uf),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => ufDr.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
            ];
            return fillUfs(db.getJoin());
        }

        /// <summary>
        /// Returns at once on an empty set, so no IN clause is built with nothing inside it. This
        /// plain list has no join and does not load the Ufs.
        /// </summary>
        public static List<ClasseImpostoOperacao> listClasseImpostoOperacaoByIdes(IEnumerable<Guid> ideClasseImpostoOperacao)
        {
            if (!ideClasseImpostoOperacao.Any())
                return [];

            ClasseImpostoOperacaoDAL db = new();

            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ideClasseImpostoOperacao) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
            ];

            return db.list();
        }

        /// <summary>
        /// Moves every operation row from one class Ide to another in a single update. The "old"
        /// suffix gives the where clause its own parameter name, distinct from the new value's
        /// parameter on the same column.
        /// </summary>
        internal static void updateClasseImpostoIde(Guid ideAntigo, Guid ideNovo)
        {
            ClasseImpostoOperacaoDAL db = new ClasseImpostoOperacaoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.ClasseImposto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.ClasseImposto__Ide, "old") + ")";
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            ];
            db.updateField();
        }

        /// <summary>
        /// Lists the class's operations that are not Excluido, then attaches their UFs through
        /// fillListJoin. Besides the two where parameters, an Excluido value is also bound for the
        /// joined operation's Status.
        /// </summary>
        public static List<ClasseImpostoOperacao> listByClasseImposto(Guid ideClasseImposto)
        {
            ClasseImpostoOperacaoDAL db = new ClasseImpostoOperacaoDAL();
            ClasseImpostoOperacaoUfDR impostoOperacaoUfDr = new ClasseImpostoOperacaoUfDR();

            db.select = db.tbl.selectForJoinDefault() ?? "";
            db.join = db.tbl.joinDefault() ?? "";
            db.where = SqlFilter.equal(() => db.tbl.ClasseImposto__Ide) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide),
                    SqlDbType.UniqueIdentifier, ideClasseImposto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.OperacaoDR.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
            ];
            return fillListJoin(db.listJoin());
        }

        /// <summary>
        /// Same as the overload above, narrowed to one operation code.
        /// copiarClasseImpostoOperacaoTransaction uses it to find the rules that could clash.
        /// </summary>
        public static List<ClasseImpostoOperacao> listByClasseImposto(Guid ideClasseImposto, int operacaoCodigo)
        {
            ClasseImpostoOperacaoDAL db = new ClasseImpostoOperacaoDAL();

            db.select = db.tbl.selectForJoinDefault() ?? "";
            db.join = db.tbl.joinDefault() ?? "";
            db.where = SqlFilter.equal(() => db.tbl.ClasseImposto__Ide) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Operacao__Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide),
                    SqlDbType.UniqueIdentifier, ideClasseImposto),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Operacao__Codigo),
                    SqlDbType.Int, operacaoCodigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.OperacaoDR.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
            ];
            return fillListJoin(db.listJoin());
        }

        /// <summary>
        /// The join with UFs is used only to filter the rows. fillListJoin then replaces each row's
        /// Ufs with whatever listAll returns for it, not just the matched UF.
        /// </summary>
        public static List<ClasseImpostoOperacao> listByClasseOperacao(List<Guid> idesClasseImposto, int operacao, string uf)
        {
            // An empty list of class Ides returns at once. Rows whose Status is Excluido are
            // excluded for both the operation and the UF.
            if (!idesClasseImposto.Any())
                return [];

            ClasseImpostoOperacaoDAL db = new ClasseImpostoOperacaoDAL();
            ClasseImpostoOperacaoUfDR impostoOperacaoUfDr = new ClasseImpostoOperacaoUfDR();

            db.select = db.tbl.selectForJoinDefaultWithUf() ?? "";
            db.join = db.tbl.joinDefaultWithUf() ?? "";
            db.where = SqlFilter.inForGuid(() => db.tbl.ClasseImposto__Ide, idesClasseImposto) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Operacao__Codigo) + @" AND
                          " + SqlFilter.equal(() => impostoOperacaoUfDr.Uf) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status) + @" AND
                          " + SqlFilter.notEqual(() => impostoOperacaoUfDr.Status);
            db.param = [
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Operacao__Codigo),
                    SqlDbType.Int, operacao),
                SqlDbParameter.create(SqlFilter.get(() => impostoOperacaoUfDr.Uf),
                    SqlDbType.VarChar, uf),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => impostoOperacaoUfDr.Status),
                    SqlDbType.Int, Registro.Status.Excluido.toInt()),
            ];
            return fillListJoin(db.listJoin());
        }

        /// <summary>
        /// The deep clone is given a new Ide and a new Operacao that keeps only Entrada_Saida, so
        /// the operation code must be chosen again. Each UF gets a new Ide and is re-pointed at the
        /// clone, so saving it cannot overwrite the source rows. ClasseImposto__Ide is kept as it
        /// was.
        /// </summary>
        public static ClasseImpostoOperacao cloneClasseImpostoOperacao(ClasseImpostoOperacao classeImpostoOperacao)
        {
            var resultado = DeepCopyByExpressionTrees.deepCloneByExpressionTree(classeImpostoOperacao);
            resultado.Ide = Guid.NewGuid();

            resultado.Operacao = new Operacao
            {
                Entrada_Saida = resultado.Operacao.Entrada_Saida
            };

            foreach (var uf in resultado.Ufs)
            {
                uf.Ide = Guid.NewGuid();
                uf.ClasseImpostoOperacao__Ide = resultado.Ide;
            }

            return resultado;
        }

        /// <summary>
        /// The effective reduced rate wins whenever it is zero or more, and only a negative value
        /// falls back to perc. A reduced rate of exactly 0 is therefore chosen over perc. The
        /// result is the base times both rates turned into percent multipliers.
        /// </summary>
        public static decimal calcDiferimento(decimal valorBase, decimal perc, decimal percReducaoEfetiva, decimal percDiferimento)
        {
            var percEfetivo = percReducaoEfetiva.isGreaterThanEqualToZero() ? percReducaoEfetiva : perc;
            var calculoBaseDiferimento = valorBase *
                                         percEfetivo.toPercent() *
                                         percDiferimento.toPercent();
            return calculoBaseDiferimento;
        }

        /// <summary>
        /// The two cuts compound rather than add: if both toPercent values are 0.1, the result is
        /// perc × 0.9 × 0.9 = perc × 0.81, not perc × 0.8.
        /// </summary>
        public static decimal calcReducaoAliquota(decimal perc, decimal percReducaoAliquota, decimal percRedutor) =>
            perc * (1 - percReducaoAliquota.toPercent()) * (1 - percRedutor.toPercent());

        /// <summary>
        /// Copies one operation rule into each selected class within a single transaction. Any
        /// exception rolls back every copy and the log entry, then is rethrown. A class that
        /// clashes is skipped and its code listed in the returned message, while the other classes'
        /// copies are still committed.
        /// </summary>
        public static string copiarClasseImpostoOperacaoTransaction(ClasseImpostoOperacao classeImpostoOperacao,
            List<ClasseImposto> classeImpostoSelecionadas)
        {
            try
            {
                string retorno = "Classes: ";
                List<int> classeDuplicadas = [];

                PermissionValidatorBLL.valPermissao(Tela.ClasseImposto, TipoPermissionEnumerator.Gravar);
                DbHelper.instance.BeginTransaction();
                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.ClasseImposto.logPermitiu(
                    $"Copiou a Op. {classeImpostoOperacao.Operacao.Codigo} para as classes de imposto: {string.Join(",", classeImpostoSelecionadas.Select(classe => classe.Codigo))}"),
                    Tela.ClasseImposto);
                // Only the source's UF codes are compared, and their Status is not checked.
                var ufsCopia = classeImpostoOperacao.Ufs.Select(i => i.Uf).ToList();
                foreach (var classeImpostoSelecionada in classeImpostoSelecionadas)
                {
                    var classesImpostosOperacoes =
                        listByClasseImposto(classeImpostoSelecionada.Ide,
                            classeImpostoOperacao.Operacao__Codigo);

                    // Looks for an existing rule in the target with exactly the same UF set, in
                    // any order. Source {SP,RJ} matches a target {RJ,SP}, but not {SP,RJ,MG},
                    // because the counts must be equal. A blank object stands in when nothing
                    // matches.
                    var classeImpostoOperacaoJaExistente = classesImpostosOperacoes.FirstOrDefault(i =>
                                                               ufsCopia.All(j => i.Ufs.Select(k => k.Uf).Contains(j) &&
                                                                                 i.Ufs.Select(k => k.Uf).Count().Equals(ufsCopia.Count()))) ??
                                                           new ClasseImpostoOperacao();
                    var ideClasseImpostoOperacao = Guid.NewGuid();

                    // A match is updated in place under its own Ide. Otherwise the Guid created
                    // just above makes the copy a new rule.
                    if (classeImpostoOperacaoJaExistente.Ide.isNotEmpty())
                        ideClasseImpostoOperacao = classeImpostoOperacaoJaExistente.Ide;

                    // Any other rule for the same operation code that shares even one UF with the
                    // source makes the copy ambiguous. That class is recorded and skipped.
                    if (classesImpostosOperacoes
                        .Where(i => i.Ide.isNotEquals(classeImpostoOperacaoJaExistente.Ide)).Any(i =>
                            i.Ufs.Select(j => j.Uf).Intersect(ufsCopia).Any()))
                    {
                        classeDuplicadas.Add(classeImpostoSelecionada.Codigo);
                        continue;
                    }

                    var novaClasseImpostoOperacao =
                        DeepCopyByExpressionTrees.deepCloneByExpressionTree(classeImpostoOperacao);
                    novaClasseImpostoOperacao.Ide = ideClasseImpostoOperacao;
                    novaClasseImpostoOperacao.ClasseImposto__Ide = classeImpostoSelecionada.Ide;

                    // Only a new copy gets fresh UF rows, saved ahead of the parent under the new
                    // Ide. When an existing rule is reused, its stored UF rows are left untouched.
                    if (ideClasseImpostoOperacao.isNotEquals(classeImpostoOperacaoJaExistente.Ide))
                    {
                        foreach (var classeImpostoOperacaoUf in novaClasseImpostoOperacao.Ufs)
                        {
                            classeImpostoOperacaoUf.ClasseImpostoOperacao__Ide = novaClasseImpostoOperacao.Ide;
                            classeImpostoOperacaoUf.Ide = Guid.NewGuid();
                            ClasseImpostoOperacaoUfBLL.save(classeImpostoOperacaoUf);
                        }
                    }

                    // Goes through the full save path, with validation and advanced logging, but
                    // without the per-call permission check already done above.
                    save(novaClasseImpostoOperacao);
                }

                DbHelper.instance.Commit();
                // The duplicate codes are reported only after commit, so the copies that succeeded
                // stay saved.
                if (classeDuplicadas.isNotEmpty())
                    return $"Não foi possível copiar as operações nas classes: {string.Join(",", classeDuplicadas)}";

                return "Copiado com sucesso!";
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
    }
}
