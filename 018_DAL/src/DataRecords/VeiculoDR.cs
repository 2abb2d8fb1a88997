using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.Databases.SqlRecords.PagingFilter;
using DALCore.Databases.SqlRecords.SqlBuilders;
using Entity;
using Entity.CTe;
using Entity.Models.View.Cte;
using Entity.PagingFilter;
using Entity.PagingInfo;
using Util.Extensions;
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    /// <summary>
    /// Adds nothing to VeiculoCoreDR and is kept as the DAL-side data record type.
    /// </summary>
    public class VeiculoDR : VeiculoCoreDR
    {
    }
}
