using DAL;
using Entity;
using Entity.Enumerators;
using Util.Enumerators;
using Util.Exceptions;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Extensions;
using System.Linq.Expressions;
using DAL.DataRecords;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class MotivoCancelamentoBLL
    {
        public static void isValid(MotivoCancelamento obj)
        {
            if (obj.Codigo.isLessThanEqualToZero()) throw new ExceptionFP("Código é obrigatório.");
            if (obj.Nome.isEmpty()) throw new ExceptionFP("Nome é obrigatório");
        }

        public static void isValidDelete(Guid pk)
        {
            if (Movimento_ProdutoBLL.verifAnyByMotivoCancelamento(pk)) throw new ExceptionFP("Não é possível deletar esse motivo de cancelamento, pois ele está relacionado a produto que foi cancelado.");
        }

        public static bool valNotExists(MotivoCancelamento obj)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = db.build(() => db.tbl.Ide);
            db.param = new List<SqlParameter>
            {
               db.db.parameter(() => db.tbl.Ide, obj.Ide)
            };
            return db.notExists();
        }

        public static void save(MotivoCancelamento obj)
        {
            isValid(obj);
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;
            obj.Ide = obj.Ide.genGuidIfEmpty();
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            if (valNotExists(obj)) db.insert(obj); else db.update(obj);
        }

        public static void SaveAndValidPermissao(MotivoCancelamento obj)
        {
            if (!Login.get.IsSyncBridge) PermissionValidatorBLL.valPermissao(Tela.MotivoCancelamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.SaveOrUpdate);
            save(obj);
        }
        public static void saveTransaction(MotivoCancelamento obj)
        {
            try
            {
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                SaveAndValidPermissao(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void del(Guid pk)
        {
            try
            {
                isValidDelete(pk);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge) PermissionValidatorBLL.valPermissao(Tela.MotivoCancelamento, PermissionValidatorEnumerators.TipoPermissionEnumerator.Delete);
                if (!Login.get.BridgeOn)
                {
                    MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
                    db.where = db.build(() => db.tbl.Ide, "=");
                    db.param = new List<SqlParameter>
                    {
                       db.db.parameter(() => db.tbl.Ide, pk)
                    };
                    db.del();
                }
                else
                {
                    MotivoCancelamento m = MotivoCancelamentoBLL.get(pk);
                    m.Status = (int)Util.Enumerators.Registro.Status.DELETADO;
                    MotivoCancelamentoBLL.save(m);
                }
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void delAll()
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.delAll();
        }

        public static MotivoCancelamento get(Guid pk)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where =
                db.build(() => db.tbl.Ide)
                + @" AND 
                          " + db.build(() => db.tbl.Status, "!=");
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                db.db.parameter(() => db.tbl.Ide, (object)pk),
                db.db.parameter(()=>db.tbl.Status, Util.Enumerators.Registro.Status.DELETADO, @operator: "!=")
            };
            return db.get();
        }

        public static MotivoCancelamento get(int codigo)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where =
                db.build(() => db.tbl.Codigo)
                + @" AND 
                          " + db.build(() => db.tbl.Status, "!=");
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                db.db.parameter(() => db.tbl.Codigo, (object)codigo),
                db.db.parameter(()=>db.tbl.Status, Util.Enumerators.Registro.Status.DELETADO, @operator: "!=")
            };
            return db.get();
        }

        public static List<MotivoCancelamento> list(string search_criteria, string orderBy, int skip, int take, int tipoMotivo)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = db.build(() => db.tbl.Status, "!=");
            db.orderby = orderBy.isNotEmpty() ? orderBy : db.buildOrderBy(() => db.tbl.Codigo);
            db.param = new List<SqlParameter>
            {
                db.db.parameter(()=>db.tbl.Status, Registro.Status.DELETADO, @operator: "!=")
            };

            if (!tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.NFCE))
            {
                db.where += " AND " + db.build(() => db.tbl.Tipo) + @"
                                AND " + db.build(() => db.tbl.Inativo);
                db.param.Add(db.db.parameter(() => db.tbl.Tipo, tipoMotivo));
                db.param.Add(db.db.parameter(() => db.tbl.Inativo, false));
            }

            if (search_criteria.isNotEmpty())
            {
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> keyWords = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += @" AND (" + db.like(() => db.tbl.Nome, keyWords, true) + @" OR 
                                         " + db.like(() => db.tbl.Codigo, keyWords, false) + @")";
                }
                else
                {
                    db.where += @" AND (" + db.build(() => db.tbl.Nome, @like: true) + @" OR 
                                         " + db.build(() => db.tbl.Codigo, @like: true) + @")";
                    db.param.Add(db.db.parameter(() => db.tbl.Nome, param: search_criteria + "%"));
                    db.param.Add(db.db.parameter(() => db.tbl.Codigo, param: search_criteria + "%", defaultValue: ""));
                }
            }
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        public static List<MotivoCancelamento> listByTipo(int tipoMotivo)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = db.build(() => db.tbl.Status, "!=");
            db.param = new List<SqlParameter>
            {
                db.db.parameter(()=>db.tbl.Status, Registro.Status.DELETADO, @operator: "!=")
            };
            if (!tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.NFCE))
            {
                db.where += " AND " + db.build(() => db.tbl.Tipo) + @"
                                AND " + db.build(() => db.tbl.Inativo);
                db.param.Add(db.db.parameter(() => db.tbl.Tipo, tipoMotivo));
                db.param.Add(db.db.parameter(() => db.tbl.Inativo, false));
            }
            return db.list();
        }

        public static bool existsByTipo(int tipoMotivo)
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = db.build(() => db.tbl.Status, "!=") + @" AND 
                          " + db.build(() => db.tbl.Inativo);
            db.param = new List<SqlParameter>
            {
                db.db.parameter(()=>db.tbl.Status, Registro.Status.DELETADO, @operator: "!="),
                db.db.parameter(() => db.tbl.Inativo, false)
            };
            if (!tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.NFCE))
            {
                db.where += " AND " + db.build(() => db.tbl.Tipo);
                db.param.Add(db.db.parameter(() => db.tbl.Tipo, tipoMotivo));
            }
            return db.exists();
        }

        public static int nextCodigo()
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.field = db.buildField(() => db.tbl.Codigo);
            db.where = @"(" + db.build(() => db.tbl.Codigo, "min", ">") + @") AND 
                          (" + db.build(() => db.tbl.Codigo, "<") + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
               db.db.parameter(()=> db.tbl.Codigo, 9999),
               db.db.parameter(()=> db.tbl.Codigo, 0, "min")
            };
            return db.getLast() + 1;
        }

        public static List<MotivoCancelamento> listByBridge()
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = db.build(() => db.tbl.DataAlteracao, "IN", "FN");
            db.param = new List<SqlParameter>
            {
                db.db.parameter(()=> db.tbl.DataAlteracao, BridgeBLL.DateRangeToSync.StartDate, @operator: "IN"),
                db.db.parameter(()=> db.tbl.DataAlteracao, BridgeBLL.DateRangeToSync.EndDate, @operator: "FN")
            };
            db.orderby = db.buildField(() => db.tbl.Id);
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        public static int count()
        {
            MotivoCancelamentoDAL db = new MotivoCancelamentoDAL();
            db.where = @"(" + db.build(() => db.tbl.DataAlteracao, "IN", "FN") + ")";
            db.param = new List<SqlParameter>
            {
                db.db.parameter(()=> db.tbl.DataAlteracao, BridgeBLL.DateRangeToSync.StartDate, @operator: "IN"),
                db.db.parameter(()=> db.tbl.DataAlteracao, BridgeBLL.DateRangeToSync.EndDate, @operator: "FN")
            };
            return db.count();
        }

        public static void updateMotivoCancelamentoForMovimento(Movimento movimento)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.field = db.build(() => db.tbl.MotivoCancelamento__Ide) + "," + db.build(() => db.tbl.MotivoCancelamento__Codigo);
            db.where = @"(" + db.build(() => db.tbl.Ide) + @")";
            db.param = new List<SqlParameter>
            {
                db.db.parameter(()=> db.tbl.MotivoCancelamento__Ide, movimento.MotivoCancelamento__Ide),
                db.db.parameter(()=> db.tbl.MotivoCancelamento__Codigo, movimento.MotivoCancelamento__Codigo),
                db.db.parameter(()=> db.tbl.Ide, movimento.Ide)
            };
            db.updateField();
        }

        public static void updateMotivoMovimento(Movimento mov, int tipoMotivo)
        {
            MovimentoDAL db = new MovimentoDAL();
            db.where = db.build(() => db.tbl.Ide);
            db.param.Add(db.db.parameter(() => db.tbl.Ide, mov.Ide));

            if (tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.CUPOM_FISCAL))
            {
                db.field = db.build(() => db.tbl.MotivoCancelamento__Ide);
                db.param.Add(db.db.parameter(() => db.tbl.MotivoCancelamento__Ide, mov.MotivoCancelamento__Ide));
            }
            else if (tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.DESCONTO_ACRESCIMO))
            {
                db.field = db.build(() => db.tbl.MotivoDescontoAcrescimo__Ide);
                db.param.Add(db.db.parameter(() => db.tbl.MotivoDescontoAcrescimo__Ide, mov.MotivoDescontoAcrescimo__Ide));
            }
            db.updateField();
        }

        public static void updateMotivoItem(Movimento_Produto movProd, int tipoMotivo)
        {
            Movimento_ProdutoDAL db = new Movimento_ProdutoDAL();
            db.where = db.build(() => db.tbl.Ide);
            db.param.Add(db.db.parameter(() => db.tbl.Ide, movProd.Ide));

            if (tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.ITEM))
            {
                db.field = db.build(() => db.tbl.MotivoCancelamento__Ide);
                db.param.Add(db.db.parameter(() => db.tbl.MotivoCancelamento__Ide, movProd.MotivoCancelamento__Ide));
            }
            else if (tipoMotivo.Equals((int)MotivoCancelamento.TIPO_CANCELAMENTO.ITEM_BALCAO))
            {
                db.field = db.build(() => db.tbl.MotivoDescontoAcrescimo__Ide);
                db.param.Add(db.db.parameter(() => db.tbl.MotivoDescontoAcrescimo__Ide, movProd.MotivoDescontoAcrescimo__Ide));
            }
            db.updateField();
        }
    }

}
