/*
 * Builds the loan report queries by filling an EmprestimoMedicaoRelatorioDAL with select, join,
 * where text, SQL parameters and ordering, then running it through a listJoin method. The first
 * overload reads settlement movements directly. The other three share emAberto's pending-loan
 * filter and change only the ordering, or, for totals, also the select and grouping. Each
 * SqlFilter fragment in the where text is paired with a parameter built from SqlFilter.get on the
 * same field expression, so a filter and its parameter must be added or removed together.
 */
using DAL.RelatorioDAL;
using DAL.DataRecords.RelatorioDR;
using System.Collections.Generic;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using System.Data;
using Util.Extensions;
using System.Linq.Expressions;
using Entity.Parameters.Reports.Comercial;
using Entity;

namespace BLL.Reports{
	public class EmprestimoMedicaoRelatorioBLL{
		/// <summary>
		/// Settlement movements of type Acerto that are not canceled, settled within the report's
		/// date range, optionally of one measurement customer, in ascending Sequencia order.
		/// </summary>
		public static List<Entity.Reports.EmprestimoMedicaoRelatorio> list(EmprestimoParameterMedicao parameter){
			var db = new EmprestimoMedicaoRelatorioDAL();
			db.select = db.tbl.selectFields();
			db.join = db.tbl.joinFields();
			// The where text lists Status, Tipo, DataAcerto, while the parameter list below lists
			// Tipo, Status, DataAcerto; the two orders need not match because each parameter is
			// built from its own field expression.
			db.where = SqlFilter.notEqual(() => db.tbl.MovimentoEmprestimoDR.Status)+ @" AND
                          "+ SqlFilter.equal(() =>db.tbl.MovimentoEmprestimoDR.Tipo)+ @" AND
                          " + SqlFilter.betweenOnlyDate(() =>db.tbl.MovimentoEmprestimoDR.DataAcerto)+ @"
                           ";
			db.param = new List<SqlParameter>{
				SqlDbParameter.create(SqlFilter.get(() =>db.tbl.MovimentoEmprestimoDR.Tipo), SqlDbType.Int, (int)MovimentoEmprestimo.TIPO.Acerto),
				SqlDbParameter.create(SqlFilter.get(() =>db.tbl.MovimentoEmprestimoDR.Status), SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Canceled),
				SqlDbParameter.create(SqlFilter.get(() =>db.tbl.MovimentoEmprestimoDR.DataAcerto, "IN"), SqlDbType.Date, parameter.ReportBase.DateRange.StartDate),
				SqlDbParameter.create(SqlFilter.get(() =>db.tbl.MovimentoEmprestimoDR.DataAcerto, "FN"), SqlDbType.Date, parameter.ReportBase.DateRange.EndDate),
			};
			// With no customer chosen, no customer condition is added and every customer's
			// settlements are returned.
			if(parameter.Cliente.Ide.isNotEmpty()){
                db.where += " AND "+SqlFilter.equal(() =>db.tbl.MovimentoEmprestimoDR.PessoaMedicao__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoDR.PessoaMedicao__Ide), SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
			}
            // If SqlOrderBy.ascending yields null, orderby becomes an empty string rather than
            // null.
            db.orderby = SqlOrderBy.ascending(()=> db.tbl.MovimentoEmprestimoDR.Sequencia)?? "";
			return db.listJoinOrderBy();
		}

		/// <summary>
		/// Open loans by customer: the pending loan lines (emAberto), by customer name and date.
		/// </summary>
		public static List<Entity.Reports.EmprestimoMedicaoRelatorio> list(RelEmprestimoPorClienteParameter parameter){
			var db = emAberto(parameter);
			db.orderby = SqlOrderBy.ascending(() => db.tbl.ClienteEmprestimoDR.Nome) + ", " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Data);
			// emAberto uses its own select, so the matching index and fill delegates are passed
			// instead of the defaults.
			return db.listJoinOrderBy(db.tbl.buildIndexEmAberto, db.tbl.fillEmAberto);
		}

		/// <summary>
		/// Open loans by product: the pending loan lines (emAberto), by product name and date.
		/// </summary>
		public static List<Entity.Reports.EmprestimoMedicaoRelatorio> list(RelEmprestimoPorProdutoParameter parameter){
			var db = emAberto(parameter);
			db.orderby = SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome) + ", " + SqlField.tableAndField(() => db.tbl.MovimentoDR.Data);
			return db.listJoinOrderBy(db.tbl.buildIndexEmAberto, db.tbl.fillEmAberto);
		}

		/// <summary>
		/// Open loans' totals: the pending quantity of the lines of emAberto summed per product.
		/// </summary>
		public static List<Entity.Reports.EmprestimoMedicaoRelatorio> list(RelEmprestimoTotalizadorProdutoParameter parameter){
			var db = emAberto(parameter);
			// Replaces emAberto's select but keeps its joins, where text and parameters, so the
			// totals cover exactly the lines the other two reports list.
			db.select = db.tbl.selectTotalizador();
			// Grouping by product code and name yields one row per product.
			db.groupby = SqlField.tableAndField(() => db.tbl.ProdutoDR.Codigo) + ", " + SqlField.tableAndField(() => db.tbl.ProdutoDR.Nome);
			db.orderby = SqlOrderBy.ascending(() => db.tbl.ProdutoDR.Nome);
			return db.listJoinGroupOrderBy(db.tbl.buildIndexTotalizador, db.tbl.fillTotalizador);
		}

		/// <summary>
		/// The loan lines of the branch still pending, as the settlement screen finds them: movements
		/// of the loan operation (outgoing or incoming), not reversed nor deleted, whose lines keep a
		/// pending quantity (the lines delivered through a settlement left out); in the period of the
		/// issue date or of the line's settlement date; of the customer and product when chosen.
		/// </summary>
		private static EmprestimoMedicaoRelatorioDAL emAberto(RelEmprestimoParameter parameter){
			var db = new EmprestimoMedicaoRelatorioDAL();
			db.select = db.tbl.selectEmAberto();
			db.join = db.tbl.joinEmAberto();
			// The date filter defaults to the movement's Data and switches to the line's
			// DataAcerto when TipoData is ACERTO; the same expression drives both the between text
			// and its IN/FN parameters.
			Expression<System.Func<int>> data = () => db.tbl.MovimentoDR.Data;
			if (parameter.TipoData.Equals(MovimentoEmprestimo.DATA_FILTRO.ACERTO)) data = () => db.tbl.MovimentoProdutoDR.DataAcerto;
			// notEqual against 0 on EmprestimoTotalPendente keeps every line whose pending
			// quantity is nonzero, negative values included.
			db.where = SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + " AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao) + @" AND
                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado) + " AND " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.MovimentoProdutoDR.EmprestimoTotalPendente) + " AND " + SqlFilter.notEqual(() => db.tbl.MovimentoProdutoDR.Tipo) + @" AND
                          " + SqlFilter.betweenOnlyDate(data);
			db.param = new List<SqlParameter>{
				SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, parameter.ReportBase.Filial.Codigo),
				SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, parameter.TipoOperacao.toStringDescription()),
				SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
				SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Util.Enumerators.Registro.Status.DELETADO.toInt()),
				SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoDR.EmprestimoTotalPendente), SqlDbType.Decimal, 0),
				SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoDR.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.PROD_ENTREGUE_POR_EMPRESTIMO.toStringDescription()),
				SqlDbParameter.create(SqlFilter.get(data, "IN"), SqlDbType.Date, parameter.ReportBase.DateRange.StartDate),
				SqlDbParameter.create(SqlFilter.get(data, "FN"), SqlDbType.Date, parameter.ReportBase.DateRange.EndDate),
			};
			// Each optional filter below is appended only when its Ide is not empty.
			if(parameter.Cliente.Ide.isNotEmpty()){
				db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoDR.Cli_For__Ide);
				db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Cli_For__Ide), SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
			}
			if(parameter.Produto.Ide.isNotEmpty()){
				db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoProdutoDR.Produto__Ide);
				db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoDR.Produto__Ide), SqlDbType.UniqueIdentifier, parameter.Produto.Ide));
			}
			// The grade filter checks only SelectedGrade.Ide, so it is applied even when no
			// product Ide is set.
			if(parameter.Produto.SelectedGrade.Ide.isNotEmpty()){
				db.where += " AND " + SqlFilter.equal(() => db.tbl.MovimentoProdutoDR.ProdutoGrade__Ide);
				db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoProdutoDR.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, parameter.Produto.SelectedGrade.Ide));
			}
			// Returned without ordering; each caller sets orderby, plus select and groupby for
			// totals, before running the query.
			return db;
		}
	}
}
