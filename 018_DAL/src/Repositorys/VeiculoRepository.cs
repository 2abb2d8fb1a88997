using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Veiculo; all storage operations are inherited from Repository&lt;Veiculo&gt;.
    /// </summary>
    public class VeiculoRepository : Repository<Veiculo>
    {
    }
}
