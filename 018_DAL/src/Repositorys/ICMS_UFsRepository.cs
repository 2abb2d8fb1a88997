using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of ICMS_UFs; all storage operations are inherited from Repository&lt;ICMS_UFs&gt;.
    /// </summary>
    public class ICMS_UFsRepository : Repository<ICMS_UFs>
    {
    }
}
