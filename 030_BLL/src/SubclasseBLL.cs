using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using DAL;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Entity.Models.View.ClassificacaoMercadologicaViewModels;
using System;
using DALCore.Databases;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Util.Enumerators;
using Status = Util.Enumerators.Registro.Status;

namespace BLL
{
    public class SubclasseBLL
    {
        public static bool isValid(Subclasse o)
        {
            CommonBLL.verifBlockedByModoBridge();

            if (o.Codigo == 0) throw new ExceptionFP("Código é obrigatório.");
            if (o.Codigo.isLessThanZero()) throw new ExceptionFP("Código deve ser entre 1 e 9999.");
            if (string.IsNullOrEmpty(o.Nome)) throw new ExceptionFP("Nome é obrigatório");
            if (o.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");

            return true;
        }

        public static bool valNotExists(Subclasse obj)
        {
            var db = new global::DAL.SubclasseDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static void save(Subclasse obj)
        {
            var db = new global::DAL.SubclasseDAL();

            obj.Ide = obj.Ide.genGuidIfEmpty();

            isValid(obj);
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
                PermissionValidatorBLL.valPermissao(Tela.Subclasse, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Subclasse.logGravou(obj.Codigo.ToString()), Tela.Subclasse);
            }


            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);

            obj.Subclasse_Foto.CodigoSubclasse = obj.Codigo;
            Subclasse_FotoBLL.save(obj.Subclasse_Foto);
        }

        public static void saveTransaction(Subclasse obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                save(obj);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static bool isValidExisteSubclasseComMesmoCodigo(Subclasse obj)
        {
            var db = new global::DAL.SubclasseDAL();

            db.where = $@"({SqlFilter.notEqual(() => db.tbl.Ide)})
                      AND ({SqlFilter.equal(() => db.tbl.Codigo)})
                      AND ({SqlFilter.notEqual(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.deleted),
            };

            return db.exists();
        }

        public static void del(int pk)
        {
            DbHelper.instance.BeginTransaction();
            try
            {
                isValidDelete(pk);
                PermissionValidatorBLL.valPermissao(Tela.Subclasse, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Subclasse.logApagou(pk.ToString()), Tela.Subclasse);

                var obj = get(pk);
                obj.Status = Status.deleted.toInt();

                save(obj);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }

        }

        public static void delAll()
        {
            var db = new global::DAL.SubclasseDAL();

            db.delAll();

            Subclasse_FotoBLL.delAll();
        }

        public static void isValidDelete(int codigo)
        {
            CommonBLL.verifBlockedByModoBridge();

            if (ProdutoBLL.valExistsSubclasse(codigo)) throw new ExceptionFP("Não é possível apagar a Subclasse, pois existe produto relacionado");

            if (Classificacao_MercadologicaBLL.valExistsSubclasse(codigo)) throw new ExceptionFP("Não é possível apagar a subclasse, pois existe classificação mercadológica relacionada.");

        }

        public static int nextCodigo()
        {
            var db = new global::DAL.SubclasseDAL();

            db.field = $"{SqlField.tableAndField(() => db.tbl.Codigo)}";
            db.where = $@"({SqlFilter.greater(() => db.tbl.Codigo, aliasParameter: "min")}) AND ({SqlFilter.less(() => db.tbl.Codigo)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Status.deleted.toInt()),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Codigo), System.Data.SqlDbType.Int, 9999 ),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Codigo, "min"), System.Data.SqlDbType.Int, 0 )
            };

            return db.getLast() + 1;
        }

        public static Subclasse get(int codigo)
        {
            var db = new global::DAL.SubclasseDAL();

            db.where = $@"({SqlFilter.equal(()=> db.tbl.Codigo)} AND {SqlFilter.greater(()=> db.tbl.Status)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Codigo), System.Data.SqlDbType.Int, codigo ),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Status.deleted.toInt()),
            };

            return db.get();
        }

        public static Subclasse get(string nome)
        {
            var db = new global::DAL.SubclasseDAL();

            db.where = $@"({SqlFilter.equal(()=> db.tbl.Nome)} AND {SqlFilter.greater(()=> db.tbl.Status)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Nome), System.Data.SqlDbType.VarChar, nome ),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Status.deleted.toInt()),
            };

            return db.get();
        }

        public static Subclasse getWithFoto(int codigo)
        {
            var db = new global::DAL.SubclasseDAL();

            db.select = db.tbl.allFields() + $", {db.tbl.Subclasse_FotoDR.allFields()}";

            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Subclasse_FotoDR.TABLE_ALIAS, () => db.tbl.Codigo, () => db.tbl.Subclasse_FotoDR.CodigoSubclasse, db.tbl.TABLE_ALIAS)}";

            db.where = $@"({SqlFilter.equal(()=> db.tbl.Codigo)} AND {SqlFilter.greater(()=> db.tbl.Status)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Codigo), System.Data.SqlDbType.Int, codigo ),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Status.deleted.toInt()),
            };

            return db.getJoin();
        }

        public static List<Subclasse> listByCodigo(List<int> codigos)
        {
            if (!codigos.Any()) return new List<Subclasse>();

            var db = new global::DAL.SubclasseDAL();

            db.where = $@"({SqlFilter.inForInt(() => db.tbl.Codigo, codigos)}) AND 
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Status.deleted.toInt()),
            };

            return db.list();

        }

        public static List<Subclasse> listSubclasseByIde(IEnumerable<Guid> listSubclasseIde)
        {
            if (!listSubclasseIde.Any()) return new List<Subclasse>();

            var db = new global::DAL.SubclasseDAL();

            db.where = $@"({SqlFilter.inForGuid(() => db.tbl.Ide, listSubclasseIde)}) AND 
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Status.deleted.toInt()),
            };

            return db.list();

        }

        public static ItemCombobox[] listSubclasseComboBox() => list().Select(i => new ItemCombobox
        {
            Text = i.Nome,
            Value = i.Codigo.ToString()
        }).ToArray();

        /// <summary>
        /// O '*' passado na pesquisa faz com que seja uma pesquisa dos caracteres digitados por palavra.
        /// </summary>
        /// <param name="searchCriteria">'*' passado na pesquisa faz com que seja uma pesquisa dos caracteres digitados por palavra</param>
        public static List<Subclasse> list(string searchCriteria = "", string orderBy = "", int skip = 0, int take = 0)
        {
            var db = new global::DAL.SubclasseDAL();

            db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.orderby = !orderBy.isEmpty() ? orderBy : $"{SqlOrderBy.ascending(() => db.tbl.Codigo)}";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Status.deleted.toInt()),
            };

            if (!string.IsNullOrEmpty(searchCriteria))
            {
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    List<string> arrLike = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $@" AND (({SqlFilter.likeAll(() => db.tbl.Nome, arrLike, true)})
                                OR ({SqlFilter.likeAll(() => db.tbl.Codigo, arrLike, false)}))";
                }
                else
                {
                    db.where += $@" AND (({SqlFilter.like(() => db.tbl.Nome)})
                                OR ({SqlFilter.like(() => db.tbl.Codigo)}))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        public static List<Subclasse> listAllBridge()
        {
            var db = new global::DAL.SubclasseDAL();

            db.select = $"{db.tbl.allFields()}, {db.tbl.Subclasse_FotoDR.allFields()}";
            db.join = $"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Subclasse_FotoDR.TABLE_ALIAS, () => db.tbl.Codigo, () => db.tbl.Subclasse_FotoDR.CodigoSubclasse, db.tbl.TABLE_ALIAS)}";
            db.where = $@"{SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")}";
            db.param = new()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.DataAlteracao, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.DataAlteracao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.listJoin();
        }

        /// <summary>
        /// Todos os registros ativos com status diferente de deletado
        /// </summary>
        public static List<SubclasseGourmetViewModel> listForGourmet(int idClasse)
        {
            var db = new global::DAL.SubclasseDAL();

            db.tbl.Classificacao_MercadologicaCoreDR = new Classificacao_MercadologicaCoreDR();
            db.select = $@"{SqlField.get(() => db.tbl.Nome, null)}, 
                           {SqlField.get(() => db.tbl.Codigo, null)},
                           {SqlField.get(() => db.tbl.Subclasse_FotoDR.Foto, null)}";
            db.where = $@"{SqlFilter.equal(() => db.tbl.Classificacao_MercadologicaCoreDR.ClasseId)} AND
                          {SqlFilter.notEqual(() => db.tbl.Codigo)} AND
                          {SqlFilter.notEqual(() => db.tbl.Classificacao_MercadologicaCoreDR.Status)} AND
                          {SqlFilter.inForInt(() => db.tbl.Classificacao_MercadologicaCoreDR.Filial, Classificacao_Mercadologica.getFiltroFilial())} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            if (Login.get.Gourmet.Setores?.Any(i => i.isNotEquals(Guid.Empty)) ?? false)
                db.where += $@" AND {SqlFilter.inForGuid(() => db.tbl.Classificacao_MercadologicaCoreDR.Setor__Ide, Classificacao_Mercadologica.getFiltroSetor())}";

            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.RIGHT_JOIN, db.tbl.Classificacao_MercadologicaCoreDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaCoreDR.SubclasseId, () => db.tbl.Codigo, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, db.tbl.Subclasse_FotoDR.TABLE_ALIAS, () => db.tbl.Subclasse_FotoDR.CodigoSubclasse, () => db.tbl.Codigo)}";

            db.param = new()
            {
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Classificacao_MercadologicaCoreDR.ClasseId), System.Data.SqlDbType.Int, idClasse),
                SqlDbParameter.create( SqlFilter.get(()=> db.tbl.Codigo), System.Data.SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Status), System.Data.SqlDbType.Int, Status.deleted.toInt()),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Classificacao_MercadologicaCoreDR.Status), System.Data.SqlDbType.Int, Status.deleted.toInt()),
                SqlDbParameter.create(SqlFilter.get(()=> db.tbl.Classificacao_MercadologicaCoreDR.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, Guid.Empty),
            };

            db.orderby = $"{SqlOrderBy.ascending(() => db.tbl.Nome)}";

            return db.listJoinOrderByDistinct<SubclasseGourmetViewModel>(db.tbl.buildIndexForGourmet, db.tbl.fillJoinForGourmet);
        }

    }
}
