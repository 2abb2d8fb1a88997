/*
 * Reads one MovimentoConferenciaPedido through the record's buildIndexJoinFuncionario and
 * fillJoinFuncionario pair.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class MovimentoConferenciaPedidoDAL : DbRepository<MovimentoConferenciaPedido, DALCore.DataRecords.MovimentoConferenciaPedidoDR>
    {
        #region Select - SelectUnion - SelectNext

        /// <summary>
        /// The query has no TOP, but only the first returned row is read, and the rest are dropped
        /// when the reader is disposed. When no row comes back, a new empty entity is returned.
        /// Exceptions reach the caller unchanged.
        /// </summary>
        public MovimentoConferenciaPedido getJoinFuncionario()
        {
            MovimentoConferenciaPedido ret = new MovimentoConferenciaPedido();

            //#####################################
            string sql = @"SELECT " + this.select + @"
                            FROM " + this.join + @"
                            WHERE " + this.where;

            using (SqlDataReader dr = DataWorker.db.executeQuery(sql, this.param.ToArray()))
            {
                if (dr.HasRows)
                {
                    dr.Read();

                    this.tbl.buildIndexJoinFuncionario(dr);

                    ret = tbl.fillJoinFuncionario(dr);
                }
            }

            return ret;
        }

        #endregion

    }
}
