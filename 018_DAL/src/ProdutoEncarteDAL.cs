/*
 * Gives ProdutoEncarte the inherited DbRepository access through ProdutoEncarteDR and adds no
 * members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class ProdutoEncarteDAL : DbRepository<ProdutoEncarte, DataRecords.ProdutoEncarteDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
