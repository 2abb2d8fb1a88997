/*
 * Maps table-reservation rows from a SqlDataReader: buildIndexMesaWrapperForMesaView assigns Obs,
 * QtdePessoa and Data from SqlFunction.getIndex, optionally under an alias. It must run on the
 * reader before fillMesaWrapperForGourmet_MesaView reads those three fields for each row.
 */
using System.Data.SqlClient;
using DALCore.DataRecords;
using Entity;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DAL.DataRecords {
    public class MesaReservaDR : MesaReservaCoreDR {

        public void buildIndexMesaWrapperForMesaView(SqlDataReader dr, string alias = null) {
            this.Obs = SqlFunction.getIndex(() => this.Obs, dr, alias);
            this.QtdePessoa = SqlFunction.getIndex(() => this.QtdePessoa, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
        }
        public MesaReserva fillMesaWrapperForGourmet_MesaView(SqlDataReader dr) {
            return new MesaReserva {
                Obs = this.Obs.toString(dr),
                QtdePessoa = this.QtdePessoa.toInt(dr),
                Data = this.Data.toDateTime(dr),
            };
        }
    }
}
