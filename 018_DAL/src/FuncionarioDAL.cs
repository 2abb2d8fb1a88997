using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Funcionario: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class FuncionarioDAL : DbRepository<Entity.Funcionario, DataRecords.FuncionarioDR>
    {
    }
}
