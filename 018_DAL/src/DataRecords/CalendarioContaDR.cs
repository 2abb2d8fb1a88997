using DALCore.DataRecords;
using Entity;

namespace DAL.DataRecords
{
    /// <summary>
    /// Data Record da entidade CalendarioConta
    /// </summary>
    public class CalendarioContaDR : CalendarioContaCoreDR
    {
        
    }
}
