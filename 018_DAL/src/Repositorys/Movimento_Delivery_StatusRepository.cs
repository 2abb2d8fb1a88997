using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento_Delivery_Status for the unit-of-work paths.
    /// </summary>
    public class Movimento_Delivery_StatusRepository : Repository<Movimento_Delivery_Status>
    {
    }
}
