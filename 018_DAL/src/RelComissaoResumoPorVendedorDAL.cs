/*
 * Gives RelComissaoResumoPorVendedor the inherited DbRepository access through its DR record and
 * adds nothing.
 */
using DALCore.Databases;
using Entity.GalnoVia;
using System.Data.SqlClient;

namespace DAL
{
    public class RelComissaoResumoPorVendedorDAL : DbRepository<RelComissaoResumoPorVendedor, DataRecords.RelComissaoResumoPorVendedorDR>
    {

    }
}
