/*
 * Reads a journey row together with its joined journey type. buildIndexJoin finds the columns of
 * both records on one reader. fillJoin, called afterwards on that same reader, builds the journey
 * and attaches the type to objTipoJornadaTrabalho.
 */
using DALCore.DataRecords;

namespace DAL.DataRecords
{
    public class JornadaTrabalhoDR : JornadaTrabalhoCoreDR
    {
        /// <summary>
        /// The journey type, joined on JornadaTipo__Ide; getJoin fills objTipoJornadaTrabalho.
        /// </summary>
        public TipoJornadaTrabalhoDR tipoJornadaTrabalhoDR = new TipoJornadaTrabalhoDR();

        public override void buildIndexJoin(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            tipoJornadaTrabalhoDR.buildIndex(dr);
        }

        public override Entity.JornadaTrabalho fillJoin(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.objTipoJornadaTrabalho = tipoJornadaTrabalhoDR.fill(dr);
            return obj;
        }
    }
}
