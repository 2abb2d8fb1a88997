/*
 * Repository for JornadaTrabalho with JornadaTrabalhoDR, using only the inherited DbRepository
 * members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class JornadaTrabalhoDAL : DbRepository<JornadaTrabalho, JornadaTrabalhoDR>
    {
    }
}
