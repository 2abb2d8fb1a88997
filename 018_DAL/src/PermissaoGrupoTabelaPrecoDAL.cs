/*
 * Binds PermissaoGrupoTabelaPreco to its DR through DbRepository and adds no members.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;

namespace DAL
{
    public class PermissaoGrupoTabelaPrecoDAL : DbRepository<PermissaoGrupoTabelaPreco, PermissaoGrupoTabelaPrecoDR>
    {
    }
}
