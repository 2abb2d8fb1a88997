using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento_Mesa for the unit-of-work paths.
    /// </summary>
    public class Movimento_MesaRepository : Repository<Movimento_Mesa>
    {
    }
}
