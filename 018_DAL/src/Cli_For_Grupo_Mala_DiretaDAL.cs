using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Cli_For_Grupo_Mala_Direta: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Cli_For_Grupo_Mala_DiretaDAL : DbRepository<Entity.Cli_For_Grupo_Mala_Direta, DataRecords.Cli_For_Grupo_Mala_DiretaDR>
    {
    }
}
