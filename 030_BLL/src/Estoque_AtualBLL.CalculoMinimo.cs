/*
 * Sets each product's minimum and ideal stock from its sales rate over a date range. The method
 * runs one parameterised query over sale lines joined to their movement, groups the lines by
 * product and variant, and then updates each group's stock row at the logged-in branch inside a
 * single DbHelper transaction. Login.get supplies both the branch and the sync-bridge flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    public partial class Estoque_AtualBLL
    {
        /// <summary>
        /// Minimum and ideal stock from the posted (not reversed) sales of the period in the logged-in branch,
        /// their cancelled items and the lines cancelled with them or removed (listTiposCancelados) left out:
        /// the average daily sale times the days of cover asked (diasMinimo, diasIdeal), for the
        /// product given or every product sold in the period (one transaction). Returns how many
        /// stocks were set.
        /// </summary>
        public static int calcularEstoqueMinimoIdealTransaction(DateRangeVr periodo, decimal diasMinimo, decimal diasIdeal, Produto produto = null)
        {
            periodo.isValidRange();
            var db = new Movimento_ProdutoDAL();
            db.select = db.tbl.allFields();
            db.join = $"{db.tbl.TABLE_ALIAS} {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento__Ide, () => db.tbl.MovimentoDR.Ide)}";
            // Each excluded line type gets its own parameter suffixed by its index n, so these
            // filters and the AddRange below must enumerate listTiposCancelados in the same order.
            db.where = $@"{SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo_Operacao)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Efetivado)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado)} AND {SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)} AND {SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status)} AND {SqlFilter.between(() => db.tbl.Data_Lancamento)} AND
                          {string.Join(" AND ", Movimento_Produto.listTiposCancelados().Select((t, n) => SqlFilter.notEqual(() => db.tbl.Tipo, null, n.ToString())))}";
            // The end bound is the last tick of the end day, so sales at any time on that day are
            // included.
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo_Operacao), SqlDbType.VarChar, Operacao.TIPO.VENDA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Efetivado), SqlDbType.Bit, true),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Lancamento, "IN"), SqlDbType.DateTime, periodo.StartDate.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Lancamento, "FN"), SqlDbType.DateTime, periodo.EndDate.Date.AddDays(1).AddTicks(-1))
            };
            db.param.AddRange(Movimento_Produto.listTiposCancelados().Select((t, n) => SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo, null, n.ToString()), SqlDbType.VarChar, t)));
            if (produto != null)
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Produto__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, produto.Ide));
            }
            // Counts both ends of the range, so a one-day period gives 1 and the division below
            // never divides by zero; a range from the 1st to the 30th gives 30.
            decimal dias = (periodo.EndDate.Date - periodo.StartDate.Date).Days + 1;
            // The query runs before the transaction opens. Grouping by product and variant gives
            // each variant its own daily average.
            var vendas = db.listJoin(dr => db.tbl.buildIndex(dr), db.tbl.fill).GroupBy(i => new { i.Produto__Ide, i.ProdutoGrade__Ide }).ToList();
            try
            {
                DbHelper.instance.BeginTransaction();
                foreach (var venda in vendas)
                {
                    var estoque = get(Login.get.Filial.Codigo, venda.Key.Produto__Ide, venda.Key.ProdutoGrade__Ide);
                    // A group with no stock row at this branch is skipped but still counted in the
                    // returned total.
                    if (estoque == null || estoque.Ide.isEmpty()) continue;
                    // Worked example: 60 units sold over 30 days gives 2 per day, so diasMinimo 7
                    // sets a minimum of 14 and diasIdeal 15 sets an ideal of 30.
                    decimal mediaDiaria = venda.Sum(i => i.Qtde) / dias;
                    estoque.Estoque_Minimo = Math.Round(mediaDiaria * diasMinimo, 4);
                    estoque.Estoque_Ideal = Math.Round(mediaDiaria * diasIdeal, 4);
                    // Under the sync bridge, the change date is left as it arrived.
                    if (!Login.get.IsSyncBridge) estoque.Data_Alteracao = DateTime.Now;
                    new Estoque_AtualDAL().update(estoque);
                }
                DbHelper.instance.Commit();
            }
            catch
            {
                // Rolling back here means no stock row keeps a new value when any update fails;
                // the exception still reaches the caller.
                DbHelper.instance.Rollback();
                throw;
            }
            return vendas.Count;
        }
    }
}
