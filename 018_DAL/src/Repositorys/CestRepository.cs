using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Cest; all storage operations are inherited from Repository&lt;Cest&gt;.
    /// </summary>
    public class CestRepository : Repository<Cest>
    {
    }
}
