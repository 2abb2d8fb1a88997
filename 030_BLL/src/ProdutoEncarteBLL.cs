/*
 * Business rules for products in an encarte: validation, saving, soft deletion and queries, all
 * run through ProdutoEncarteDAL. Each method creates its own DAL instance and fills its select,
 * join, where and param before a single get or list call, so every placeholder written into where
 * needs a matching parameter. save stamps DataAlteracao and resets SaveWeb only for logins that
 * are not a sync bridge. delTransaction calls save inside a transaction on the shared
 * DbHelper.instance. get and list skip rows whose Status is Apagado, so deleted rows stay in the
 * table but drop out of those reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DAL.DataRecords;
using Entity;
using Entity.Models.View.ProdutoViewModel;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class ProdutoEncarteBLL
    {
        /// <summary>
        /// Throws ExceptionFP when Ide is empty; save runs this check only on logins that are not a
        /// sync bridge.
        /// </summary>
        public static void isValid(ProdutoEncarte obj)
        {
            if (obj.Ide.isEmpty()) throw new ExceptionFP("Ide é obrigatório.");
        }

        /// <summary>
        /// Rejects a view model whose PrecoEncarte is zero or negative, so 0 or -1.5 throws while
        /// 0.01 passes.
        /// </summary>
        public static void isValid(ProdutoEncarteViewModel obj)
        {
            if (obj.PrecoEncarte.isLessThanEqualToZero()) throw new Util.Exceptions.ExceptionFP("Não é possível utilizar produto com valor zerado.");
        }

        public static void save(ProdutoEncarte obj)
        {
            // A Guid is generated only when Ide is empty, so saving the same record again keeps
            // its key.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            // Sync bridge saves keep the DataAlteracao and SaveWeb values that came with the
            // record and skip validation; other saves stamp the local time and set SaveWeb to
            // false.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
                isValid(obj);
            }
            var db = new ProdutoEncarteDAL();
            db.save(obj);
        }

        public static void delTransaction(Guid pk)
        {
            try
            {
                // Throws if the user lacks Apagar permission on Tela.Encarte, and in that case
                // nothing is logged or changed.
                PermissionValidatorBLL.valPermissao(Tela.Encarte, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, null);
                // get matches pk against Produto__Ide and ignores rows that are already Apagado.
                var obj = get(pk);

                DbHelper.instance.BeginTransaction();
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Encarte.logApagou(pk.ToString()), Tela.Encarte, false);
                // The row is kept and only marked Apagado, which is what makes get and list leave
                // it out afterwards.
                obj.Status = Registro.Status.Apagado.toInt();
                ProdutoEncarteBLL.save(obj);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                // Undoes the log entry and the status change together, then rethrows the original
                // exception unchanged.
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void delAll()
        {
            // Unlike delTransaction, this goes straight to the DAL with no permission check, log
            // entry or transaction.
            new ProdutoEncarteDAL().delAll();
        }

        public static ProdutoEncarte get(Guid pk)
        {
            var db = new ProdutoEncarteDAL();
            // Both placeholders in this where clause are bound by the two parameters below: pk for
            // Produto__Ide and Apagado for the Status exclusion.
            db.where = $@"({SqlFilter.equal(() => db.tbl.Produto__Ide)}) AND 
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };
            return db.get();
        }

        public static List<ProdutoEncarte> list(string search_criteria, string order_by, int skip, int take)
        {
            var db = new ProdutoEncarteDAL();
            // The product's fields filter and order the list: its table is joined and read (fillJoin).
            var produto = ((DALCore.DataRecords.ProdutoEncarteCoreDR)db.tbl).ProdutoDR;
            // Both tables' fields are selected so each row comes back with its product data filled
            // in.
            db.select = db.tbl.allFields() + ", " + produto.allFields();
            db.join = SqlJoin.join<int>(SqlJoin.TIPO_JOIN._L_JOIN, produto.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => produto.Ide, db.tbl.TABLE_ALIAS);
            db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)})";

            // An empty order_by falls back to ascending product Codigo.
            db.orderby = order_by.isNotEmpty() ? order_by : SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Codigo) ?? "";
            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            // se tiver critério de busca, busca com o filtro nas colunas passadas
            if (search_criteria.isNotEmpty())
            {
                // A leading asterisk switches to multi-term search: "*abc*12" is upper-cased, the
                // first character is dropped, and the rest is split into ABC and 12, which likeAll
                // then matches against Nome or Codigo.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> values = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where +=
                        $@" AND (({SqlFilter.likeAll(() => db.tbl.ProdutoDR.Nome, values, true)})
                        OR ({SqlFilter.likeAll(() => db.tbl.ProdutoDR.Codigo, values, false)}))";
                }
                else
                {
                    // Without the asterisk it is a prefix match: "ab" binds "ab%" to both Nome and
                    // Codigo, so rows whose name or code starts with ab are returned.
                    db.where +=
                        $" AND (({SqlFilter.like(() => db.tbl.ProdutoDR.Nome)})\r\n" +
                        $"                        OR ({SqlFilter.like(() => db.tbl.ProdutoDR.Codigo)}))";

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoDR.Codigo), SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            // skip and take page the ordered result, so skip 20 with take 10 returns the third
            // page of 10.
            db.skip = skip;
            db.take = take;

            return db.listJoinOrderByPagination();
        }
       
        public static List<ProdutoEncarte> listAllBridge()
        {
            var db = new ProdutoEncarteDAL();
            // Returns every row whose DataAlteracao falls between the start and end of
            // BridgeBLL.DateRangeToSync; there is no Status filter, so Apagado rows are returned
            // too.
            db.where =$"({SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN")})";

            db.param = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };
            return db.list();
        }

        public static List<ProdutoEncarteViewModel> listProdutoByEncarte(Encarte encarte)
        {
            var db = new ProdutoEncarteDAL();
            // The related data records are created first because the select and join below read
            // their fields and aliases.
            db.tbl.ProdutoDR = new ProdutoDR();
            db.tbl.EncarteDR = new EncarteDR();
            db.tbl.ProdutoPrecoDR = new ProdutoPrecoDR();

            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.Status)},
                           {SqlField.get(() => db.tbl.PrecoEncarte)},

                           {SqlField.get(() => db.tbl.ProdutoDR.Ide)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Ordenacao)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante1_Ordenacao)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_Fabricante2_Ordenacao)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Codigo_EAN_Ordenacao)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Nome)},
                           {SqlField.get(() => db.tbl.ProdutoDR.Custo1)},
                           {SqlField.get(() => db.tbl.ProdutoPrecoDR.Preco)}
            ";

            // The product join is a left join, but the price join is an inner join limited to one
            // TabelaPreco__Ide, so products with no price in the encarte's price table drop out.
            db.join = $@"{SqlJoin.join<int>(SqlJoin.TIPO_JOIN._L_JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Ide, db.tbl.TABLE_ALIAS)}
                         {SqlJoin.join<int>(SqlJoin.TIPO_JOIN._JOIN, db.tbl.ProdutoPrecoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoPrecoDR.Produto__Ide, "")} AND 
                         {SqlFilter.equalOnlyField(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide)}
            ";

            db.where = SqlFilter.equal(() => db.tbl.Encarte__Ide) ?? "";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Encarte__Ide), SqlDbType.UniqueIdentifier, encarte.Ide));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.Apagado.toInt()));
            // encarte.TabelaPreco has to be set, since its Ide supplies the value for the price
            // join condition.
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoPrecoDR.TabelaPreco__Ide), SqlDbType.UniqueIdentifier, encarte.TabelaPreco.Ide));

            // listJoinDistinct is given the index builder and fill method that turn the joined
            // rows into ProdutoEncarteViewModel items.
            return db.listJoinDistinct(db.tbl.buildIndexForEncarte, db.tbl.fillFromEncarte);
        }

        /// <summary>
        /// Lists the encarte's rows of any Status, selecting only their own columns; the product
        /// join is present, but none of its fields are selected.
        /// </summary>
        public static List<ProdutoEncarte> listByEncarte(Guid ide)
        {
            var db = new ProdutoEncarteDAL();
            db.tbl.ProdutoDR = new ProdutoDR();
            db.select = $@"{SqlField.get(() => db.tbl.Ide)},
                           {SqlField.get(() => db.tbl.Encarte__Ide)},
                           {SqlField.get(() => db.tbl.Produto__Ide)},
                           {SqlField.get(() => db.tbl.PrecoEncarte)},
                           {SqlField.get(() => db.tbl.Status)},
                           {SqlField.get(() => db.tbl.DataAlteracao)}
            ";
            db.join = $"{SqlJoin.join<int>(SqlJoin.TIPO_JOIN._L_JOIN, db.tbl.ProdutoDR.TABLE_ALIAS, () => db.tbl.Produto__Ide, () => db.tbl.ProdutoDR.Ide, db.tbl.TABLE_ALIAS)}" ?? "";
            db.where = SqlFilter.equal(() => db.tbl.Encarte__Ide) ?? "";

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Encarte__Ide), SqlDbType.UniqueIdentifier, ide));
            // The header index and fill methods map the selected columns back onto ProdutoEncarte
            // objects.
            return db.listJoinDistinct(db.tbl.buildIndexForHeaderEncarte, db.tbl.fillForHeaderEncarte);
        }
    }
}
