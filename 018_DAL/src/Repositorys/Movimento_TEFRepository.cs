using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento_TEF for the unit-of-work paths.
    /// </summary>
    public class Movimento_TEFRepository : Repository<Movimento_TEF>
    {
    }
}
