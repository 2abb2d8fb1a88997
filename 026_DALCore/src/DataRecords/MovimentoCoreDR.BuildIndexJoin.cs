/*
 * Prepares this movement record and the related record objects it joins with against one shared
 * SqlDataReader, so that a single joined row can feed all of them.
 */
using DALCore.Databases;
using Entity;
using System.Data.SqlClient;

namespace DALCore.DataRecords
{
    public partial class MovimentoCoreDR : DataRecord<Movimento>
    {
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Only this record's own call receives the alias; each nested call below relies on its
            // default.
            buildIndex(dr, alias);
            OperacaoDR.buildIndex(dr);
            CaixaDR.buildIndex(dr);

            FilialDR.buildIndex(dr);
            // Nested records are reached through their parent record object.
            FilialDR.CidadesDR.buildIndex(dr);

            Cli_ForDR.buildIndex(dr);
            Cli_ForDR.CidadesDR.buildIndex(dr);
            Cli_ForDR.Tabela_ObrigatoriaDR.buildIndex(dr);
            Cli_ForDR.PaisDR.buildIndex(dr);
            Cli_ForDR.Vendedor_ObrigatorioDR.buildIndex(dr);

            VendedorDR.buildIndex(dr);
            VendedorDR.CaixaDR.buildIndex(dr);

            NFeDR.buildIndex(dr);
            NFCeDR.buildIndex(dr);
            MDFeDR.buildIndex(dr);
            CFeDR.buildIndex(dr);
            NFSeDR.buildIndex(dr);
        }
    }
}
