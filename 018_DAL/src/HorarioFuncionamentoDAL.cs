/*
 * Repository for HorarioFuncionamento with HorarioFuncionamentoDR, using only the inherited
 * DbRepository members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class HorarioFuncionamentoDAL : DbRepository<HorarioFuncionamento, HorarioFuncionamentoDR>
    {
    }
}
