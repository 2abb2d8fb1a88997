/*
 * Inherits all of its column mapping from CaixaCoreDR unchanged.
 */
using Entity;
using System.Data.SqlClient;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class CaixaDR : CaixaCoreDR
    {
    }
}
