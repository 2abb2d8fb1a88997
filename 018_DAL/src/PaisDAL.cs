using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Pais: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class PaisDAL : DbRepository<Entity.Pais, DataRecords.PaisDR>
    {
    }
}
