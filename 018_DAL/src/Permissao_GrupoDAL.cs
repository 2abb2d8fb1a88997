/*
 * Binds Permissao_Grupo to Permissao_GrupoDR through DbRepository and adds no members of its own.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;
using DALCore.Databases.SqlRecords;

namespace DAL
{
    public class Permissao_GrupoDAL: DbRepository<Permissao_Grupo, Permissao_GrupoDR>
    {
    }
}
