/*
 * Maps rows holding only an area's Valor column into AreaEntrega objects. buildIndexAreasValor
 * stores that column's index in Valor, and fillAreasValor reads each row through it, so the build
 * call must come first.
 */
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Extensions;
using static DALCore.Databases.SqlRecords.SqlFunction;
using static DALCore.Databases.SqlRecords.SqlJoin;
using static DALCore.Databases.SqlRecords.SqlField;
using static DALCore.Databases.SqlRecords.SqlFilter;

namespace DAL.DataRecords
{
    public class AreaEntregaDR : DALCore.DataRecords.AreaEntregaCoreDR
    {

        #region Areas_Valor
        public void buildIndexAreasValor(SqlDataReader dr, string alias = null)
        {
            Valor = getIndex(() => Valor, dr, alias);
        }

        public AreaEntrega fillAreasValor(SqlDataReader dr)
        {
            var objeto = new AreaEntrega();

            // Only Valor is filled; every other property keeps its default.
            objeto.Valor = dr.toDecimal(Valor);

            return objeto;
        }
        #endregion
    }
}
