/*
 * Narrows a movement query by appending AND clauses to the DAL's where text and adding matching
 * parameters to its parameter list. Each helper can add nothing, one condition or two, and the
 * caller runs them in turn on the same MovimentoDAL. The where string and the parameter list are
 * shared state, so every condition added must come with the parameters its placeholders name.
 */
using System;
using System.Data;
using Util;
using Entity;
using DAL;
using DALCore.Databases.SqlRecords;
using DAL.DataRecords;
using System.Security;
using Util.Extensions;
using Util.Collections;
using DALCore.Databases;
using System.Linq.Expressions;
using Enumerators = Util.Enumerators;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Picks the date column and bound handling by date type, then by which ends of the period
        /// are set; a default date counts as unset, so with both unset nothing is added.
        /// </summary>
        private static void filterDatas(MovimentoDAL db, Enumerators.TipoData tipoData,
            DateRangeVr periodo)
        {
            // Registration dates are widened to whole days: the start drops its time part and the
            // end is pushed to end of day, so a start at 14:30 still matches rows from 00:00 that
            // day.
            if (tipoData.Equals(Enumerators.TipoData.DATA_CADASTRO))
            {
                if (periodo.StartDate.isNotDefaultDate() && periodo.EndDate.isNotDefaultDate())
                {
                    // The IN and FN suffixes passed to get below keep the two bound parameters of
                    // this between condition apart.
                    db.where += $" AND " + SqlFilter.between<int>(() => db.tbl.Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), SqlDbType.DateTime, periodo.StartDate.Date));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), SqlDbType.DateTime, periodo.EndDate.endOfDay()));
                }
                else if (periodo.StartDate.isNotDefaultDate())
                {
                    // Only a start date: an open-ended lower bound, at midnight of that day.
                    db.where += $" AND " + SqlFilter.greaterEqual<int>(() => db.tbl.Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data), SqlDbType.DateTime, periodo.StartDate.Date));
                }
                else if (periodo.EndDate.isNotDefaultDate())
                {
                    // Only an end date: an open-ended upper bound, stretched to end of day as
                    // above.
                    db.where += $" AND " + SqlFilter.lessEqual<int>(() => db.tbl.Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data), SqlDbType.DateTime, periodo.EndDate.endOfDay()));
                }
            }
            else if (tipoData.Equals(Enumerators.TipoData.DATA_CONCILIACAO))
            {
                // Here the period values go in as given, time part included, with no day widening,
                // and they are compared against the same Data column as the registration branch.
                if (periodo.StartDate.isNotDefaultDate() && periodo.EndDate.isNotDefaultDate())
                {
                    db.where += $" AND " + SqlFilter.between<int>(() => db.tbl.Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "IN"), SqlDbType.DateTime, periodo.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data, "FN"), SqlDbType.DateTime, periodo.EndDate));
                }
                else if (periodo.StartDate.isNotDefaultDate())
                {
                    db.where += $" AND " + SqlFilter.greaterEqual<int>(() => db.tbl.Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data), SqlDbType.DateTime, periodo.StartDate));
                }
                else if (periodo.EndDate.isNotDefaultDate())
                {
                    db.where += $" AND " + SqlFilter.lessEqual<int>(() => db.tbl.Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Data), SqlDbType.DateTime, periodo.EndDate));
                }
            }
            else if (tipoData.Equals(Enumerators.TipoData.DATA_EFETIVACAO))
            {
                // Effective-date filtering uses the Efetivado_Data column with the period values
                // as given.
                if (periodo.StartDate.isNotDefaultDate() && periodo.EndDate.isNotDefaultDate())
                {
                    db.where += $" AND " + SqlFilter.between<int>(() => db.tbl.Efetivado_Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado_Data, "IN"), SqlDbType.DateTime, periodo.StartDate));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado_Data, "FN"), SqlDbType.DateTime, periodo.EndDate));
                }
                else if (periodo.StartDate.isNotDefaultDate())
                {
                    db.where += $" AND " + SqlFilter.greaterEqual<int>(() => db.tbl.Efetivado_Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado_Data), SqlDbType.DateTime, periodo.StartDate));
                }
                else if (periodo.EndDate.isNotDefaultDate())
                {
                    db.where += $" AND " + SqlFilter.lessEqual<int>(() => db.tbl.Efetivado_Data);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado_Data), SqlDbType.DateTime, periodo.EndDate));
                }
            }
        }
        /// <summary>
        /// Adds an operation code equality condition; a code of zero or less means no filter.
        /// </summary>
        private static void filterOperacao(MovimentoDAL db, int codigoOperacao)
        {
            if (codigoOperacao.isLessThanEqualToZero()) return;
            db.where += $" AND " + SqlFilter.equal<int>(() => db.tbl.Operacao__Codigo);
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Operacao__Codigo), SqlDbType.Int, codigoOperacao));
        }
        /// <summary>
        /// Adds a status equality condition; a status of zero or less means no filter.
        /// </summary>
        private static void filterSituacao(MovimentoDAL db, int situacao)
        {
            if (situacao.isLessThanEqualToZero()) return;
            db.where += $" AND " + SqlFilter.equal<int>(() => db.tbl.SituacaoMovimento);
            db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.SituacaoMovimento), SqlDbType.Int, situacao));
        }
        private static void filterTipoBuscaMovimento(MovimentoDAL db, Movimento.TIPO_BUSCA_MOVIMENTO tipo)
        {
            if (tipo.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.TODOS)) return;
            if (tipo.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.EFETIVADOS))
            {
                // Both flag tests sit in parentheses so they join the rest of the where text as a
                // single condition: effected and not later reversed.
                db.where += $" AND ({SqlFilter.equal<int>(() => db.tbl.Efetivado)} AND {SqlFilter.equal<int>(() => db.tbl.Desefetivado)})";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado), SqlDbType.Bit, true));
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Desefetivado), SqlDbType.Bit, false));
            }
            else if (tipo.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.PENDENTES))
            {
                // Pending means not yet effected; the Desefetivado flag is not checked.
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.Efetivado)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Efetivado), SqlDbType.Bit, false));
            }
            else if (tipo.Equals(Movimento.TIPO_BUSCA_MOVIMENTO.DESEFETIVADO))
            {
                // Only the reversal flag is tested; Efetivado is left unchecked.
                db.where += $" AND {SqlFilter.equal<int>(() => db.tbl.Desefetivado)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Desefetivado), SqlDbType.Bit, true));
            }
        }
    }
}
