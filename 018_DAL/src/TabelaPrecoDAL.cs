using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of TabelaPreco: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class TabelaPrecoDAL : DbRepository<Entity.TabelaPreco, DataRecords.TabelaPrecoDR>
    {
    }
}
