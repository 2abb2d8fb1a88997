using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Tamanho: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class TamanhoDAL : DbRepository<Entity.Tamanho, DataRecords.TamanhoDR>
    {
    }
}
