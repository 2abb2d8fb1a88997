using System.Collections.Generic;
using Entity;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity.Reports.MenuFiscalReatorios;
using DAL.RelatorioDAL.ComercialRelatorioDAL.MenuFiscalRelatorioDAL;
using Util;
using Util.Extensions;

namespace BLL.Reports.MesaFiscalBLL
{
    public class MesasAbertasRelatorioBLL
    {
        public static List<MesasAbertasRelatorio> listMesasAbertas(Entity.Parameters.Reports.ParameterReportBase parameter) {
            MesasAbertasDAL db = new MesasAbertasDAL();

            db.select = SqlField.get(() => db.tbl.MesaDR.Numero) + @",
                           " + SqlField.get(() => db.tbl.Movimento_MesaDR.Data_Abertura);
            // The join goes from table movement to table by Mesa__Ide, then to the movement by
            // Movimento_Mesa__Ide. A table therefore appears only when a movement row points at
            // its table movement, and once per such movement.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.Movimento_MesaDR.TABLE_ALIAS, (() => db.tbl.Movimento_MesaDR.Mesa__Ide), (() => db.tbl.MesaDR.Ide), db.tbl.MesaDR.TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, (() => db.tbl.MovimentoDR.Movimento_Mesa__Ide), (() => db.tbl.Movimento_MesaDR.Ide));
            // Each placeholder here matches the parameter built below with the same SqlFilter.get
            // name, so the two lists must change together.
            db.where = SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Movimento_MesaDR.Data_Fechamento) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), System.Data.SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Movimento_MesaDR.Data_Fechamento), System.Data.SqlDbType.DateTime, Tool.getDefaultDateTime()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.TODOS.toInt())
            };

            // The null check makes orderby an empty string rather than null if no field text is
            // returned.
            db.orderby = SqlField.tableAndField(() => db.tbl.Movimento_MesaDR.Data_Abertura) ?? "";

            return db.listJoinOrderBy();
        }
    }
}
