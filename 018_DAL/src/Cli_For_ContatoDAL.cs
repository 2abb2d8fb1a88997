using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Cli_For_Contato: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Cli_For_ContatoDAL : DbRepository<Entity.Cli_For_Contato, DataRecords.Cli_For_ContatoDR>
    {
    }
}
