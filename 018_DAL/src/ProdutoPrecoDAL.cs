using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ProdutoPreco: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ProdutoPrecoDAL : DbRepository<Entity.ProdutoPreco, DataRecords.ProdutoPrecoDR>
    {
    }
}
