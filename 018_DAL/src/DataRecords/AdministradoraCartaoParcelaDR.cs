using DALCore.DataRecords;
using Entity.Models.View;

namespace DAL.DataRecords
{
    /// <summary>
    /// Data Record da entidade AdministradoraCartaoParcela
    /// </summary>
    public class AdministradoraCartaoParcelaDR : AdministradoraCartaoParcelaCoreDR
    {

    }
}
