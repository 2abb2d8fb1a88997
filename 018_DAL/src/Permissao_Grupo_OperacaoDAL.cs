/*
 * Binds Permissao_Grupo_Operacao to Permissao_Grupo_OperacaoDR through DbRepository and adds no
 * members of its own.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;
using DALCore.Databases.SqlRecords;

namespace DAL
{
    public class Permissao_Grupo_OperacaoDAL : DbRepository<Permissao_Grupo_Operacao, Permissao_Grupo_OperacaoDR>
    {
    }
}
