using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of the bank account movements (ContaBancariaMov) for the unit-of-work paths.
    /// </summary>
    public class Conta_Corrente_MovRepository : Repository<ContaBancariaMov>
    {
    }
}
