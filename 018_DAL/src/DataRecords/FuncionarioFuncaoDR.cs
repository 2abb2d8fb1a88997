using DALCore.DataRecords;

namespace DAL.DataRecords
{
    /// <summary>
    /// Adds nothing to FuncionarioFuncaoCoreDR; every member comes from the core record.
    /// </summary>
    public class FuncionarioFuncaoDR : FuncionarioFuncaoCoreDR
    {
    }
}
