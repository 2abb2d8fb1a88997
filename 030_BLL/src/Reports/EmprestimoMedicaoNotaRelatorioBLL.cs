/*
 * Builds and runs the loan measurement report query by filling the DAL object's select, join,
 * where, parameter and order-by parts and then calling listJoinOrderBy. The where clause keeps
 * loan-out and loan-in movements whose movement and measurement item are not cancelled and whose
 * loan type is measurement. It can narrow the rows to one loan id, and it always limits product
 * movement types to the entry/exit type list.
 */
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
            // These type strings are used only by the product movement type filter appended last.
            List<string> tipo = Entity.Movimento_Produto.listTipoEntradaSaida();

            db.select   = db.tbl.selectFields();
            db.join     = db.tbl.joinFields();
            // The parenthesis opened here is closed only by the type filter appended after the
            // optional id condition, so the where text is unbalanced until the end of the method.
            // The equal and notEqual fragments carry no values; each value comes from the
            // parameter created below from the same field expression.
            db.where    = "(" + SqlFilter.inForString(() => db.tbl.MovimentoDR.Tipo_Operacao, new List<string> { Entity.Operacao.TIPO.EMPRESTIMO_SAIDA.toStringDescription(), Entity.Operacao.TIPO.EMPRESTIMO_ENTRADA.toStringDescription() }) + " AND " +
                                SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status) + " AND " +
                                SqlFilter.notEqual(() => db.tbl.MovimentoEmprestimoDR.MedicaoItemDR.Status) + " AND " +
                                SqlFilter.equal(() => db.tbl.MovimentoEmprestimoDR.Tipo) + @"
                           ";
            // Both status parameters use the cancelled value, so the two notEqual conditions drop
            // cancelled movements and cancelled measurement items.
            db.param    = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoDR.Tipo), System.Data.SqlDbType.Int, MovimentoEmprestimo.TIPO.MEDICAO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Registro.Status.CANCELADO.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoDR.MedicaoItemDR.Status), System.Data.SqlDbType.Int, Registro.Status.CANCELADO.toInt())
            };

            // With no id, the report covers the items of every measurement not cancelled.
            if (parameter.Ide.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(()           => db.tbl.MovimentoEmprestimoDR.Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoEmprestimoDR.Ide), System.Data.SqlDbType.UniqueIdentifier, parameter.Ide));
            }

            // This must stay the final fragment because it adds the closing parenthesis for the
            // whole condition group.
            db.where   += " AND " + SqlFilter.inForString(() => db.tbl.MovimentoProdutoDR.Tipo, tipo) + ")";
            // A null order-by result is replaced by an empty string.
            db.orderby  = SqlOrderBy.ascending(() => db.tbl.MovimentoEmprestimoDR.DataAcerto) ?? "";

            return db.listJoinOrderBy();
        }
    }
}
