/*
 * Lists the period's service orders with their details, reading columns of the order, its
 * movement, customer, type and situation in one query whose joins and filter come from
 * RelOsFiltro, and returns the rows ordered by order code.
 */
using System.Collections.Generic;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;

namespace BLL.Reports
{
    public class RelOsDetalhadaBLL
    {
        /// <summary>
        /// The period's service orders, each with its customer, type, situation, dates, equipment,
        /// problems and total; by order code.
        /// </summary>
        public static List<RelOsDetalhada> list(RelOsDetalhadaParameter parameter)
        {
            var db = new RelOsDetalhadaDAL();
            var mov = db.tbl.MovimentoDR;
            var os = db.tbl.Movimento_OSDR;
            db.select = $@"{SqlField.get(() => os.Codigo_OS)}, {SqlField.get(() => mov.Sequencia)}, {SqlField.get(() => os.Cadastro_Data)}, {SqlField.get(() => os.Data_Conclusao)},
                           {SqlField.get(() => db.tbl.Cli_ForDR.Codigo)}, {SqlField.get(() => db.tbl.Cli_ForDR.Nome)}, {SqlField.get(() => db.tbl.OS_TipoDR.Nome)},
                           {SqlField.get(() => db.tbl.OS_SituacaoDR.Nome)}, {SqlField.get(() => os.Descricao_Equip)}, {SqlField.get(() => os.Problema_Relatado)},
                           {SqlField.get(() => os.Problema_Encontrado)}, {SqlField.get(() => mov.Total_Final)}";
            // Type and situation are LEFT joins, so an order with neither still appears with null
            // names, while the INNER customer join inside joinOs drops an order without a
            // customer.
            db.join = RelOsFiltro.joinOs(mov, os, db.tbl.Cli_ForDR) +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.OS_TipoDR.TABLE_ALIAS, () => os.OS_Tipo__Ide, () => db.tbl.OS_TipoDR.Ide) + " " +
                      SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.OS_SituacaoDR.TABLE_ALIAS, () => os.OS_Situacao__Ide, () => db.tbl.OS_SituacaoDR.Ide);
            // RelOsFiltro.where adds its parameters to db.param itself, so it must be given this
            // same db's list before the list call.
            db.where = RelOsFiltro.where(mov, os, db.param, parameter);
            db.orderby = SqlOrderBy.ascending(() => os.Codigo_OS);
            return db.listJoinOrderBy();
        }
    }
}
