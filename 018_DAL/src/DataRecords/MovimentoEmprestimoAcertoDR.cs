using DALCore.DataRecords;

namespace DAL.DataRecords
{
    /// <summary>
    /// Adds nothing to MovimentoEmprestimoAcertoCoreDR; every member comes from the core record.
    /// </summary>
    public class MovimentoEmprestimoAcertoDR : MovimentoEmprestimoAcertoCoreDR
    {
    }
}
