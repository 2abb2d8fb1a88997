/*
 * Gives EnderecoPessoa the inherited DbRepository access through EnderecoPessoaDR. The class
 * declares no queries.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;
using System.Linq.Expressions;

namespace DAL
{
    public class EnderecoPessoaDAL : DbRepository<EnderecoPessoa, DataRecords.EnderecoPessoaDR>
    {

        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
