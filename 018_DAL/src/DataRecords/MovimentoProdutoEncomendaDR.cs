/*
 * Declares MovimentoProdutoEncomendaDR with no members; everything comes from
 * MovimentoProdutoEncomendaCoreDR.
 */
using System.Data.SqlClient;
using DALCore.DataRecords;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class MovimentoProdutoEncomendaDR : MovimentoProdutoEncomendaCoreDR
    {
    }
}
