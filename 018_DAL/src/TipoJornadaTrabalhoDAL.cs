/*
 * Repository for TipoJornadaTrabalho with TipoJornadaTrabalhoDR, using only the inherited
 * DbRepository members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class TipoJornadaTrabalhoDAL : DbRepository<TipoJornadaTrabalho, TipoJornadaTrabalhoDR>
    {
    }
}
