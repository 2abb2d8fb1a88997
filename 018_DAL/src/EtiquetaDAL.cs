using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Etiqueta: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class EtiquetaDAL : DbRepository<Entity.Etiqueta, DataRecords.EtiquetaDR>
    {
    }
}
