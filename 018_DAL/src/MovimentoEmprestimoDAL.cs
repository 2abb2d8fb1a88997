using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of MovimentoEmprestimo: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class MovimentoEmprestimoDAL : DbRepository<Entity.MovimentoEmprestimo, DataRecords.MovimentoEmprestimoDR>
    {
        // selectToAcertoView, joinToAcertoView and groupToAcertoView, a page of them.
        public List<MovimentoEmprestimo> listJoinGroupOrderByPagination() => listJoinGroupOrderByPaginationFill(dr => tbl.buildIndexJoinToAcertoView(dr), tbl.fillJoinToAcertoView);

        /// <summary>
        /// The sales movements with products still to settle; the BLL gives where, order and page.
        /// </summary>
        public List<Movimento> listMovimentoToAcerto()
        {
            select = tbl.selectMovimentoToAcerto();
            join = tbl.joinMovimentoToAcerto();
            groupby = tbl.groupByMovimentoToAcerto();
            return listJoinGroupOrderByPaginationFill(tbl.buildIndexMovimentoToAcerto, tbl.fillMovimentoToAcerto);
        }

        public List<Movimento_ProdutoWrapper> listMovProdWrapper() => listJoin(dr => tbl.buildIndexMovProdWrapper(dr), tbl.fillMovProdWrapper);
    }
}
