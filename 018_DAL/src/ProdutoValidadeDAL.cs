using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of ProdutoValidade: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class ProdutoValidadeDAL : DbRepository<Entity.ProdutoValidade, DataRecords.ProdutoValidadeDR>
    {
    }
}
