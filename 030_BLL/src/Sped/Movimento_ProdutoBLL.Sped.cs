using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Sped.ViewModel;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class Movimento_ProdutoBLL
    {
        /// <summary>
        /// The entry, exit, adjustment and complementary items of the SPED movements, in the
        /// movements' order.
        /// </summary>
        public static List<MovimentoProdutoSpedViewModel> extractMovimentoProdutosOnlyEntradaSaidaAjusteComplementarForSped(List<MovimentoSpedViewModel> listMovimentos)
            => listMovimentos.SelectMany(i => i.ProdutosOnlyEntradaSaidaAjusteComplementar).ToList();

        /// <summary>
        /// Fills Produtos of each movement with its items that are not deleted, each with its
        /// product, unit, CEST, grade and composition. With onlyProdutoSt only the items whose
        /// CST or CSOSN is one of substitution (ClasseImposto.listCstStForSintegra) are kept.
        /// </summary>
        public static List<MovimentoSpedViewModel> fillMovimentoProdutoJoinInMovimentoForSped(List<MovimentoSpedViewModel> listMovimentos, bool onlyProdutoSt = false)
        {
            Movimento_ProdutoDAL db = new Movimento_ProdutoDAL();
            db.select = db.tbl.selectCompleteForSped();
            db.join = db.tbl.joinForSped();
            db.where = SqlFilter.inForGuid(() => db.tbl.Movimento__Ide, listMovimentos.Select(i => i.Ide).ToList()) + @"
                        AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
                };
            List<MovimentoProdutoSpedViewModel> listProdutos = db.listJoin(db.tbl.buildIndexJoinForSped, db.tbl.fillJoinForSped);
            if (onlyProdutoSt)
                listProdutos = listProdutos.Where(i => ClasseImposto.listCstStForSintegra.Contains(i.getCstOrCsosnForSintegra)).ToList();

            foreach (MovimentoSpedViewModel obj in listMovimentos)
                obj.Produtos = listProdutos.Where(j => j.Movimento__Ide.Equals(obj.Ide)).ToList();
            return listMovimentos;
        }
    }
}
