using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ProdutoPreco: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ProdutoPrecoDAL : DbRepository<Entity.ProdutoPreco, DataRecords.ProdutoPrecoDR>
    {
        public ProdutoPreco getJoinProdutoPromocao() => getJoin(dr => tbl.buildIndexProdutoPrecoJoinProdutoPromocao(dr), tbl.fillProdutoPrecoJoinProdutoPromocao);

        public List<ProdutoPreco> listForMercos() => listJoin(dr => tbl.buildIndexProdutoPrecoForMercos(dr), tbl.fillProdutoPrecoForMercos);
    }
}
