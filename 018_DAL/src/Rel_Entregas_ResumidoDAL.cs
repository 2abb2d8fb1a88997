/*
 * Report repository pairing Rel_Entregas_Resumido with Rel_Entregas_ResumidoDR, with only
 * inherited DbRepository behaviour.
 */
using DALCore.Databases;
using Entity;
using DALCore.DataRecords;
using Entity.Reports;

namespace DAL
{
    public class Rel_Entregas_ResumidoDAL : DbRepository<Rel_Entregas_Resumido, Rel_Entregas_ResumidoDR>
    {
    }
}
