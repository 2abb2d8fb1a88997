using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Classe_Foto: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Classe_FotoDAL : DbRepository<Entity.Classe_Foto, DataRecords.Classe_FotoDR>
    {
    }
}
