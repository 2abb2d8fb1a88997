/*
 * Repository for TabelaSimplesNacional with TabelaSimplesNacionalDR, using only the inherited
 * DbRepository members.
 */
using DALCore.Databases;
using Entity;
using DAL.DataRecords;

namespace DAL
{
    public class TabelaSimplesNacionalDAL :  DbRepository<TabelaSimplesNacional, TabelaSimplesNacionalDR>
    {
    }
}
