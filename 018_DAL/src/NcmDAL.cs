/*
 * Binds Ncm to NcmDR through DbRepository and adds no members of its own.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;

namespace DAL
{
    public class NcmDAL : DbRepository<Ncm, NcmDR >
    {
    }
}
