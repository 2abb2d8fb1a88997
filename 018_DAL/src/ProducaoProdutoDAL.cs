using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ProducaoProduto: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ProducaoProdutoDAL : DbRepository<Entity.ProducaoProduto, DataRecords.ProducaoProdutoDR>
    {
    }
}
