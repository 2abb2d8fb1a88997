/*
 * Adds read queries for Movimento_Financeiro that build SQL from the inherited select, field,
 * join, where, groupby, orderby and param members, so callers must set these before calling. Every
 * method runs its statement through db and returns an empty list when the reader has no rows.
 * Otherwise it calls one tbl buildIndex method on the reader before the row loop, then the
 * matching fill method once per row.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Collections.Generic;
using DAL.DataRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL
{
    public class Movimento_FinanceiroDAL : DbRepository<Movimento_Financeiro, Movimento_FinanceiroDR>
    {

        /// <summary>
        /// Selects the inherited field text from the bare table alias, with no join, and maps each
        /// row to a Financeiro_Conta through fillIde instead of to a Movimento_Financeiro.
        /// </summary>
        public List<Financeiro_Conta> listOnlyIdes()
        {
            var list = new List<Financeiro_Conta>();
            try
            {
                var sql = @"SELECT "+ field + @"
                    FROM "+ tbl.TABLE_ALIAS + " WHERE "+ where;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexIde(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillIde(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }

        /// <summary>
        /// Emits WHERE and ORDER BY unconditionally, so where and orderby must both be non-empty
        /// for the SQL to parse. Rows are mapped by the FormaPagamento index and fill pair, in
        /// orderby order.
        /// </summary>
        public List<Movimento_Financeiro> listJoinFormaPagamento()
        {
            var list = new List<Movimento_Financeiro>();
            try
            {
                var sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where + @"
                    ORDER BY " + orderby;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexJoinFormaPagamento(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillJoinFormaPagamento(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Aggregating query in which WHERE filters before GROUP BY and ORDER BY sorts the groups.
        /// groupby and orderby must both be set because both keywords are always written, and each
        /// returned entity stands for one group rather than one movement.
        /// </summary>
        public List<Movimento_Financeiro> listResumoFormaPagamentoByCaixaMov()
        {
            var list = new List<Movimento_Financeiro>();
            try
            {
                var sql = @"SELECT " + select + @"
                    FROM " + join + " WHERE " + where + " GROUP BY " + groupby + " ORDER BY " + orderby;
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexResumoFormaPagamentoByCaixaMov(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillResumoFormaPagamentoByCaixaMov(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        /// <summary>
        /// Same clause layout as listJoinFormaPagamento but mapped by the JoinFull pair. It has no
        /// try block, so exceptions reach the caller just as they do from the other methods, whose
        /// catch blocks only rethrow.
        /// </summary>
        public List<Movimento_Financeiro> listJoinFull()
        {
            var list = new List<Movimento_Financeiro>();
            var sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where + @"
                    ORDER BY " + orderby;
            using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
            {
                if (reader.HasRows)
                {
                    tbl.buildIndexJoinFull(reader);
                    while (reader.Read())
                    {
                        list.Add(tbl.fillJoinFull(reader));
                    }
                }
            }
            return list;
        }
    }
}
