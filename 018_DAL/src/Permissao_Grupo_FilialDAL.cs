/*
 * Binds Permissao_Grupo_Filial to Permissao_Grupo_FilialDR through DbRepository and adds no
 * members of its own.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;
using DALCore.Databases.SqlRecords;

namespace DAL
{
    public class Permissao_Grupo_FilialDAL : DbRepository<Permissao_Grupo_Filial, Permissao_Grupo_FilialDR>
    {
    }
}
