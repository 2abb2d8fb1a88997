/*
 * Gives Certificado the inherited DbRepository access through CertificadoDR, with no members of
 * its own.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DAL
{
    public class CertificadoDAL : DbRepository<Certificado, DataRecords.CertificadoDR>
    {
        #region Select - SelectUnion - SelectNext

        #endregion
    }
}
