/*
 * Totals TEF-linked card and Pix amounts for a set of cash movements, giving one row per register
 * code, register name, cash movement and TEF model. The method fills the select, join, where,
 * group by and order by text on a RelatorioTotalizadorTefDAL and adds named parameters to its
 * param list. listJoinGroupOrderBy then runs the query and maps each row through
 * buildIndexTotalizadores and fillTotalizadores. Each parameter name made by SqlFilter.get must
 * match the placeholder that SqlFilter.equal or notEqual puts in the query text for the same field
 * and suffix.
 */
using DAL;
using DAL.DataRecords.RelatorioDR.FinanceiroRelatorioDR.CaixaRelatorioDR;
using DAL.RelatorioDAL.FinanceiroRelatorioDAL.CaixaRelatorioDAL;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Models;
using Entity.Models.View.CaixaResumoDeMovimentosViewModels;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace BLL
{
    public partial class Financeiro_CaixaBLL
    {
        static Financeiro_CaixaRepository db = new Financeiro_CaixaRepository();
        public static List<RelatorioTotalizadorTefViewModel> listTotalizadoresTefByCaixaMov(IEnumerable<Guid> idesCaixaMov)
        {
            var db = new RelatorioTotalizadorTefDAL();

            // Each SUM adds a row's Valor only when its IIF condition holds, and adds 0 otherwise.
            // A debit row worth 50 whose movement type and card-administrator type both match adds
            // 50 to ValorDebito and 0 to the other two totals. Card rows must match on both types.
            // Pix only checks the movement type, so a row with no administrator can still count
            // toward ValorPix.
            db.select = $@"{SqlField.get(() => db.tbl.CaixaDR.Codigo)},
                           {SqlField.get(() => db.tbl.CaixaDR.Nome)},
                           {SqlField.get(() => db.tbl.FinanceiroCaixaMovDR.Mov_Caixa)},
                           {SqlField.get(() => db.tbl.MovimentoTefDR.ModeloTEF)},
                           SUM({SqlFunction.iif($@"{SqlFilter.equal(() => db.tbl.MovimentoFinanceiroDR.Tipo, null, "TipoCartaoDebito")} AND {SqlFilter.equal(() => db.tbl.MovimentoFinanceiroDR.AdministradoraCartaoDR.Tipo, null, "TipoCartaoDebitoAdm")}", SqlField.tableAndField(() => db.tbl.MovimentoFinanceiroDR.Valor) ?? "", "0")}) AS ValorDebito,
                           SUM({SqlFunction.iif($@"{SqlFilter.equal(() => db.tbl.MovimentoFinanceiroDR.Tipo, null, "TipoCartaoCredito")} AND {SqlFilter.equal(() => db.tbl.MovimentoFinanceiroDR.AdministradoraCartaoDR.Tipo, null, "TipoCartaoCreditoAdm")}", SqlField.tableAndField(() => db.tbl.MovimentoFinanceiroDR.Valor) ?? "", "0")}) AS ValorCredito,
                           SUM({SqlFunction.iif(SqlFilter.equal(() => db.tbl.MovimentoFinanceiroDR.Tipo, null, "TipoPix") ?? "", SqlField.tableAndField(() => db.tbl.MovimentoFinanceiroDR.Valor) ?? "", "0")}) AS ValorPix";

            // The inner joins keep only financial movements that have a TEF record. The
            // administrator is left joined, so rows without one stay in the result with a null
            // type and count as 0 in the card totals.
            db.join = $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.CaixaDR.TABLE_ALIAS, () => db.tbl.CaixaDR.Ide, () => db.tbl.FinanceiroCaixaMovDR.Caixa__Ide, db.tbl.FinanceiroCaixaMovDR.TABLE_ALIAS)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.MovimentoDR.Caixa_MovIde, () => db.tbl.FinanceiroCaixaMovDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoFinanceiroDR.TABLE_ALIAS, () => db.tbl.MovimentoFinanceiroDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoTefDR.TABLE_ALIAS, () => db.tbl.MovimentoTefDR.Movimento_Financeiro__Ide, () => db.tbl.MovimentoFinanceiroDR.Ide)}
                         {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, db.tbl.MovimentoFinanceiroDR.AdministradoraCartaoDR.TABLE_ALIAS, () => db.tbl.MovimentoFinanceiroDR.AdministradoraCartao__Ide, () => db.tbl.MovimentoFinanceiroDR.AdministradoraCartaoDR.Ide)}";


            // Limits rows to the given cash-movement ids. Each filter's value is bound by name
            // through the parameters added below.
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.FinanceiroCaixaMovDR.Ide, idesCaixaMov)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND
                          {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND
                          {SqlFilter.notEqual(() => db.tbl.MovimentoFinanceiroDR.Status)}";

            // The parameters are appended to the DAL's own list instead of replacing it, so any
            // parameters it already holds, such as those from inForGuid, may remain.
            var lSqlDbParameter = db.param;
            // Movement Tipo appears in three conditions, so the third argument
            // ("TipoCartaoDebito", "TipoCartaoCredito", "TipoPix") makes each parameter name
            // unique. The same suffix must be used in the select text.
            var listParams = new List<SqlParameter> {
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.MovimentoFinanceiroDR.Tipo, null, "TipoCartaoDebito"), System.Data.SqlDbType.VarChar, Entity.Financeiro_Conta.TIPO.TipoCartaoDebito.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.MovimentoFinanceiroDR.AdministradoraCartaoDR.Tipo, null, "TipoCartaoDebitoAdm"), System.Data.SqlDbType.VarChar, Entity.AdministradoraCartao.TIPO_CARTAO.TipoCartaoDebitoAdm.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.MovimentoFinanceiroDR.Tipo, null, "TipoCartaoCredito"), System.Data.SqlDbType.VarChar, Entity.Financeiro_Conta.TIPO.TipoCartaoDebito.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.MovimentoFinanceiroDR.AdministradoraCartaoDR.Tipo, null, "TipoCartaoCreditoAdm"), System.Data.SqlDbType.VarChar, Entity.AdministradoraCartao.TIPO_CARTAO.TipoCartaoCreditoAdm.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.MovimentoFinanceiroDR.Tipo, null, "TipoPix"), System.Data.SqlDbType.VarChar, Entity.Financeiro_Conta.TIPO.TipoPix.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.MovimentoDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Nenhum.toInt()),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.MovimentoDR.Efetivado), System.Data.SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.MovimentoDR.Desefetivado), System.Data.SqlDbType.Bit, false),                                SqlDbParameter.create(SqlFilter.get(()=>db.tbl.MovimentoFinanceiroDR.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.Nenhum.toInt()),
            };
            lSqlDbParameter.AddRange(listParams);

            // The group by lists exactly the four columns in the select that are not aggregated,
            // which SQL requires alongside the SUMs.
            db.groupby = $@"{SqlField.tableAndField(() => db.tbl.CaixaDR.Codigo)},
                            {SqlField.tableAndField(() => db.tbl.CaixaDR.Nome)},
                            {SqlField.tableAndField(() => db.tbl.FinanceiroCaixaMovDR.Mov_Caixa)},
                            {SqlField.tableAndField(() => db.tbl.MovimentoTefDR.ModeloTEF)}";

            // Orders by register code, then cash movement, then TEF model, all ascending, so rows
            // for one register come out together.
            db.orderby = $"{SqlField.asTableAndField(() => db.tbl.CaixaDR.Codigo)} ASC, {SqlField.asTableAndField(() => db.tbl.FinanceiroCaixaMovDR.Mov_Caixa)} ASC, {SqlField.asTableAndField(() => db.tbl.MovimentoTefDR.ModeloTEF)} ASC";

            // The index builder is passed alongside the fill method so that fillTotalizadores can
            // read the grouped columns and the ValorDebito, ValorCredito and ValorPix aliases from
            // each row.
            return db.listJoinGroupOrderBy<RelatorioTotalizadorTefViewModel>(db.tbl.buildIndexTotalizadores, db.tbl.fillTotalizadores);
        }
    }
}
