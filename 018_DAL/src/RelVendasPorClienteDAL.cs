/*
 * Gives RelVendasPorClienteWeb the inherited DbRepository access through RelVendasPorClienteDR.
 */
using DALCore.Databases;
using Entity.GalnoVia;
using System.Data.SqlClient;

namespace DAL
{
    public class RelVendasPorClienteDAL : DbRepository<RelVendasPorClienteWeb, DataRecords.RelVendasPorClienteDR>
    {
    }
}
