/*
 * Pushes the product classification hierarchy (classe, subclasse, grupo, familia) to the NuvemShop
 * store as nested categories, and clears store ids for entries no product uses any more. The send
 * path is sendCategories, which loads the rows changed since NuvemShopBLL.DateToSync and hands
 * each one to sendClassMercadAsCategory. That method then runs the four level senders in order,
 * from top to bottom, because each level uses the store id its parent level has just received. All
 * the methods share the static categorias cache of store categories and mark matching rows in the
 * loaded list as synced, so a class or subclass shared by many rows is sent only once. The cleanup
 * path (limparCategories) clears classification ids first, then deletes orphan classes from the
 * store.
 */
using ApiNuvemShop.Provider;
using ApiNuvemShop.Request;
using ApiNuvemShop.Response;
using BLL;
using DAL;
using DAL.DataRecords;
using DALCore.DataRecords;
using Entity;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using Util.Extensions;
using SqlRecords = DALCore.Databases.SqlRecords;

namespace BLL.NuvemShop
{
    public class CategoryNuvemShopBLL
    {
        /// <summary>
        /// Cache of the store's categories, shared by every call. sendClassMercadAsCategory loads
        /// it from the API when it is empty, the senders add each category they create or update,
        /// and limparClasse empties it once classes are about to be deleted, so the next send
        /// reloads it.
        /// </summary>
        private static List<CategoryResponse> categorias = new List<CategoryResponse>();

        /// <summary>
        /// Returns the classification rows to send: used by at least one product flagged for store
        /// sync that is neither an extra nor an input, and changed at any of the five levels since
        /// NuvemShopBLL.DateToSync.
        /// </summary>
        public static List<Classificacao_Mercadologica> listClassificacaoMercadologicaAtualizadas()
        {
            var db = new Classificacao_MercadologicaDAL();

            // The product record must be attached before the join and filter text below read its
            // alias and fields.
            db.tbl.ProdutoDR = new ProdutoCoreDR();

            // DISTINCT is needed because the product join yields one row per product, so a
            // classification used by many products would repeat.
            db.select = $@"DISTINCT {db.tbl.allFields()}, 
                           {db.tbl.ClasseDR.allFields()}, 
                           {db.tbl.SubclasseDR.allFields()},
                           {db.tbl.GrupoDR.allFields()}, 
                           {db.tbl.FamiliaDR.allFields()}";

            db.join = $@"
                        { SqlRecords.SqlJoin.join<int>(SqlRecords.SqlJoin.TIPO_JOIN.LEFT, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Ide, () => db.tbl.ProdutoDR.Classificacao_Mercadologica__Ide, db.tbl.TABLE_ALIAS) }
                        { SqlRecords.SqlJoin.join<int>(SqlRecords.SqlJoin.TIPO_JOIN.LEFT, db.tbl.ClasseDR.TABLE_ALIAS, () => db.tbl.ClasseId, () => db.tbl.ClasseDR.Codigo) }
                        { SqlRecords.SqlJoin.join<int>(SqlRecords.SqlJoin.TIPO_JOIN.LEFT, db.tbl.SubclasseDR.TABLE_ALIAS, () => db.tbl.SubclasseId, () => db.tbl.SubclasseDR.Codigo) }
                        { SqlRecords.SqlJoin.join<int>(SqlRecords.SqlJoin.TIPO_JOIN.LEFT, db.tbl.GrupoDR.TABLE_ALIAS, () => db.tbl.GrupoId, () => db.tbl.GrupoDR.Codigo) }
                        { SqlRecords.SqlJoin.join<int>(SqlRecords.SqlJoin.TIPO_JOIN.LEFT, db.tbl.FamiliaDR.TABLE_ALIAS, () => db.tbl.FamiliaId, () => db.tbl.FamiliaDR.Codigo) }
                        ";

            // The product-flag tests must all hold, while any one of the five change dates being
            // recent is enough. Since the filter tests product fields, rows with no matching
            // product from the left join do not pass.
            db.where = $@"({SqlRecords.SqlFilter.equal<int>(() => db.tbl.ProdutoDR.SincronizarNuvemShop)} AND 
                          {SqlRecords.SqlFilter.equal<int>(() => db.tbl.ProdutoDR.Adicional)} AND 
                          {SqlRecords.SqlFilter.equal<int>(() => db.tbl.ProdutoDR.Insumo)}) AND 
                          ({SqlRecords.SqlFilter.greaterEqual<int>(() => db.tbl.DataAlteracao)} OR 
                          {SqlRecords.SqlFilter.greaterEqual<int>(() => db.tbl.ClasseDR.DataAlteracao)} OR 
                          {SqlRecords.SqlFilter.greaterEqual<int>(() => db.tbl.SubclasseDR.DataAlteracao)} OR 
                          {SqlRecords.SqlFilter.greaterEqual<int>(() => db.tbl.GrupoDR.DataAlteracao)} OR
                          {SqlRecords.SqlFilter.greaterEqual<int>(() => db.tbl.FamiliaDR.DataAlteracao)})";

            // Parameters are built from the same field expressions the filter uses, so both lists
            // must stay matched when a condition is added or removed. All five dates share one
            // cut-off value.
            db.param = new List<SqlParameter>
            {
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.SincronizarNuvemShop), System.Data.SqlDbType.Bit, true),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Adicional), System.Data.SqlDbType.Bit, false),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.Insumo), System.Data.SqlDbType.Bit, false),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, NuvemShopBLL.DateToSync),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.ClasseDR.DataAlteracao), System.Data.SqlDbType.DateTime, NuvemShopBLL.DateToSync),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.SubclasseDR.DataAlteracao), System.Data.SqlDbType.DateTime, NuvemShopBLL.DateToSync),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.GrupoDR.DataAlteracao), System.Data.SqlDbType.DateTime, NuvemShopBLL.DateToSync),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.FamiliaDR.DataAlteracao), System.Data.SqlDbType.DateTime, NuvemShopBLL.DateToSync)
            };

            return db.listJoinWithoutFoto();
        }

        /// <summary>
        /// Returns classification rows that have a store id but are no longer referenced by any
        /// product that is flagged for sync and has its own store id.
        /// </summary>
        public static List<Classificacao_Mercadologica> listClassificacaoMercadologicaToDelete()
        {
            var db = new Classificacao_MercadologicaDAL();

            // The product record is attached so the subquery below can read its alias and fields.
            db.tbl.ProdutoDR = new ProdutoCoreDR();

            db.select = $@"{db.tbl.allFields() ?? ""}";

            db.where = $@"{SqlRecords.SqlFilter.greater<int>(() => db.tbl.IdNuvemShop)} AND
                          {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.Ide)} NOT IN
                  (SELECT {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.ProdutoDR.Classificacao_Mercadologica__Ide)}
                     FROM {db.tbl.ProdutoDR.TABLE_ALIAS} WHERE
                          {SqlRecords.SqlFilter.equal<int>(() => db.tbl.ProdutoDR.SincronizarNuvemShop)} AND 
                          {SqlRecords.SqlFilter.greater<int>(() => db.tbl.ProdutoDR.IdNuvemShop)})";

            // The zero values make the two id tests mean "has a store id" (greater than 0).
            db.param = new List<SqlParameter>
            {
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.SincronizarNuvemShop), System.Data.SqlDbType.Bit, true),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.ProdutoDR.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
            };

            return db.list();
        }

        /// <summary>
        /// Returns families with a store id whose code appears in no classification row that still
        /// has a store id.
        /// </summary>
        public static List<Familia> listFamiliaToDelete()
        {
            var db = new FamiliaDAL();

            db.tbl.Classificacao_MercadologicaCoreDR = new Classificacao_MercadologicaCoreDR();

            db.select = $@"{db.tbl.allFields() ?? ""}";

            db.where = $@"{SqlRecords.SqlFilter.greater<int>(() => db.tbl.IdNuvemShop)} AND
                          {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.Codigo)} NOT IN
                  (SELECT {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.FamiliaId)}
                     FROM {db.tbl.Classificacao_MercadologicaCoreDR.TABLE_ALIAS} WHERE
                          {SqlRecords.SqlFilter.greater<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.IdNuvemShop)})";

            db.param = new List<SqlParameter>
            {
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
            };

            return db.list();
        }

        /// <summary>
        /// Same rule as listFamiliaToDelete, applied to groups through the classification's
        /// GrupoId.
        /// </summary>
        public static List<Grupo> listGrupoToDelete()
        {
            var db = new GrupoDAL();

            db.tbl.Classificacao_MercadologicaCoreDR = new Classificacao_MercadologicaCoreDR();

            db.select = $@"{db.tbl.allFields() ?? ""}";

            db.where = $@"{SqlRecords.SqlFilter.greater<int>(() => db.tbl.IdNuvemShop)} AND
                          {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.Codigo)} NOT IN
                  (SELECT {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.GrupoId)}
                     FROM {db.tbl.Classificacao_MercadologicaCoreDR.TABLE_ALIAS} WHERE
                          {SqlRecords.SqlFilter.greater<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.IdNuvemShop)})";

            db.param = new List<SqlParameter>
            {
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
            };

            return db.list();
        }

        /// <summary>
        /// Same rule as listFamiliaToDelete, applied to subclasses through the classification's
        /// SubclasseId.
        /// </summary>
        public static List<Subclasse> listSubclasseToDelete()
        {
            var db = new SubclasseDAL();

            db.tbl.Classificacao_MercadologicaCoreDR = new Classificacao_MercadologicaCoreDR();

            db.select = $@"{db.tbl.allFields() ?? ""}";

            db.where = $@"{SqlRecords.SqlFilter.greater<int>(() => db.tbl.IdNuvemShop)} AND
                          {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.Codigo)} NOT IN
                  (SELECT {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.SubclasseId)}
                     FROM {db.tbl.Classificacao_MercadologicaCoreDR.TABLE_ALIAS} WHERE
                          {SqlRecords.SqlFilter.greater<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.IdNuvemShop)})";

            db.param = new List<SqlParameter>
            {
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
            };

            return db.list();
        }

        /// <summary>
        /// Returns classes with a store id that no classification row with a store id still points
        /// at. limparClasse relies on limparClassificacaoMercadologica having zeroed the
        /// classification ids first.
        /// </summary>
        public static List<Classe> listClasseToDelete()
        {
            var db = new ClasseDAL();

            db.tbl.Classificacao_MercadologicaCoreDR = new Classificacao_MercadologicaCoreDR();

            db.select = $@"{db.tbl.allFields() ?? ""}";

            db.where = $@"{SqlRecords.SqlFilter.greater<int>(() => db.tbl.IdNuvemShop)} AND
                          {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.Codigo)} NOT IN
                  (SELECT {SqlRecords.SqlField.tableAndField<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.ClasseId)}
                     FROM {db.tbl.Classificacao_MercadologicaCoreDR.TABLE_ALIAS} WHERE
                          {SqlRecords.SqlFilter.greater<int>(() => db.tbl.Classificacao_MercadologicaCoreDR.IdNuvemShop)})";

            db.param = new List<SqlParameter>
            {
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
                SqlRecords.SqlDbParameter.create(SqlRecords.SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.IdNuvemShop), System.Data.SqlDbType.BigInt, 0),
            };

            return db.list();
        }

        /// <summary>
        /// Sends every changed classification row to the store and writes the outcome to
        /// NuvemShopBLL's log and error texts. The first exception stops the loop, so later rows
        /// wait for the next run, and progress is reported either way.
        /// </summary>
        public static void sendCategories()
        {
            // Holds the id of the row being sent, so the error message can name the row that
            // failed.
            string ide = string.Empty;

            try
            {
                // The same list is passed on to every row, so rows sharing a level can be marked
                // as synced.
                var lo = listClassificacaoMercadologicaAtualizadas();

                lo.ForEach(i =>
                {
                    ide = i.Ide.ToString();

                    sendClassMercadAsCategory(i, lo);
                });

                // The count is the number of rows loaded, which includes rows skipped as already
                // synced.
                NuvemShopBLL.logHistory += $"{NuvemShopBLL.step}{">------ Categorias de produtos enviadas para NuvemShop com sucesso!"} ({ lo.Count } {"registros"}) {System.Environment.NewLine}";
            }
            catch (System.Exception ex)
            {
                NuvemShopBLL.logHistory += $"{NuvemShopBLL.step}{">------ Erro: Falha na classificação mercadológica (ide): "} { ide } - { ex.getExceptionMessage() } {System.Environment.NewLine}";
                NuvemShopBLL.errorHistory += $"{"Erro: Falha na classificação mercadológica (ide): "} { ide } - { ex.getExceptionMessage() } { System.Environment.NewLine }";
            }
            finally
            {
                // Comunica que a thread respondeu ao comando
                NuvemShopBLL.worker.ReportProgress(10);
            }
        }

        /// <summary>
        /// Makes sure the row's class exists as a top-level store category and sets lastId to its
        /// store id. A class already marked as synced makes no request and only supplies its id.
        /// </summary>
        private static void sendClasse(Classificacao_Mercadologica classMercad, ref long lastId, List<Classificacao_Mercadologica> lo)
        {
            var response = new CategoryResponse();

            if (classMercad.Classe.AlreadySyncedNuvemShop) lastId = classMercad.Classe.IdNuvemShop;

            if (!classMercad.Classe.AlreadySyncedNuvemShop)
            {
                // Classes are matched only among top-level store categories (parent 0), first by
                // the stored store id and then by the same Portuguese name, so two classes sharing
                // a name without a stored id map to one store category.
                var categoryResponse = categorias.FirstOrDefault(i => i.Id.Equals(classMercad.Classe.IdNuvemShop) && i.parent.toLong().isZero())
                                       ?? categorias.FirstOrDefault(i => i.name.Pt.Equals(classMercad.Classe.Nome) && i.parent.toLong().isZero()) ?? new CategoryResponse();

                // This is 0 when no cached category matched, and that zero picks the POST branch
                // below.
                classMercad.Classe.IdNuvemShop = categoryResponse.Id;

                // Parent 0 makes the class a top-level category. The PUT branch updates the
                // matched category in place.
                response = categoryResponse.Id.isZero() ? new CategoryProvider().postCategory(CategoryRequest.fillForSave(classMercad.Classe, 0, classMercad.getHandle(Classificacao_Mercadologica.TIPO.CLASSE)))
                                                        : new CategoryProvider().putCategory(CategoryRequest.fillForSave(classMercad.Classe, 0, classMercad.getHandle(Classificacao_Mercadologica.TIPO.CLASSE)));

                // A response without a positive id counts as a failure: nothing is cached or
                // marked, and lastId keeps its earlier value.
                if (response.Id.isGreaterThanZero())
                {
                    // The cache is checked for this id first, so a PUT does not add a second copy
                    // of a category it already holds.
                    if (!categorias.Any(i => i.Id.Equals(response.Id))) categorias.Add(response);

                    // The class is saved only when it had no store id, that is after a POST. A PUT
                    // keeps the id that was already known.
                    if (classMercad.Classe.IdNuvemShop.isZero())
                    {
                        classMercad.Classe.IdNuvemShop = response.Id;
                        ClasseBLL.save(classMercad.Classe);
                    }

                    lastId = classMercad.Classe.IdNuvemShop;

                    // Marks every class with this code in the list as synced, with the same store
                    // id, so later rows that share this class skip the request.
                    lo.Select(i => i.Classe).Where(i => i.Codigo.Equals(classMercad.Classe.Codigo)).ToList().ForEach(i =>
                    {
                        i.AlreadySyncedNuvemShop = true;
                        i.IdNuvemShop = classMercad.Classe.IdNuvemShop;
                    });
                }
            }
        }

        /// <summary>
        /// Sends the row's subclass as a child of the class's store category. A code of 0 means the
        /// row has no subclass, and then nothing is sent.
        /// </summary>
        private static void sendSubclasse(Classificacao_Mercadologica classMercad, ref long lastId, List<Classificacao_Mercadologica> lo)
        {
            var response = new CategoryResponse();

            if (classMercad.Subclasse.Codigo.isGreaterThanZero() && !classMercad.Subclasse.AlreadySyncedNuvemShop)
            {
                // Matches by name under the parent class id only. Unlike classes, a stored
                // subclass id is not tried first.
                var categoryResponse = categorias.FirstOrDefault(i => i.name.Pt.Equals(classMercad.Subclasse.Nome) && i.parent.toLong().Equals(classMercad.Classe.IdNuvemShop)) ?? new CategoryResponse();

                classMercad.Subclasse.IdNuvemShop = categoryResponse.Id;

                response = categoryResponse.Id.isZero() ? new CategoryProvider().postCategory(CategoryRequest.fillForSave(classMercad.Subclasse, classMercad.Classe.IdNuvemShop, classMercad.getHandle(Classificacao_Mercadologica.TIPO.SUBCLASSE)))
                                                        : new CategoryProvider().putCategory(CategoryRequest.fillForSave(classMercad.Subclasse, classMercad.Classe.IdNuvemShop, classMercad.getHandle(Classificacao_Mercadologica.TIPO.SUBCLASSE)));

                if (response.Id.isGreaterThanZero())
                {
                    if (!categorias.Any(i => i.Id.Equals(response.Id))) categorias.Add(response);

                    classMercad.Subclasse.IdNuvemShop = response.Id;

                    lastId = classMercad.Subclasse.IdNuvemShop;

                    // The marking is limited to rows under the same store class, so a subclass
                    // code that appears under another class still gets its own category there.
                    lo.Where(i => i.Classe.IdNuvemShop.Equals(classMercad.Classe.IdNuvemShop)).Select(i => i.Subclasse).Where(i => i.Codigo.Equals(classMercad.Subclasse.Codigo)).ToList().ForEach(i =>
                    {
                        i.AlreadySyncedNuvemShop = true;
                        i.IdNuvemShop = classMercad.Subclasse.IdNuvemShop;
                    });
                }
            }
        }

        /// <summary>
        /// Sends the row's group under the subclass's store category, following the same rules as
        /// sendSubclasse.
        /// </summary>
        private static void sendGrupo(Classificacao_Mercadologica classMercad, ref long lastId, List<Classificacao_Mercadologica> lo)
        {
            var response = new CategoryResponse();

            if (classMercad.Grupo.Codigo.isGreaterThanZero() && !classMercad.Grupo.AlreadySyncedNuvemShop)
            {
                // If the subclass was skipped, its store id is 0, and the group is then matched
                // among the top-level categories.
                var categoryResponse = categorias.FirstOrDefault(i => i.name.Pt.Equals(classMercad.Grupo.Nome) && i.parent.toLong().Equals(classMercad.Subclasse.IdNuvemShop)) ?? new CategoryResponse();

                classMercad.Grupo.IdNuvemShop = categoryResponse.Id;

                response = categoryResponse.Id.isZero() ? new CategoryProvider().postCategory(CategoryRequest.fillForSave(classMercad.Grupo, classMercad.Subclasse.IdNuvemShop, classMercad.getHandle(Classificacao_Mercadologica.TIPO.GRUPO)))
                                                        : new CategoryProvider().putCategory(CategoryRequest.fillForSave(classMercad.Grupo, classMercad.Subclasse.IdNuvemShop, classMercad.getHandle(Classificacao_Mercadologica.TIPO.GRUPO)));

                if (response.Id.isGreaterThanZero())
                {
                    if (!categorias.Any(i => i.Id.Equals(response.Id))) categorias.Add(response);

                    classMercad.Grupo.IdNuvemShop = response.Id;

                    lastId = classMercad.Grupo.IdNuvemShop;

                    // Marks groups with this code only among rows under the same store subclass.
                    lo.Where(i => i.Subclasse.IdNuvemShop.Equals(classMercad.Subclasse.IdNuvemShop)).Select(i => i.Grupo).Where(i => i.Codigo.Equals(classMercad.Grupo.Codigo)).ToList().ForEach(i =>
                    {
                        i.AlreadySyncedNuvemShop = true;
                        i.IdNuvemShop = classMercad.Grupo.IdNuvemShop;
                    });
                }
            }
        }

        /// <summary>
        /// Sends the row's family under the group's store category, following the same rules as
        /// sendSubclasse.
        /// </summary>
        private static void sendFamilia(Classificacao_Mercadologica classMercad, ref long lastId, List<Classificacao_Mercadologica> lo)
        {
            var response = new CategoryResponse();

            if (classMercad.Familia.Codigo.isGreaterThanZero() && !classMercad.Familia.AlreadySyncedNuvemShop)
            {
                var categoryResponse = categorias.FirstOrDefault(i => i.name.Pt.Equals(classMercad.Familia.Nome) && i.parent.toLong().Equals(classMercad.Grupo.IdNuvemShop)) ?? new CategoryResponse();

                classMercad.Familia.IdNuvemShop = categoryResponse.Id;

                response = categoryResponse.Id.isZero() ? new CategoryProvider().postCategory(CategoryRequest.fillForSave(classMercad.Familia, classMercad.Grupo.IdNuvemShop, classMercad.getHandle(Classificacao_Mercadologica.TIPO.FAMILIA)))
                                                        : new CategoryProvider().putCategory(CategoryRequest.fillForSave(classMercad.Familia, classMercad.Grupo.IdNuvemShop, classMercad.getHandle(Classificacao_Mercadologica.TIPO.FAMILIA)));

                if (response.Id.isGreaterThanZero())
                {
                    if (!categorias.Any(i => i.Id.Equals(response.Id))) categorias.Add(response);

                    classMercad.Familia.IdNuvemShop = response.Id;

                    lastId = classMercad.Familia.IdNuvemShop;

                    // Marks families with this code only among rows under the same store group.
                    lo.Where(i => i.Grupo.IdNuvemShop.Equals(classMercad.Grupo.IdNuvemShop)).Select(i => i.Familia).Where(i => i.Codigo.Equals(classMercad.Familia.Codigo)).ToList().ForEach(i =>
                    {
                        i.AlreadySyncedNuvemShop = true;
                        i.IdNuvemShop = classMercad.Familia.IdNuvemShop;
                    });
                }
            }
        }

        /// <summary>
        /// Sends one classification row level by level and stores the deepest store id reached as
        /// the row's own id. For example, a class getting 100, a subclass getting 200, and a group
        /// and family with code 0 give the row IdNuvemShop 200.
        /// </summary>
        private static void sendClassMercadAsCategory(Classificacao_Mercadologica classMercad, List<Classificacao_Mercadologica> lo)
        {
            // A row already synced makes no request and keeps its existing id.
            if (classMercad.AlreadySyncedNuvemShop)
                return;

            long lastId = 0;

            // The store's category list is fetched only when the cache is empty, which means on
            // the first row after start-up or after limparClasse has reset it.
            if (categorias.isEmpty()) categorias = new CategoryProvider().listCategory();

            // The order matters: each sender reads the store id that the step before it set on the
            // parent level.
            sendClasse(classMercad, ref lastId, lo);
            sendSubclasse(classMercad, ref lastId, lo);
            sendGrupo(classMercad, ref lastId, lo);
            sendFamilia(classMercad, ref lastId, lo);

            // The row is marked synced and saved even when a level returned no id, and then lastId
            // holds the last level that did succeed.
            classMercad.IdNuvemShop = lastId;
            classMercad.AlreadySyncedNuvemShop = true;

            Classificacao_MercadologicaBLL.save(ref classMercad);
        }

        /// <summary>
        /// The order matters: classes only count as orphans once no classification row with a store
        /// id refers to them.
        /// </summary>
        public static void limparCategories()
        {
            limparClassificacaoMercadologica();

            limparClasse();
        }

        /// <summary>
        /// Clears the store id of classification rows that no synced product uses any more. No
        /// store request is made here. The first exception stops the loop, and it is logged.
        /// </summary>
        public static void limparClassificacaoMercadologica()
        {
            string ide = string.Empty;

            try
            {
                listClassificacaoMercadologicaToDelete().ForEach(i =>
                {
                    ide = i.Ide.ToString();

                    // With its id at 0 the row drops out of the class subquery, which makes its
                    // class eligible for limparClasse.
                    i.IdNuvemShop = 0;

                    Classificacao_MercadologicaBLL.save(ref i);
                });
            }
            catch (System.Exception ex)
            {
                NuvemShopBLL.logHistory += $"{NuvemShopBLL.step}{">------ Erro: Falha ao limpar a categoria (ide): "} { ide } - { ex.getExceptionMessage() } {System.Environment.NewLine}";
                NuvemShopBLL.errorHistory += $"{">------ Erro: Falha ao limpar a categoria (ide): "} { ide } - { ex.getExceptionMessage() } { System.Environment.NewLine }";
            }
            finally
            {
                // Comunica que a thread respondeu ao comando
                NuvemShopBLL.worker.ReportProgress(10);
            }
        }

        /// <summary>
        /// Deletes each orphan class from the store and clears its store id. Errors are caught per
        /// class, so one failure does not stop the rest. Progress is reported once per class, so an
        /// empty list reports none.
        /// </summary>
        public static void limparClasse()
        {
            var codigo = string.Empty;

            // This local list hides the static cache of the same name, so the cache is named
            // through the class below.
            var categorias = listClasseToDelete();
            // Resetting the cache keeps later sends from matching categories that are about to be
            // deleted.
            if (categorias.Any()) CategoryNuvemShopBLL.categorias = new List<CategoryResponse>();

            foreach (Classe item in categorias)
            {
                codigo = item.Codigo.ToString();

                try
                {
                    // The request is built with parent 0 and an empty handle, as for a top-level
                    // class.
                    new CategoryProvider().deleteCategory(CategoryRequest.fillForSave(item, 0, ""));

                    item.IdNuvemShop = 0;

                    ClasseBLL.save(item);
                }
                catch (ApiNuvemShop.Exceptions.ApiRequestException ex)
                {
                    // A 404 means the category is already gone from the store, so the class id is
                    // cleared as if the delete had succeeded.
                    if (ex.HTTPStatusCode.Equals(System.Net.HttpStatusCode.NotFound.toInt()))
                    {
                        item.IdNuvemShop = 0;

                        ClasseBLL.save(item);
                    }
                    else
                    {
                        // For any other API status the class keeps its store id, so it is tried
                        // again on the next cleanup.
                        NuvemShopBLL.logHistory += $"{NuvemShopBLL.step} - Categoria:{ codigo } - {ex.HTTPStatusCode} {ex.Message} {System.Environment.NewLine}";
                        NuvemShopBLL.errorHistory += $"{ex.HTTPStatusCode} {ex.Message} {System.Environment.NewLine}";
                    }
                }
                catch (System.Exception ex)
                {
                    NuvemShopBLL.logHistory += $"{NuvemShopBLL.step}{">------ Erro: Falha ao limpar a categoria (ide): "} { codigo } - { ex.getExceptionMessage() } {System.Environment.NewLine}";
                    NuvemShopBLL.errorHistory += $"{ ">------ Erro: Falha ao limpar a categoria (ide): " } { codigo } - { ex.getExceptionMessage() } { System.Environment.NewLine }";
                }
                finally
                {
                    // Comunica que a thread respondeu ao comando
                    NuvemShopBLL.worker.ReportProgress(10);
                }
            }
        }
    }
}
