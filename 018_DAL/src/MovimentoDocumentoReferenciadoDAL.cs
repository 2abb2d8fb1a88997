using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of MovimentoDocumentoReferenciado: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class MovimentoDocumentoReferenciadoDAL : DbRepository<Entity.MovimentoDocumentoReferenciado, DataRecords.MovimentoDocumentoReferenciadoDR>
    {
    }
}
