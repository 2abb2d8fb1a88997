using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Financeiro_Caixa: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Financeiro_CaixaDAL : DbRepository<Entity.Financeiro_Caixa, DataRecords.Financeiro_CaixaDR>
    {
        public List<Financeiro_Caixa> listMovimentacao() => listJoin(dr => tbl.buildIndexJoinMovimentacao(dr), tbl.fillJoinMovimentacao);

        /// <summary>
        /// How many distinct movements (field) the register's entries point at.
        /// </summary>
        public int countMovimentos() => countDistinctJoin();

        /// <summary>
        /// The sum that the BLL selects (people served), as the first column.
        /// </summary>
        public Financeiro_Caixa_Mov getTotalPessoasAtendidas() => getJoin(dr => { }, dr => tbl.fillTotalPessoasAtendidas(dr));
    }
}
