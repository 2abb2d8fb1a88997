using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;
using DAL;
using Entity;
using DAL.DataRecords;
using DAL.Repositorys;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore;

namespace BLL {
    public partial class Financeiro_CaixaBLL  {

        /// <summary>
        /// Returns the Data of the row that db.getOrderBy() yields after the filial, caixa and date
        /// filters are applied. With datafn, only days from data through the end of datafn are
        /// considered; without it, anything on or before data's date.
        /// </summary>
        public static DateTime getLastDataMovimentoCaixa(int filial, int caixa, DateTime data, DateTime? datafn = null) {

            var db = new DAL.Financeiro_CaixaDAL();

            // prepara a consulta
            createDalForLastDataMovimentoCaixa(db, filial, caixa, data, datafn);

            // verifica se a data final está preenchida
            if (datafn.HasValue) { 
                // Same Data column as the else branch, so the between filter needs two parameters
                // told apart by the "IN" and "FN" suffixes.
                db.where += " AND " + SqlFilter.between<int>(() => db.tbl.Data);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), SqlDbType.DateTime, data.Date));
                // endOfDay keeps movements made later on the final day; passing datafn unchanged
                // would drop them whenever it carries no time.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), SqlDbType.DateTime, datafn.Value.endOfDay()));
            } else {
                db.where += " AND " + SqlFilter.lessEqual<int>(() => db.tbl.Data);
                // data.Date is midnight, so with less-or-equal the same day counts only for
                // movements stamped exactly at 00:00.
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data), SqlDbType.DateTime, data.Date));
            }


            var data_retorno = db.getOrderBy();
            return data_retorno.Data;
        }

        /// <summary>
        /// Método substituído pelo getSaldoFinal(). Necessita refatorar as referências.
        /// </summary>
        [Obsolete("Método substituído pelo getSaldoFinal(). Necessita refatorar as referências.")]
        public static Financeiro_Caixa old_getSaldoFinal(int filial, int caixa, DateTime data, DAL.Repositorys.UnitOfWork unitOfWork = null, string tipo=null) {
            // The calendar day of data, the branch and register, the manual openings only (no
            // Caixa_MovIde) and optionally one kind of movement, summed into one entry: the same
            // filters getSaldoFinalCaixaContinuo applies. The unit of work shares the one
            // connection, so the sum also sees the entries written in its transaction.
            return getSaldoFinalCaixaContinuo(filial, caixa, data, tipo ?? "");
        }

        /// <summary>
        /// The between runs from midnight of data to its endOfDay, so it covers the whole day.
        /// Passing null for tipo may not behave like "", depending on isNotEmpty.
        /// </summary>
        private static void createDalForSaldoFinal(DAL.Financeiro_CaixaDAL db, int filial, int caixa, DateTime data, string tipo = "") {
            // filial e caixa
            db.where = SqlFilter.equal<int>(() => db.tbl.Filial__Codigo) + " AND " +
                                SqlFilter.equal<int>(() => db.tbl.Caixa__Codigo) + " AND " +
                                SqlFilter.between<int>(() => db.tbl.Data);

            // Parameter names come from SqlFilter.get on the same columns used in where, so both
            // must stay in step.
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Filial__Codigo), SqlDbType.Int, filial),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Caixa__Codigo), SqlDbType.Int, caixa),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN" ), SqlDbType.DateTime, data.Date),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), SqlDbType.DateTime, data.endOfDay()),
            };

            // tipo de movimento
            if (tipo.isNotEmpty()) {
                db.where +=  " AND " + SqlFilter.equal<int>(() => db.tbl.Tipo_Movimentacao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Tipo_Movimentacao), SqlDbType.VarChar, tipo));
            }

        }

    }
}
