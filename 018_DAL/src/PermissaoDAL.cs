/*
 * Binds Permissao to PermissaoDR through DbRepository and adds no members of its own.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;

namespace DAL
{
    public class PermissaoDAL : DbRepository<Permissao, PermissaoDR>
    {
    }
}
