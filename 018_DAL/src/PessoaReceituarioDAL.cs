using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of PessoaReceituario: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class PessoaReceituarioDAL : DbRepository<Entity.PessoaReceituario, DataRecords.PessoaReceituarioDR>
    {
    }
}
