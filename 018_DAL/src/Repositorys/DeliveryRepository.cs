using Entity;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Delivery; all storage operations are inherited from Repository&lt;Delivery&gt;.
    /// </summary>
    public class DeliveryRepository : Repository<Delivery>
    {
    }
}
