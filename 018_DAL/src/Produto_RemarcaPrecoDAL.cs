using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Produto_RemarcaPreco: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Produto_RemarcaPrecoDAL : DbRepository<Entity.Produto_RemarcaPreco, DataRecords.Produto_RemarcaPrecoDR>
    {
        public List<Produto_RemarcaPreco> listJoinReajuste() => listJoinOrderBy(dr => tbl.buildIndexJoinReajuste(dr), tbl.fillJoinReajuste);
    }
}
