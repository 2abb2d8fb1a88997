/*
 * Repository for OS_Tipo entities over OS_TipoDR, with no added members.
 */
using DALCore.Databases;

using Entity;

namespace DAL
{
    public class OS_TipoDAL : DbRepository<OS_Tipo, DataRecords.OS_TipoDR>
    {
    }
}
