/*
 * Binds CatalogoProdutoRelatorio to CatalogoProdutoRelatorioDR through DbRepository and adds no
 * members of its own.
 */
using DALCore.Databases;
using DALCore.DataRecords;
using Entity.Reports;
using Entity;
using DALCore.Databases.SqlRecords;

namespace DAL
{
    public class CatalogoProdutoRelatorioDAL : DbRepository<CatalogoProdutoRelatorio, CatalogoProdutoRelatorioDR>
    {
    }
}
