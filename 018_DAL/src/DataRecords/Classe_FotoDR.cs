/*
 * Adds no members; all of its behavior is inherited from Classe_FotoCoreDR.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class Classe_FotoDR : DALCore.DataRecords.Classe_FotoCoreDR
    {
        
    }
}
