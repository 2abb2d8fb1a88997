/*
 * Selects the posted sales of the period with their customer's name, codes and address, one row
 * per movement with its Total_Final. The INNER join drops sales without a matching customer. Rows
 * are sorted by customer name, then by sale number.
 */
using DAL.Reports;
using DALCore.Databases.SqlRecords;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using System.Collections.Generic;

namespace BLL.Reports
{
    public class RelVendasRomaneioCompraBLL
    {
        /// <summary>
        /// The posted sales of the period (of the checked operations), one row per sale with its
        /// customer and the customer's address, ordered by customer and sale number.
        /// </summary>
        public static List<RelVendasRomaneioCompra> list(RelVendasRomaneioParameter parameter)
        {
            var db = new RelVendasRomaneioCompraDAL();
            var mov = db.tbl.MovimentoDR;
            var cli = db.tbl.Cli_ForDR;

            db.select = $@"{SqlField.get(() => cli.Nome)}, {SqlField.get(() => cli.Codigo)}, {SqlField.get(() => cli.Fantasia)},
                           {SqlField.get(() => cli.Endereco)}, {SqlField.get(() => cli.Numero)}, {SqlField.get(() => cli.Complemento)},
                           {SqlField.get(() => cli.Bairro)}, {SqlField.get(() => cli.Cidade)}, {SqlField.get(() => cli.UF)}, {SqlField.get(() => cli.CEP)},
                           {SqlField.get(() => mov.Sequencia)}, {SqlField.get(() => mov.Total_Final)}";
            // The join is INNER: a sale whose Cli_For__Ide matches no customer is left out.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, cli.TABLE_ALIAS, () => mov.Cli_For__Ide, () => cli.Ide, mov.TABLE_ALIAS);
            // Passing only venda() excludes returns. Since no product lines are joined, each sale
            // stays a single row.
            db.where = RelVendasFiltro.vendas(mov, db.param, parameter.ReportBase, parameter.listCodOperacao(), RelVendasFiltro.venda());
            db.orderby = $"{SqlField.tableAndField(() => cli.Nome)}, {SqlField.tableAndField(() => mov.Sequencia)}";

            return db.listJoinOrderBy();
        }
    }
}
