using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.CustomClasses;
using static Util.Enumerators.Registro;
using Util.Extensions;
using Util.Exceptions;
using DAL;
using Entity;
using DALCore.DataRecords;
using Entity.Models.View.ClassificacaoMercadologicaViewModels;

namespace BLL
{
    public class ClasseBLL
    {
        #region "VALIDAÇÕES"
        public static bool isValid(Entity.Classe o)
        {
            CommonBLL.verifBlockedByModoBridge();

            if (o.Codigo == 0) throw new Util.Exceptions.ExceptionFP("Código é obrigatório.");
            if (o.Codigo.isLessThanZero()) throw new Util.Exceptions.ExceptionFP("Código deve ser entre 1 e 9999.");
            if (string.IsNullOrEmpty(o.Nome)) throw new Util.Exceptions.ExceptionFP("Nome é obrigatório");
            if (o.Ide.isEmpty()) throw new Util.Exceptions.ExceptionFP("Ide é obrigatório.");
            return true;
        }

        public static void isValidDelete(int codigo)
        {
            CommonBLL.verifBlockedByModoBridge();

            if (ProdutoBLL.valExistsClasse(codigo)) throw new Util.Exceptions.ExceptionFP("Não é possível apagar a Classe, pois existe produto relacionado");
            if (Classificacao_MercadologicaBLL.valExistsClasse(codigo)) throw new Util.Exceptions.ExceptionFP("Não é possível apagar a classe, pois existe classificação mercadológica relacionada.");
        }

        public static bool valNotExists(Entity.Classe obj)
        {
            var db = new ClasseDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        public static bool isValidExisteClasseComMesmoCodigo(Entity.Classe obj)
        {
            var db = new ClasseDAL();
            db.where = $@"({SqlFilter.notEqual(() => db.tbl.Ide)})
                      AND ({SqlFilter.equal(() => db.tbl.Codigo)})
                      AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.CancelaExcluido)
            };
            return db.exists();
        }
        #endregion

        #region "SAVE"
        public static void save(Entity.Classe obj)
        {
            var db = new ClasseDAL();

            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid(obj);

            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);

            obj.Classe_Foto.CodigoClasse = obj.Codigo;
            Classe_FotoBLL.save(obj.Classe_Foto);
        }

        public static void saveTransaction(Entity.Classe obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Entity.Tela.Classe, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Entity.Tela.Classe.logGravou(obj.Codigo.ToString()), Entity.Tela.Classe, false);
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


        #endregion

        #region "DELETE"
        public static void del(int pk)
        {
            try
            {
                var db = new ClasseDAL();

                isValidDelete(pk);
                PermissionValidatorBLL.valPermissao(Entity.Tela.Classe, TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();

                LogBLL.save(TipoPermissionEnumerator.Apagar, Entity.Tela.Classe.logApagou(pk.ToString()), Entity.Tela.Classe, false);
                var obj = get(pk);
                obj.Status = (int)Status.CancelaExcluido;
                save(obj);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void delAll()
        {
            var db = new ClasseDAL();
            db.delAll();
            Classe_FotoBLL.delAll();
        }
        #endregion

        #region "GET"
        public static Entity.Classe get(Guid ide)
        {
            var db = new ClasseDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido)
            };
            return db.get();
        }


        public static Entity.Classe get(int codigo)
        {
            var db = new ClasseDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido)
            };
            return db.get();
        }

        public static Entity.Classe getWithFoto(int codigo)
        {
            var db = new ClasseDAL();
            db.select = db.tbl.allFields() + @", 
                           " + db.tbl.FotoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.FotoDR.TABLE_ALIAS, () => db.tbl.Codigo, () => db.tbl.FotoDR.CodigoClasse, db.tbl.TABLE_ALIAS) ?? "";
            db.where = $"({SqlFilter.equal(() => db.tbl.Codigo)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido)
            };
            return db.getJoin();
        }

        public static Entity.Classe get(string nome)
        {
            var db = new ClasseDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Nome) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, nome),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido)
            };
            return db.get();
        }

        public static List<Entity.Classe> listByCodigo(List<int> codigos)
        {
            if (!codigos.Any())
                return new List<Classe>();

            var db = new ClasseDAL();
            db.where = $@"({SqlFilter.inForInt(() => db.tbl.Codigo, codigos)}) AND 
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido)
            };
            return db.list();
        }

        public static List<Entity.Classe> list(string searchCriteria = "", string orderBy = "", int skip = 0, int take = 0)
        {
            var db = new ClasseDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "" : orderBy;
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido)
            };

            if (searchCriteria.isNotEmpty())
            {
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    var words = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where +=
                        $@" AND (({SqlFilter.likeAll(() => db.tbl.Nome, words,true)})
                                OR ({SqlFilter.likeAll(() => db.tbl.Codigo, words,false)}))";
                }
                else
                {
                    db.where +=
                        $@" AND (({SqlFilter.like(() => db.tbl.Nome)})
                                OR ({SqlFilter.like(() => db.tbl.Codigo)}))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, searchCriteria + "%"));
                }
            }

            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }


        public static ItemCombobox[] listClasseComboBox()
        {
            var classes = list();

            return classes.Select(i => new ItemCombobox()
            {
                Text = i.Nome,
                Value = i.Codigo.ToString()
            }).ToArray();
        }

        public static List<Entity.Classe> listAllBridge()
        {
            var db = new ClasseDAL();
            db.select = db.tbl.allFields() + ", " + db.tbl.FotoDR.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.FotoDR.TABLE_ALIAS, () => db.tbl.Codigo, () => db.tbl.FotoDR.CodigoClasse, db.tbl.TABLE_ALIAS) ?? "";

            db.where = SqlFilter.between<int>(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.listJoin();
        }

        public static List<Entity.Classe> listClasseByIde(IEnumerable<Guid> listClasseIde)
        {
            if (!listClasseIde.Any())
                return new List<Classe>();

            var db = new ClasseDAL();
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Ide, listClasseIde) + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
            {
                 SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido)
            };
            return db.list();
        }

        public static List<ClasseForGourmetViewModel> listForGourmet()
        {
            var db = new ClasseDAL();
            db.tbl.Classificacao_MercadologicaCoreDR = new Classificacao_MercadologicaCoreDR();
            db.select = SqlField.get(() => db.tbl.Codigo) + @", 
                           " + SqlField.get(() => db.tbl.Nome) + @",
                           " + SqlField.get(() => db.tbl.FotoDR.Foto);
            db.where = $@"{SqlFilter.notEqual(() => db.tbl.Status)} AND
                          {SqlFilter.notEqual(() => db.tbl.Classificacao_MercadologicaCoreDR.Status)} AND
                          {SqlFilter.inForInt(() => db.tbl.Classificacao_MercadologicaCoreDR.Filial, Classificacao_Mercadologica.getFiltroFilial())}";

            var setores = Login.get.Gourmet.Setores;
            if (setores.isNotNull() && setores.Any(i => i.isNotEquals(System.Guid.Empty)))
            {
                db.where += " AND " + SqlFilter.inForGuid(() => db.tbl.Classificacao_MercadologicaCoreDR.Setor__Ide, Classificacao_Mercadologica.getFiltroSetor());
            }

            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.CROSS, db.tbl.Classificacao_MercadologicaCoreDR.TABLE_ALIAS, () => db.tbl.Classificacao_MercadologicaCoreDR.Classe__Ide, () => db.tbl.Ide, db.tbl.TABLE_ALIAS) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, db.tbl.FotoDR.TABLE_ALIAS, () => db.tbl.FotoDR.CodigoClasse, () => db.tbl.Codigo, "");
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_MercadologicaCoreDR.Setor__Ide), System.Data.SqlDbType.UniqueIdentifier, System.Guid.Empty)
            };
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Nome);
            return db.listJoinOrderByDistinct(db.tbl.buildIndexForGourmet, db.tbl.fillJoinForGourmet);
        }


        #endregion

        public static int nextCodigo()
        {
            var db = new ClasseDAL();
            db.field = $"{SqlField.tableAndField(() => db.tbl.Codigo)}";
            db.where = $@"({SqlFilter.greater(() => db.tbl.Codigo, aliasParameter: "min")}) AND ({SqlFilter.less(() => db.tbl.Codigo)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Status.CancelaExcluido),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, 9999),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo, "min"), System.Data.SqlDbType.Int, 0)
            };
            return db.getLast() + 1;
        }

    }
}
