/*
 * Stores, validates, loads, copies and imports permission groups and their details (screen
 * permissions, branches, operations, price tables). Each query builds its where string and its
 * parameter list side by side, and most of them skip rows whose Status is Apagado; deleting only
 * sets that status. saveTransaction saves the group and, when asked, every detail list inside one
 * DbHelper transaction, giving each detail the group's Ide first. fill loads the four detail lists
 * onto a group that was found, and getJoin, getWithLinq and cloneGrupo all rely on it.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Permission groups: a group's employees have its permissions on each screen (or every right,
    /// for a superuser group), in the branches, operations and price tables it allows.
    /// </summary>
    public class PermissaoGrupoBLL
    {
        /// <summary>
        /// Name given to the default group when getGrupoPadraoOrCreate has to create it.
        /// </summary>
        public const string NOME_GRUPO_PADRAO = "Administrador";

        /// <summary>
        /// Throws on the first rule that fails, in this order: code zero, empty name, then a code
        /// already held by another group that is not deleted; save calls it after the Ide is
        /// generated.
        /// </summary>
        public static void isValid(Permissao_Grupo obj)
        {
            if (obj.Codigo.isZero()) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório.");
            if (isExisteGrupoComMesmoCodigo(obj)) throw new ExceptionFP("Código duplicado.");
        }

        /// <summary>
        /// True when a different, undeleted group already uses this code; the Ide &lt;&gt; filter
        /// leaves out the group itself, so updating a group with its own code is not a duplicate.
        /// </summary>
        public static bool isExisteGrupoComMesmoCodigo(Permissao_Grupo obj)
        {
            var db = new Permissao_GrupoDAL();
            // The Status filter takes the same extra arguments here as in SqlFilter.get below, so
            // the parameter name in the where clause and in the list must keep matching.
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Ide) + ") AND (" + SqlFilter.equal(() => db.tbl.Codigo) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status, null, "apagado") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status, null, "apagado"), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.exists();
        }

        /// <summary>
        /// Checks by Ide alone, deleted rows included, so a soft-deleted group is updated rather
        /// than inserted again; save uses it to pick insert or update.
        /// </summary>
        public static bool valNotExists(Permissao_Grupo obj)
        {
            var db = new Permissao_GrupoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }

        /// <summary>
        /// The Ide is generated before validation and the existence check, so a new group has its
        /// Guid from here on and valNotExists finds no row, leading to an insert.
        /// </summary>
        public static void save(Permissao_Grupo obj)
        {
            var db = new Permissao_GrupoDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);
            // Outside a bridge sync the change date is stamped and SaveWeb cleared; during a sync
            // both keep the values the record arrived with.
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Saves the group and, with salvarDetalhes, its permissions, branches, operations and price
        /// tables, in one transaction. With log, the change is written to the audit log.
        /// </summary>
        public static void saveTransaction(Permissao_Grupo obj, bool log = true, bool salvarDetalhes = true)
        {
            // Any exception from validation, a save or the log rolls the whole transaction back
            // and is rethrown, so the group and its details are stored together or not at all.
            try
            {
                DbHelper.instance.BeginTransaction();

                save(obj);

                if (salvarDetalhes)
                {
                    foreach (var permissao in obj.Permissoes)
                    {
                        // Each detail is stamped with the group's Ide just before its save,
                        // because a new group only gets that Ide inside save(obj) above.
                        permissao.Grupo__Ide = obj.Ide;
                        PermissaoBLL.save(permissao);
                    }
                    foreach (var filial in obj.Filiais)
                    {
                        filial.Grupo__Ide = obj.Ide;
                        PermissaoGrupoFilialBLL.save(filial);
                    }
                    foreach (var operacao in obj.Operacoes)
                    {
                        operacao.Grupo__Ide = obj.Ide;
                        PermissaoGrupoOperacaoBLL.save(operacao);
                    }
                    foreach (var tabela in obj.TabelaPrecoPermitida)
                    {
                        tabela.Grupo__Ide = obj.Ide;
                        PermissaoGrupoTabelaPrecoBLL.save(tabela);
                    }
                }

                // The audit entry is skipped during a bridge sync, as are the change stamps.
                if (log && !Login.get.IsSyncBridge)
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Grupo_Permissoes.logGravou(obj.Codigo.ToString()), Tela.Grupo_Permissoes);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Marks the group deleted, once no employee belongs to it.
        /// </summary>
        public static void del(Permissao_Grupo obj)
        {
            // Looks for employees that are not deleted and still point at this group; while one
            // exists the group cannot be deleted.
            var db = new FuncionarioDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Permissao_Grupo__Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Permissao_Grupo__Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            if (db.exists())
                throw new ExceptionFP("Não é possível apagar o grupo, pois existe funcionário relacionado.");

            // Deletion is soft: with salvarDetalhes false only the group row is saved, so its
            // permissions and detail rows stay as stored, and the change is still logged.
            obj.Status = Registro.Status.Apagado.toInt();
            saveTransaction(obj, true, false);
        }

        /// <summary>
        /// One more than the value getLast returns for Codigo among undeleted groups; when it
        /// returns 7 the next code is 8.
        /// </summary>
        public static int nextCodigo()
        {
            var db = new Permissao_GrupoDAL();
            db.field = SqlField.tableAndField(() => db.tbl.Codigo);
            db.where = SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            return db.getLast() + 1;
        }

        /// <summary>
        /// Only a group that is not deleted is returned for a code.
        /// </summary>
        public static Permissao_Grupo get(int codigo)
        {
            var db = new Permissao_GrupoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.get();
        }

        /// <summary>
        /// No status filter here, so a deleted group is still returned by its Ide.
        /// </summary>
        public static Permissao_Grupo get(Guid ide)
        {
            var db = new Permissao_GrupoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        /// <summary>
        /// The group with its permissions, branches, operations and price tables.
        /// </summary>
        public static Permissao_Grupo getJoin(Guid ide) => fill(get(ide));

        /// <summary>
        /// The group of that code with its permissions, branches, operations and price tables.
        /// </summary>
        public static Permissao_Grupo getWithLinq(int codigo)
        {
            var grupo = get(codigo);
            // A code with no group comes back as a group with an empty Ide, not null, so the empty
            // Ide is what marks it as not found.
            if (grupo.Ide.isEmpty())
                throw new ExceptionFP("Grupo não encontrado.");
            return fill(grupo);
        }

        private static Permissao_Grupo fill(Permissao_Grupo grupo)
        {
            // A group that was not found is returned as is, without detail lists, so getJoin on an
            // unknown Ide gives an empty group and does not throw.
            if (grupo.Ide.isEmpty()) return grupo;

            grupo.Permissoes = PermissaoBLL.listByGrupo(grupo.Ide);
            grupo.Filiais = PermissaoGrupoFilialBLL.listByGrupoJoin(grupo);
            grupo.Operacoes = PermissaoGrupoOperacaoBLL.listByGrupoJoin(grupo);
            grupo.TabelaPrecoPermitida = PermissaoGrupoTabelaPrecoBLL.listByGrupoJoin(grupo);
            return grupo;
        }

        public static List<Permissao_Grupo> list(string filtro)
        {
            var db = new Permissao_GrupoDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };

            // Leading asterisks are stripped and % appended, so names or codes starting with the
            // text match; "*adm" becomes "adm%". Codigo is compared as text through LIKE.
            if (filtro.isNotEmpty())
            {
                db.where += " AND ((" + SqlFilter.like(() => db.tbl.Nome) + ") OR (" + SqlFilter.like(() => db.tbl.Codigo) + "))";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, filtro.TrimStart('*') + "%"));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, filtro.TrimStart('*') + "%"));
            }

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Codigo);
            return db.listOrderBy();
        }

        public static List<Permissao_Grupo> listPermissaoGrupoByIde(List<Guid> ides)
        {
            // An empty list returns at once, so no IN filter is built with no values.
            if (!ides.Any()) return new List<Permissao_Grupo>();

            var db = new Permissao_GrupoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, ides);
            return db.list();
        }

        /// <summary>
        /// The screens whose code or name (accents aside) holds the text; every coded screen for
        /// no text.
        /// </summary>
        public static List<Tela> filterTelaForPermissao(string texto)
        {
            // Null counts as empty. Both sides are lowercased and stripped of accents, so
            // "configuracao" finds "Configuração"; a code must equal the text exactly, so "12"
            // finds screen 12 but not 120.
            texto = (texto ?? string.Empty).Trim().toLowerWithoutAcentuacao();
            return Tela.TelasOrderByNome.Where(i => texto.isEmpty()
                                                    || i.Nome.toLowerWithoutAcentuacao().Contains(texto)
                                                    || i.Codigo.ToString().Equals(texto)).ToList();
        }

        /// <summary>
        /// Gives the destination group the source group's superuser and all-branches flags and its
        /// permissions, branches, operations and price tables.
        /// </summary>
        public static void cloneGrupo(Permissao_Grupo origem, Permissao_Grupo destino)
        {
            // Both groups must already be stored (non-empty Ide) and must differ, or the copy
            // would overwrite the source with itself.
            if (origem.Ide.isEmpty() || destino.Ide.isEmpty())
                throw new ExceptionFP("Informe os grupos de origem e de destino.");
            if (origem.Ide.Equals(destino.Ide))
                throw new ExceptionFP("Os grupos de origem e de destino devem ser diferentes.");

            // Both groups are reloaded from the database, so unsaved changes on the objects passed
            // in are dropped.
            origem = getJoin(origem.Ide);
            destino = getJoin(destino.Ide);

            destino.Superusuario = origem.Superusuario;
            destino.Acessa_Todas_Filiais = origem.Acessa_Todas_Filiais;
            // Permissions are merged screen by screen: screens the source has overwrite the
            // destination's rights, and screens only the destination has keep theirs.
            PermissaoBLL.atualizaListPermissao(destino, origem.Permissoes);

            // Each detail list is replaced in the same way: every existing destination row is
            // marked deleted, then the source's undeleted rows are added with a new Ide and the
            // destination's group Ide. The new Ide makes save insert them instead of overwriting
            // the source's rows.
            destino.Filiais.ForEach(i => i.Status = Registro.Status.Apagado.toInt());
            destino.Filiais.AddRange(origem.Filiais.Where(i => i.Status.isNotApagado()).Select(i => { i.Ide = Guid.NewGuid(); i.Grupo__Ide = destino.Ide; return i; }));
            destino.Operacoes.ForEach(i => i.Status = Registro.Status.Apagado.toInt());
            destino.Operacoes.AddRange(origem.Operacoes.Where(i => i.Status.isNotApagado()).Select(i => { i.Ide = Guid.NewGuid(); i.Grupo__Ide = destino.Ide; return i; }));
            destino.TabelaPrecoPermitida.ForEach(i => i.Status = Registro.Status.Apagado.toInt());
            destino.TabelaPrecoPermitida.AddRange(origem.TabelaPrecoPermitida.Where(i => i.Status.isNotApagado()).Select(i => { i.Ide = Guid.NewGuid(); i.Grupo__Ide = destino.Ide; return i; }));

            // Saves with logging and details, so the deletions and copies above are committed
            // together.
            saveTransaction(destino);
        }

        /// <summary>
        /// A group exported from the group screen (its JSON), chosen by the user; an empty group
        /// when no file is chosen.
        /// </summary>
        public static Permissao_Grupo importarArquivoPermissaoGrupo()
        {
            // An empty path means no file was chosen; JSON that deserializes to null also gives an
            // empty group.
            string arquivo = CommonBLL.searchFile("csv");
            if (arquivo.isEmpty()) return new Permissao_Grupo();

            return JsonConvert.DeserializeObject<Permissao_Grupo>(File.ReadAllText(arquivo)) ?? new Permissao_Grupo();
        }

        /// <summary>
        /// The default group (the one first employee gets): a superuser group reaching every branch,
        /// created the first time.
        /// </summary>
        public static Permissao_Grupo getGrupoPadraoOrCreate()
        {
            // Looks for the undeleted group flagged Padrao; a found group has a non-empty Ide.
            var db = new Permissao_GrupoDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Padrao) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Padrao), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            var grupo = db.get();
            if (grupo.Ide.isNotEmpty()) return grupo;

            // Created with the next free code and saved with save, not saveTransaction, so it is
            // stored without details and without an audit entry.
            grupo = new Permissao_Grupo()
            {
                Codigo = nextCodigo(),
                Nome = NOME_GRUPO_PADRAO,
                Superusuario = true,
                Acessa_Todas_Filiais = true,
                Padrao = true,
            };
            save(grupo);
            return grupo;
        }
    }
}
