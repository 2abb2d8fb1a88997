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
	/// <summary>
	/// Report query for settled loan movements: excludes cancelled rows, keeps only settlement-type
	/// movements within the date range, optionally filtered to one customer.
	/// </summary>
	public class EmprestimoMedicaoRelatorioBLL{
		public static List<Entity.Reports.EmprestimoMedicaoRelatorio> list(EmprestimoParameterMedicao parameter){
			var db = new EmprestimoMedicaoRelatorioDAL();
			db.select = db.tbl.selectFields();
			db.join = db.tbl.joinFields();
			// Filter text and parameter list are built separately; each parameter name comes from
			// the same SqlFilter.get expression so it matches the placeholder in the WHERE text.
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
			// Customer filter is applied only when an Ide is set; otherwise all customers are
			// listed.
			if(parameter.Cliente.Ide.isNotEmpty()){
                db.where += " AND "+SqlFilter.equal(() =>db.tbl.MovimentoEmprestimoDR.PessoaMedicao__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoDR.PessoaMedicao__Ide), SqlDbType.UniqueIdentifier, parameter.Cliente.Ide));
			}
            // Falls back to an empty ORDER BY when ascending returns null.
            db.orderby = SqlOrderBy.ascending(()=> db.tbl.MovimentoEmprestimoDR.Sequencia)?? "";
			return db.listJoinOrderBy();
		}
	}
}
