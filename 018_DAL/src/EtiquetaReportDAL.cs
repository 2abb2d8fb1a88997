/*
 * Gives EtiquetaReport the inherited DbRepository access through EtiquetaReportDR and adds no
 * members.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class EtiquetaReportDAL : DbRepository<EtiquetaReport, DataRecords.EtiquetaReportDR>
    {
        #region Select - SelectUnion - SelectNext - SelectTop

        #endregion
    }
}
