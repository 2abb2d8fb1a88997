using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Util.Extensions;
using static Util.Enumerators.Registro;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// The products that have at least one non-deleted add-on of the given model (the add-on
        /// and kit lists of the Gourmet screens), filtered by the start of the name; one row per
        /// product with its code and name, paged like Classificacao_MercadologicaBLL.listJoinAdicional.
        /// </summary>
        public static List<Produto> listJoinAdicional(string nome, Adicional.MODELO_ADICIONAL modelo, string order_by = "", int skip = 0)
        {
            var db = new ProdutoDAL();
            db.tbl.AdicionalDR = new DALCore.DataRecords.AdicionalCoreDR();//precisa instanciar para o join funcionar
            db.select = db.tbl.selectJoinAdicional();
            db.join = db.tbl.joinAdicional();
            db.where = $"{SqlFilter.notEqual(() => db.tbl.Status)}\r\n" +
                       $"AND {SqlFilter.notEqual(() => db.tbl.AdicionalDR.Status)}\r\n" +
                       $"AND {SqlFilter.equal(() => db.tbl.AdicionalDR.TipoAdc)}";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdicionalDR.Status), SqlDbType.Int, Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.AdicionalDR.TipoAdc), SqlDbType.Int, modelo.toInt())
            };

            if (nome.isNotEmpty())
            {
                db.where += $"\r\nAND {SqlFilter.like(() => db.tbl.Nome)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, nome + "%"));
            }

            db.groupby = db.tbl.groupByJoinAdicional();
            db.skip = skip;
            db.take = Login.get.User.Linhas;
            db.orderby = order_by.isEmpty() ? (SqlOrderBy.ascending(() => db.tbl.Nome) ?? "") : order_by;

            return db.listJoinAdicional();
        }
    }
}
