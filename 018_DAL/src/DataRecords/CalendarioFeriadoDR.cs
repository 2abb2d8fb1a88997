using DALCore.DataRecords;

namespace DAL.DataRecords
{
    /// <summary>
    /// Data Record da entidade CalendarioFeriado
    /// </summary>
    public class CalendarioFeriadoDR : CalendarioFeriadoCoreDR
    {

    }
}
