using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Grupo_Mala_Direta: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Grupo_Mala_DiretaDAL : DbRepository<Entity.Grupo_Mala_Direta, DataRecords.Grupo_Mala_DiretaDR>
    {
    }
}
