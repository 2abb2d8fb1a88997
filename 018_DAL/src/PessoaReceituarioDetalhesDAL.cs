using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of PessoaReceituarioDetalhes: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class PessoaReceituarioDetalhesDAL : DbRepository<Entity.PessoaReceituarioDetalhes, DataRecords.PessoaReceituarioDetalhesDR>
    {
    }
}
