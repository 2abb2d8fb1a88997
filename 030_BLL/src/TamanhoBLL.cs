using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class TamanhoBLL
    {
        public static bool isValid(Tamanho tamanho)
        {
            if (tamanho.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");

            if (tamanho.Codigo.isZero()) throw new ExceptionFP("O código é obrigatório");

            if (tamanho.Codigo.isLessThanZero() || tamanho.Codigo > 9999)
                throw new ExceptionFP("Código deve ser entre 1 e 9999.");

            if (tamanho.Nome.isEmpty())
                throw new ExceptionFP("Nome é obrigatório");

            if (tamanho.Codigo == 9999)  //Não pode ser alterado o código 9999
                throw new ExceptionFP("O código 9999 do tamanho não pode ser alterado");

            return true;
        }
        public static bool valNotExists(Tamanho obj)
        {
            TamanhoDAL db = new TamanhoDAL();
            db.where = (SqlFilter.equal(() => db.tbl.Ide)) ?? "";
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide) };

            return db.notExists();
        }
        public static void isValidDelete(Tamanho tamanho)
        {
            if (tamanho.Codigo.Equals(9999))  //Não pode ser apagado o código 9999
                throw new ExceptionFP("O código 9999 do tamanho não pode ser apagado");

            if (ProdutoGradeBLL.valExistsTamanho(tamanho.Ide))
                throw new ExceptionFP("Esse tamanho não pode ser apagado, pois existe uma grade que utiliza ele");
        }
        public static void save(Tamanho obj)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();

            isValid(obj);

            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            TamanhoDAL db = new TamanhoDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }
        public static void saveTransaction(Tamanho obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.Tamanho, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Tamanho.logGravou(obj.Codigo.ToString()), Tela.Tamanho);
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
        public static void del(Guid ide)
        {
            try
            {
                var obj = get(ide);

                isValidDelete(obj);

                DbHelper.instance.BeginTransaction();

                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Tamanho.logApagou(obj.Nome), Tela.Tamanho);
                obj.Status = Registro.Status.Apagado.toInt();
                save(obj);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
        public static int nextCodigo()
        {
            TamanhoDAL db = new TamanhoDAL();
            db.field = (SqlField.tableAndField(() => db.tbl.Codigo)) ?? "";
            db.where = ($@"({SqlFilter.less(()=> db.tbl.Codigo)}) AND 
                            ({SqlFilter.notEqual(() => db.tbl.Status)})");
            db.param = new List<SqlParameter>
                {
                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, 9999),
                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.getLast() + 1;
        }
        public static Tamanho get(int pk)
        {
            TamanhoDAL db = new TamanhoDAL();
            db.where = ($@"({SqlFilter.equal(() => db.tbl.Codigo)}) AND 
                            ({SqlFilter.notEqual(() => db.tbl.Status)})");
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.Int, pk),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.get();
        }
        public static Tamanho get(Guid ide)
        {
            TamanhoDAL db = new TamanhoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide) + " AND \r\n                          " +
                          $"{SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.get();
        }
        public static List<Tamanho> list(string search_criteria, string order_by = null, int skip = 0, int take = 0)
        {
            TamanhoDAL db = new TamanhoDAL();
            db.where = $@"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.orderby = string.IsNullOrEmpty(order_by) ? (SqlOrderBy.ascending(() => db.tbl.Codigo)) ?? "" : order_by;
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };

            if (!string.IsNullOrEmpty(search_criteria))
            {
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    var search = search_criteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where += $@" AND (({SqlFilter.likeAll(() => db.tbl.Nome, search, true, (string)null, "", (List<string>)null, true, false)})  {Environment.NewLine}
                                    OR ({SqlFilter.likeAll(() => db.tbl.Codigo, search, false, (string)null, "", (List<string>)null, true, false)}))";
                }
                else
                {
                    db.where += $@" AND (({SqlFilter.like(() => db.tbl.Nome, aliasParameter: "")}) {Environment.NewLine}
                                    OR ({SqlFilter.like(() => db.tbl.Codigo, aliasParameter: "")}))";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                }
            }
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }
        public static List<Tamanho> listAllBridge()
        {
            TamanhoDAL db = new TamanhoDAL();
            db.where = (SqlFilter.between(() => db.tbl.DataAlteracao, aliasForDataIN: "IN", aliasForDataFN: "FN")) ?? "";
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, aliasParameter: "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, aliasParameter: "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
                };
            return db.list();
        }
        public static List<Tamanho> listByCodigos(List<int> listTamanho)
        {
            if (listTamanho.isEmpty())
                return new List<Tamanho>();

            TamanhoDAL db = new TamanhoDAL();
            db.where = SqlFilter.inForInt(() => db.tbl.Codigo, listTamanho, (string)null) + " AND\r\n                          " +
                          SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.list();
        }
    }
}
