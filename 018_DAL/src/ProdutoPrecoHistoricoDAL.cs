using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ProdutoPrecoHistorico (read from the movement lines): the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ProdutoPrecoHistoricoDAL : DbRepository<Entity.ProdutoPrecoHistorico, DataRecords.ProdutoPrecoHistoricoDR>
    {
    }
}
