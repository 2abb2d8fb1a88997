/*
 * Declares no members; all its behaviour is inherited from VeiculoCoreDR.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class VeiculoDR : VeiculoCoreDR
    {
    }
}
