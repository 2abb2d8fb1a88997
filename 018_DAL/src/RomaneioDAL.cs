using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Romaneio: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class RomaneioDAL : DbRepository<Entity.Romaneio, DataRecords.RomaneioDR>
    {
        // The products of the movements of a romaneio, with their class, unit and customer.
        public List<Movimento_ProdutoWrapper> listMovimentoProdutoRelacionado() => listJoin(dr => tbl.MovimentoDR.Movimento_ProdutoDR.buildIndexJoinProdutoClasse(dr), tbl.MovimentoDR.Movimento_ProdutoDR.fillJoinProdutoClasse);

        // selectJoinVeiculoCalculateFieldMovimento: the romaneio with its vehicle and its movements' totals.
        public Romaneio getJoinSelectCalculateFieldsMovimento() => getJoin(dr => tbl.buildIndexJoinCalculateFieldMovimento(dr), tbl.fillJoinCalculateFieldMovimento);

        public List<Romaneio> listJoinOrderByPaginationSelectCalculateFieldsMovimento() => listJoinOrderByPagination(dr => tbl.buildIndexJoinCalculateFieldMovimento(dr), tbl.fillJoinCalculateFieldMovimento);

        public List<Romaneio> listJoinFullExpedicao() => listJoinOrderByPagination(dr => tbl.buildIndexJoinFullExpedicao(dr), tbl.fillJoinFullExpedicao);
    }
}
