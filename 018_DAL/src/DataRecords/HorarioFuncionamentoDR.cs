/*
 * Declares HorarioFuncionamentoDR, which adds nothing and takes all of its behaviour from
 * HorarioFuncionamentoCoreDR.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class HorarioFuncionamentoDR : HorarioFuncionamentoCoreDR
    {

    }
}
