/*
 * Repository for TabelaSimplesNacionalFaturamento with TabelaSimplesNacionalFaturamentoDR, using
 * only the inherited DbRepository members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class TabelaSimplesNacionalFaturamentoDAL : DbRepository<TabelaSimplesNacionalFaturamento, TabelaSimplesNacionalFaturamentoDR>
    {
    }
}
