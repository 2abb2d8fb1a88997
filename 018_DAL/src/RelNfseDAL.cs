/*
 * Report repository pairing RelNfse with RelNfseDR, with only inherited DbRepository behaviour.
 */
using DAL.DataRecords;
using DALCore.Databases;
using Entity.Reports;

namespace DAL
{
    public class RelNfseDAL : DbRepository<RelNfse, RelNfseDR> 
    { 
    }
}
