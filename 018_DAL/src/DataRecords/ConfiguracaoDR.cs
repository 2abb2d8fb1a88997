/*
 * Declares ConfiguracaoDR with no members, so all its behaviour is inherited from
 * ConfiguracaoCoreDR.
 */
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class ConfiguracaoDR : ConfiguracaoCoreDR
    {
        
    }
}
