using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ProdutoPromocao: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ProdutoPromocaoDAL : DbRepository<Entity.ProdutoPromocao, DataRecords.ProdutoPromocaoDR>
    {
    }
}
