/*
 * Gives RelVendasPorRecebimentoWeb the inherited DbRepository access through
 * RelVendasPorRecebimentoDR and adds nothing.
 */
using DALCore.Databases;
using Entity.GalnoVia;
using System.Data.SqlClient;

namespace DAL
{
    public class RelVendasPorRecebimentoDAL : DbRepository<RelVendasPorRecebimentoWeb, DataRecords.RelVendasPorRecebimentoDR>
    {
    }
}
