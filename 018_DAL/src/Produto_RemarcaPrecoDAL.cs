using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Produto_RemarcaPreco: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Produto_RemarcaPrecoDAL : DbRepository<Entity.Produto_RemarcaPreco, DataRecords.Produto_RemarcaPrecoDR>
    {
    }
}
