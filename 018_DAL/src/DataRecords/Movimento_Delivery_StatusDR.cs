/*
 * Reads delivery status rows joined with their movement: buildIndexJoinMovimento indexes both
 * record sets, then fillJoinMovimento fills the status and attaches its Movimento.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;
using System.Linq.Expressions;
using static DALCore.Databases.SqlRecords.SqlFunction;

namespace DAL.DataRecords
{
    public class Movimento_Delivery_StatusDR : DALCore.DataRecords.Movimento_Delivery_StatusCoreDR
    {
        public void buildIndexJoinMovimento(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            // The alias applies only to the status columns; the movement is indexed without one.
            this.MovimentoDR.buildIndex(dr);
        }

        public Movimento_Delivery_Status fillJoinMovimento(SqlDataReader dr, string alias = null)
        {
            var objeto = this.fill(dr);

            objeto.Movimento = this.MovimentoDR.fill(dr);
            return objeto;
        }
    }
}
