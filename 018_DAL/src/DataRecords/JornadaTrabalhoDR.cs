using DALCore.DataRecords;

namespace DAL.DataRecords
{
    /// <summary>
    /// Adds nothing to JornadaTrabalhoCoreDR; every member comes from the core record.
    /// </summary>
    public class JornadaTrabalhoDR : JornadaTrabalhoCoreDR
    {

    }
}
