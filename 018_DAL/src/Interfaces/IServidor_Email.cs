using Entity;

namespace DAL.Interfaces
{
    /// <summary>
    /// Repository contract of Servidor_Email (Repositorys.Servidor_EmailRepository).
    /// </summary>
    public interface IServidor_Email : IRepository<Servidor_Email>
    {
    }
}
