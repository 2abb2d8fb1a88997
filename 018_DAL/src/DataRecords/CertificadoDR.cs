using DALCore.DataRecords;
using Entity;
using Entity.Models.View;

namespace DAL.DataRecords
{
    /// <summary>
    /// Data Record da entidade Certificado
    /// </summary>
    public class CertificadoDR : CertificadoCoreDR
    {

    }
}
