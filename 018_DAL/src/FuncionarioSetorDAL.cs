/*
 * Gives FuncionarioSetor the inherited DbRepository access through FuncionarioSetorDR, with no
 * members of its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class FuncionarioSetorDAL : DbRepository<FuncionarioSetor, DataRecords.FuncionarioSetorDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
