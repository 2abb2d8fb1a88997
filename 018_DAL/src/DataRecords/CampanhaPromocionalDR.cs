using DALCore.DataRecords;
using Entity.Models;
using Entity.Models.View;

namespace DAL.DataRecords
{
    /// <summary>
    /// Data Record da entidade CampanhaPromocional
    /// </summary>
    public class CampanhaPromocionalDR : CampanhaPromocionalCoreDR
    {

    }
}
