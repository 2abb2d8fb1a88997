/*
 * Declares HistoricoDescricaoProdutoDR with no members; its behavior comes entirely from
 * HistoricoDescricaoProdutoCoreDR.
 */
using DALCore.DataRecords;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class HistoricoDescricaoProdutoDR : HistoricoDescricaoProdutoCoreDR
    {
    }
}
