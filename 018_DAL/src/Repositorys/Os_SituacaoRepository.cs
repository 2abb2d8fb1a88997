using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of OS_Situacao; all storage operations are inherited from Repository&lt;OS_Situacao&gt;.
    /// </summary>
    public class Os_SituacaoRepository : Repository<OS_Situacao>
    {
    }
}
