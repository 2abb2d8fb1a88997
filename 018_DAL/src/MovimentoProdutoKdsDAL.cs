/*
 * Adds a narrow index and fill pair that reads only DataLancamento and DataEntregue from a reader.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL
{
    public class MovimentoProdutoKdsDAL : DbRepository<MovimentoProdutoKds, DataRecords.MovimentoProdutoKdsDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop
        #region BuildIndex, Fill
        /// <summary>
        /// Stores the two column positions on the shared record tbl, where
        /// fillIndexOnlyDataLancamento later reads them. Run it once per reader, and make sure the
        /// query selects both columns.
        /// </summary>
        public void buildIndexOnlyDataLancamento(SqlDataReader dr)
        {
            tbl.DataLancamento = SqlFunction.getIndex(() => tbl.DataLancamento, dr);
            tbl.DataEntregue = SqlFunction.getIndex(() => tbl.DataEntregue, dr);
        }

        /// <summary>
        /// All other properties of the returned entity keep their default values.
        /// </summary>
        public MovimentoProdutoKds fillIndexOnlyDataLancamento(SqlDataReader dr)
        {
            MovimentoProdutoKds ret = new MovimentoProdutoKds();
            ret.DataLancamento = dr.toDateTime(tbl.DataLancamento);
            ret.DataEntregue = dr.toDateTime(tbl.DataEntregue);
            return ret;
        }
        #endregion
        #endregion
    }
}
