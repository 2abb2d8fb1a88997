/*
 * Repository for Partner entities over PartnerDR, with no added members.
 */
using DALCore.Databases;

using Entity;

namespace DAL
{
    public class PartnerDAL : DbRepository<Partner, DataRecords.PartnerDR>
    {
    }
}
