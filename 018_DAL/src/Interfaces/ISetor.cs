using Entity;

namespace DAL.Interfaces
{
    /// <summary>
    /// Repository contract of Setor (Repositorys.SetorRepository).
    /// </summary>
    public interface ISetor : IRepository<Setor>
    {
    }
}
