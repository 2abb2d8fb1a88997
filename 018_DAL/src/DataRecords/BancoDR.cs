/*
 * BancoDR inherits all of BancoCoreDR and adds no members of its own.
 */
using Entity;
using Util.Extensions;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords
{
    public class BancoDR : DALCore.DataRecords.BancoCoreDR
    {       
    }
}
