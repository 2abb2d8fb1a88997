/*
 * Binds MesaReserva to MesaReservaDR through DbRepository and adds no members of its own.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;
using DALCore.Databases.SqlRecords;

namespace DAL
{
    public class MesaReservaDAL:DbRepository<MesaReserva, MesaReservaDR>
    {
    }
}
