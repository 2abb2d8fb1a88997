using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Carga_Tributaria; all storage operations are inherited from Repository&lt;Carga_Tributaria&gt;.
    /// </summary>
    public class Carga_TributariaRepository : Repository<Carga_Tributaria>
    {
    }
}
