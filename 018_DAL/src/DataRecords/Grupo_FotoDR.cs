/*
 * Declares no members of its own, so everything it does is inherited from Grupo_FotoCoreDR.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;
using DALCore.DataRecords;
using System.Linq.Expressions;

namespace DAL.DataRecords
{
    public class Grupo_FotoDR : DALCore.DataRecords.Grupo_FotoCoreDR
    {
        
    }
}
