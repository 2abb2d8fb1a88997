using System.Collections.Generic;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using DAL.RelatorioDAL;
using Entity;
using Entity.Parameters.Reports.Comercial;
using Entity.Reports;
using Util.Extensions;
using Util.Enumerators;

namespace BLL.Reports
{
    public class EmprestimoMedicaoNotaRelatorioBLL
    {
        public static List<EmprestimoMedicaoNotaRelatorio> list(EmprestimoParameterMedicaoNota parameter)
        {
            EmprestimoMedicaoNotaRelatorioDAL db = new EmprestimoMedicaoNotaRelatorioDAL();
            List<string> tipo = new List<string>() { Entity.Movimento_Produto.TIPO.Emprestimo.toStringDescription() };

            db.select   = db.tbl.selectFields();
            db.join     = db.tbl.joinFields();
            // The opening parenthesis is closed only after the product-type filter at the end, so
            // the optional id filter stays inside the same grouped condition.
            db.where    = "(" + SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao) + " AND " +
                                SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status) + " AND " +
                                SqlFilter.notEqual(() => db.tbl.MovimentoEmprestimoDR.MedicaoItemDR.Status) + " AND " +
                                SqlFilter.equal(() => db.tbl.MovimentoEmprestimoDR.Tipo) + @"
                           ";
            // Parameter names come from the same column expressions used in the filters, so both
            // must change together.
            db.param    = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), System.Data.SqlDbType.VarChar, Entity.Operacao.TIPO.Venda.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoDR.Tipo), System.Data.SqlDbType.Int, MovimentoEmprestimo.TIPO.Venda.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Registro.Status.CANCELADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoDR.MedicaoItemDR.Status), System.Data.SqlDbType.Int, Registro.Status.CANCELADO.toInt())
            };

            // With no loan id, the report covers all sold, non-cancelled loan items.
            if (parameter.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(()           => db.tbl.MovimentoEmprestimoDR.Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoDR.Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Ide));
            }

            db.where   += " AND " + SqlFilter.inForString(() => db.tbl.MovimentoProdutoDR.Tipo, tipo) + ")";
            // Falls back to no ordering if the helper returns null.
            db.orderby  = SqlOrderBy.ascending(() => db.tbl.MovimentoEmprestimoDR.DataAcerto) ?? "";

            return db.listJoinOrderBy();
        }
    }
}
