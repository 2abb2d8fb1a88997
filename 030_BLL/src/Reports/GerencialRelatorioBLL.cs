using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Parameters.Reports.Gourmet;
using Entity.Reports;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.Reports
{
    /// <summary>The management reports the PDV's report window prints.</summary>
    public class GerencialRelatorioBLL
    {
        public class Rel_Entregas_DetalhadoBLL
        {
            /// <summary>
            /// The branch's deliveries in the range, with their movement, customer and courier,
            /// ordered by courier (the print closes each courier's block on a change of code) and
            /// date. TipoData DIA reads the range by whole days, HORA by date and time.
            /// </summary>
            public static List<Rel_Entregas_Detalhado> listEntregaDetalhado(RelEntregaParameter parameter)
            {
                var db = new RelEntregaDetalhadoDAL();
                db.select = $"{db.tbl.MovimentoDR.allFields()}, {db.tbl.Cli_ForDR.allFields()}, {db.tbl.DeliveryDR.allFields()}, {db.tbl.FuncionarioDR.allFields()}";
                db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.DeliveryDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Delivery__Ide, () => db.tbl.DeliveryDR.Ide, db.tbl.MovimentoDR.TABLE_ALIAS)
                        + SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.FuncionarioDR.TABLE_ALIAS, () => db.tbl.DeliveryDR.Entregador__Ide, () => db.tbl.FuncionarioDR.Ide)
                        + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.Cli_ForDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Cli_For__Ide, () => db.tbl.Cli_ForDR.Ide);
                db.where = $@"{(parameter.TipoData.Equals(Rel_Entregas_Resumido.TIPO_DATA.HORA.toInt()) ? SqlFilter.between(() => db.tbl.DeliveryDR.Data) : SqlFilter.betweenOnlyDate(() => db.tbl.DeliveryDR.Data))} AND
                              {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)}";
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DeliveryDR.Data, filter: SqlFilter.TIPO_FILTER.IN), SqlDbType.DateTime, parameter.DateRange.StartDate),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.DeliveryDR.Data, filter: SqlFilter.TIPO_FILTER.FN), SqlDbType.DateTime, parameter.DateRange.EndDate),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
                db.orderby = $"{SqlField.tableAndField(() => db.tbl.FuncionarioDR.Codigo)}, {SqlField.tableAndField(() => db.tbl.DeliveryDR.Data)}";
                return db.listJoinOrderBy();
            }
        }
    }

    public class Rel_Entregas_ResumidoBLL
    {
        /// <summary>Each courier's deliveries in the period (by whole days, or by date and time with TIPO_DATA HORA): how many and their freight total.</summary>
        public static List<Rel_Entregas_Resumido> listEntregasResumidoPorPeriodo(System.DateTime dtInicial, System.DateTime dtFinal, int tipoData)
        {
            return GerencialRelatorioBLL.Rel_Entregas_DetalhadoBLL.listEntregaDetalhado(new RelEntregaParameter(new Util.Collections.DateRangeVr(dtInicial, dtFinal)) { TipoData = tipoData })
                .GroupBy(i => i.Entregador.Ide)
                .Select(g => new Rel_Entregas_Resumido { Entregador = g.First().Entregador, QtdeEntrega = g.Count(), Valor = g.Sum(i => i.Movimento.Valor_Frete) })
                .ToList();
        }
    }
}
