/*
 * Repository for OS_Situacao entities over OS_SituacaoDR, with no added members.
 */
using DALCore.Databases;

using Entity;

namespace DAL
{
    public class OS_SituacaoDAL : DbRepository<OS_Situacao, DataRecords.OS_SituacaoDR>
    {
    }
}
