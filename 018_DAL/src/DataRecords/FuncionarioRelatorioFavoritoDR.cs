using DALCore.DataRecords;

namespace DAL.DataRecords
{
    /// <summary>
    /// Adds nothing to FuncionarioRelatorioFavoritoCoreDR; every member comes from the core record.
    /// </summary>
    public class FuncionarioRelatorioFavoritoDR : FuncionarioRelatorioFavoritoCoreDR
    {
    }
}
