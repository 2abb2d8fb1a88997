using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Enumerators;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The Simples Nacional brackets of each annex (revenue limits, nominal rate and the amount
    /// to deduct) and the effective rate they give.
    /// </summary>
    public class TabelaSimplesNacionalBLL
    {
        /// <summary>The brackets (not deleted) of an annex, by lower limit.</summary>
        public static List<TabelaSimplesNacional> listByAnexo(int anexo)
        {
            var db = new TabelaSimplesNacionalDAL();
            db.where = SqlFilter.equal(() => db.tbl.Anexo) + " AND " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Anexo), SqlDbType.Int, anexo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
            };
            return db.list().OrderBy(i => i.LimiteInferior).ToList();
        }

        /// <summary>
        /// The bracket of the annex the twelve-month revenue falls in; the first bracket for no
        /// revenue, the last above every limit, null when the annex has no brackets.
        /// </summary>
        public static TabelaSimplesNacional getFaixa(List<TabelaSimplesNacional> faixas, decimal rbt12)
        {
            if (faixas == null || !faixas.Any()) return null;
            return faixas.FirstOrDefault(i => rbt12 >= i.LimiteInferior && rbt12 <= i.LimiteSuperior)
                ?? (rbt12 < faixas.First().LimiteInferior ? faixas.First() : faixas.Last());
        }

        /// <summary>
        /// The effective rate (percent) of a bracket for a twelve-month revenue (LC 123/2006, art.
        /// 18 §1-A): (RBT12 × nominal rate − deduction) ÷ RBT12, rounded to 2 places; with no
        /// revenue yet, the bracket's nominal rate.
        /// </summary>
        public static decimal calcAliquotaEfetiva(TabelaSimplesNacional faixa, decimal rbt12)
        {
            if (faixa == null) return 0;
            if (!rbt12.isGreaterThanZero()) return faixa.AliquotaNormal;
            decimal efetiva = ((rbt12 * faixa.AliquotaNormal / 100) - faixa.ValorReduzir) / rbt12 * 100;
            return Math.Max(0, decimal.Round(efetiva, 2, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// The automatic ISS rate of a product of the annex for the logged-in branch: the annex's
        /// effective rate for the branch's revenue of the last twelve months; 0 when the product
        /// has no annex or the annex no brackets.
        /// </summary>
        public static decimal getAliquotaIssPercAutomatico(int anexo)
        {
            if (anexo <= 0) return 0;
            var rbt12 = TabelaSimplesNacionalFaturamentoBLL.getRbt12(Login.get.Filial.Codigo, DateTime.Now);
            return calcAliquotaEfetiva(getFaixa(listByAnexo(anexo), rbt12), rbt12);
        }
    }
}
