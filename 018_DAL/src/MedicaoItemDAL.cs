/*
 * Repository for MedicaoItem with MedicaoItemDR, using only the inherited DbRepository members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class MedicaoItemDAL : DbRepository<MedicaoItem, MedicaoItemDR>
    {
    }
}
