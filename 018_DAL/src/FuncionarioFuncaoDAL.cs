/*
 * Gives FuncionarioFuncao the inherited DbRepository access through FuncionarioFuncaoDR, with no
 * members of its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class FuncionarioFuncaoDAL : DbRepository<FuncionarioFuncao, DataRecords.FuncionarioFuncaoDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
