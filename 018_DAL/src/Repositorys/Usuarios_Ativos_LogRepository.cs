using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Usuarios_Ativos_Log; all storage operations are inherited from Repository&lt;Usuarios_Ativos_Log&gt;.
    /// </summary>
    public class Usuarios_Ativos_LogRepository : Repository<Usuarios_Ativos_Log>
    {
    }
}
