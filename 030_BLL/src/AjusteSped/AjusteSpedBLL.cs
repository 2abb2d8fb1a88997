/*
 * Builds the shared SQL pieces used to list and remap code values on the product lines of incoming
 * movements. A caller gets a DAL object from createDalForListMovimentoEntradaBetweenDate, with the
 * movement-to-product join and the base filters already set, then adds its own select, filters and
 * grouping. getPeriodo always runs after the where text and parameter list exist, because it
 * appends to both. Subclasses supply the field itself through getFields and updateFields.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using Util.Collections;
using Util.Enumerators;
using Util.Extensions;

namespace BLL.AjusteSped
{
    public abstract class AjusteSpedBLL
    {

        public abstract ObservableCollection<FromToCollection> getFields(DateRangeVr periodo, int sequencia);
        public abstract void updateFields(ObservableCollection<FromToCollection> fromTo, DateRangeVr periodo, int sequencia);

        /// <summary>
        /// Adds a date range only when periodo is given and both of its dates are set; otherwise
        /// the query spans all dates. The where text must already be non-empty, since the clause
        /// begins with AND, and db.param must already be a list. The logged-in user's setting picks
        /// the column: the invoice emission date, the receipt date, or, for any other setting, the
        /// movement's own date.
        /// </summary>
        public static void getPeriodo(AjusteSpedDAL db, DateRangeVr periodo)
        {
            if (periodo != null && periodo.StartDate.isNotDefaultDate() && periodo.EndDate.isNotDefaultDate())
            {
                if (Login.get.FiltroEntradasSpedSintegra.Equals(Movimento.FiltroDataEntradaSpedSintegraEnumerator.NotaEntradaEmissao))
                {

                    db.@where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Nota_Entrada_Emissao, aliasForDataIN: "IN", aliasForDataFN: "FN");

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Nota_Entrada_Emissao, "IN"), SqlDbType.DateTime, periodo.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Nota_Entrada_Emissao, "FN"), SqlDbType.DateTime, periodo.EndDate));

                }
                else if (Login.get.FiltroEntradasSpedSintegra.Equals(Movimento.FiltroDataEntradaSpedSintegraEnumerator.NotaEntradaRecebimento))
                {
                    db.@where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.NotaEntradaRecebimento, aliasForDataIN: "IN", aliasForDataFN: "FN");

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NotaEntradaRecebimento, "IN"), SqlDbType.DateTime, periodo.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.NotaEntradaRecebimento, "FN"), SqlDbType.DateTime, periodo.EndDate));
                }
                else
                {
                    // This branch uses the EntradaIN and EntradaFN aliases, while the branches
                    // above use IN and FN. The between clause and its two parameters must use the
                    // same alias, or the query names a parameter that was never added.
                    db.@where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.MovimentoDR.Data, aliasForDataIN: "EntradaIN", aliasForDataFN: "EntradaFN");
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "EntradaIN"), SqlDbType.DateTime, periodo.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Data, "EntradaFN"), SqlDbType.DateTime, periodo.EndDate));
                }
            }
        }

        public static AjusteSpedDAL createDalForListMovimentoEntradaBetweenDate(DateRangeVr periodo)
        {
            AjusteSpedDAL db = new AjusteSpedDAL();

            createJoin(db);

            // The base filters are entry movements of the logged-in branch, with Desefetivado
            // false and a status other than deleted. The where text is assigned here rather than
            // appended, so it has to be set before getPeriodo adds to it.
            db.where = SqlFilter.equal(() => db.tbl.MovimentoDR.Tipo) + " AND\r\n                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Filial__Codigo) + " AND \r\n                          " + SqlFilter.equal(() => db.tbl.MovimentoDR.Desefetivado) + " AND\r\n                          " + SqlFilter.notEqual(() => db.tbl.MovimentoDR.Status) + " ";

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Tipo), SqlDbType.VarChar, Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Filial__Codigo), SqlDbType.Int, Login.get.Filial.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Desefetivado), SqlDbType.Bit, false),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.MovimentoDR.Status), SqlDbType.Int, Registro.Status.EXCLUIDO.toInt())
            };

            getPeriodo(db, periodo);

            return db;
        }

        public static void createJoin(AjusteSpedDAL db)
        {
            // Inner-joins each product line to its movement on Movimento__Ide = Ide, so only
            // movements that have at least one product line take part. A null join result becomes
            // an empty string.
            db.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, db.tbl.MovimentoDR.TABLE_ALIAS, () => db.tbl.Movimento_ProdutoDR.Movimento__Ide, () => db.tbl.MovimentoDR.Ide, db.tbl.Movimento_ProdutoDR.TABLE_ALIAS) ?? "";
        }
    }
}
