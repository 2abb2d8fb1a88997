/*
 * Binds PDV to PDVDR through DbRepository and adds no members of its own.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;

namespace DAL
{
    public class PDVDAL : DbRepository<PDV, PDVDR>
    {

    }
}
