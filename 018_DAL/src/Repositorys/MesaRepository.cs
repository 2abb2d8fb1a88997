using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Mesa; all storage operations are inherited from Repository&lt;Mesa&gt;.
    /// </summary>
    public class MesaRepository : Repository<Mesa>
    {
    }
}
