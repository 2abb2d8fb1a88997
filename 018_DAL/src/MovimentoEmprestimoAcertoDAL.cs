using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of MovimentoEmprestimoAcerto: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class MovimentoEmprestimoAcertoDAL : DbRepository<Entity.MovimentoEmprestimoAcerto, DataRecords.MovimentoEmprestimoAcertoDR>
    {
    }
}
