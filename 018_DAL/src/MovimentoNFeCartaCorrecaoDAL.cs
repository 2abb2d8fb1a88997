using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of MovimentoNFeCartaCorrecao: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class MovimentoNFeCartaCorrecaoDAL : DbRepository<Entity.MovimentoNFeCartaCorrecao, DataRecords.MovimentoNFeCartaCorrecaoDR>
    {
    }
}
