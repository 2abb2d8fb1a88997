/*
 * Repository for MoedaCotacao with MoedaCotacaoDR, using only the inherited DbRepository members.
 */
using DAL.DataRecords;
using DALCore.Databases;
using Entity;

namespace DAL
{
    public class MoedaCotacaoDAL : DbRepository<MoedaCotacao, MoedaCotacaoDR> { }
}
