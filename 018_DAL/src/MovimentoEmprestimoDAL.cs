using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of MovimentoEmprestimo: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class MovimentoEmprestimoDAL : DbRepository<Entity.MovimentoEmprestimo, DataRecords.MovimentoEmprestimoDR>
    {
    }
}
