using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The branch's monthly revenue (products and services), whose last twelve months (RBT12) set
    /// the Simples Nacional bracket of the automatic ISS rate.
    /// </summary>
    public class TabelaSimplesNacionalFaturamentoBLL
    {
        /// <summary>The first day of each of the twelve months before the month of data.</summary>
        public static List<DateTime> mesesRbt12(DateTime data)
        {
            var inicioMes = new DateTime(data.Year, data.Month, 1);
            return Enumerable.Range(1, 12).Select(i => inicioMes.AddMonths(-i)).OrderBy(i => i).ToList();
        }

        /// <summary>
        /// The revenue records (not deleted) of the branch in the twelve months before the month
        /// of data, one per month at most (the last changed when a month has several).
        /// </summary>
        public static List<TabelaSimplesNacionalFaturamento> listRbt12(int filial, DateTime data)
        {
            var meses = mesesRbt12(data);
            var db = new TabelaSimplesNacionalFaturamentoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Filial__Codigo) + " AND " +
                       SqlFilter.between(() => db.tbl.Data, null, "IN", "FN") + " AND " +
                       SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, meses.First()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, meses.Last().AddMonths(1).AddSeconds(-1)),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.list()
                     .GroupBy(i => new { i.Data.Year, i.Data.Month })
                     .Select(g => g.OrderByDescending(i => i.DataAlteracao).First())
                     .OrderBy(i => i.Data)
                     .ToList();
        }

        /// <summary>The revenue of the twelve months before the month of data (RBT12).</summary>
        public static decimal getRbt12(int filial, DateTime data) => listRbt12(filial, data).Sum(i => i.calcFaturamentoTotal);

        /// <summary>
        /// Whether the logged-in branch still has to inform the revenue of some of the twelve
        /// months before the current one: without them the RBT12, and so the automatic ISS rate,
        /// would be wrong.
        /// </summary>
        public static bool verifyFaturamentoPendente()
        {
            var informados = listRbt12(Login.get.Filial.Codigo, DateTime.Now).Select(i => new DateTime(i.Data.Year, i.Data.Month, 1)).ToList();
            return mesesRbt12(DateTime.Now).Any(mes => !informados.Contains(mes));
        }

        /// <summary>
        /// Saves the revenue of a month of the branch (one record per month: an existing one of
        /// the same month is updated); the total is the products' plus the services'.
        /// </summary>
        public static void save(TabelaSimplesNacionalFaturamento obj)
        {
            if (obj.Filial__Codigo.isZero()) obj.Filial__Codigo = Login.get.Filial.Codigo;
            if (obj.FaturamentoProduto < 0 || obj.FaturamentoServico < 0) throw new ExceptionFP("O faturamento não pode ser negativo.");
            obj.Data = new DateTime(obj.Data.Year, obj.Data.Month, 1);
            obj.FaturamentoTotal = obj.calcFaturamentoTotal;
            obj.DataAlteracao = DateTime.Now;

            var existente = listRbt12(obj.Filial__Codigo, obj.Data.AddMonths(1)).FirstOrDefault(i => i.Data.Year.Equals(obj.Data.Year) && i.Data.Month.Equals(obj.Data.Month));
            var db = new TabelaSimplesNacionalFaturamentoDAL();
            if (existente == null)
            {
                obj.Ide = obj.Ide.genGuidIfEmpty();
                db.insert(obj);
            }
            else
            {
                obj.Ide = existente.Ide;
                db.update(obj);
            }
        }
    }
}
