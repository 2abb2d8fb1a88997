using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of LayoutImpressaoField: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class LayoutImpressaoFieldDAL : DbRepository<Entity.LayoutImpressaoField, DataRecords.LayoutImpressaoFieldDR>
    {
    }
}
