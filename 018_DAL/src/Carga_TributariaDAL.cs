using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Carga_Tributaria: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Carga_TributariaDAL : DbRepository<Entity.Carga_Tributaria, DataRecords.Carga_TributariaDR>
    {
    }
}
