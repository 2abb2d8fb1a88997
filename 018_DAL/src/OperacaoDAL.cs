/*
 * Binds Operacao to OperacaoDR through DbRepository and adds no members of its own.
 */
using DALCore.Databases;
using DAL.DataRecords;
using Entity;

namespace DAL
{
    public class OperacaoDAL : DbRepository<Operacao, OperacaoDR>
    {
    }
}
