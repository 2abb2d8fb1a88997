using DALCore.DataRecords;
using Entity.Models.View;

namespace DAL.DataRecords
{
    /// <summary>
    /// Data Record da entidade BandeiraCartao
    /// </summary>
    public class BandeiraCartaoDR : BandeiraCartaoCoreDR
    {

    }
}
