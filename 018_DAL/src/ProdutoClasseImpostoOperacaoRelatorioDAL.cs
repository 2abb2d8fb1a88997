/*
 * Reads ProdutoClasseImpostoOperacaoRelatorio report rows using the inherited select, join, where,
 * orderby and param members. buildIndexForClasseOperacaoAndUfs runs once on the reader before the
 * loop, and then FillClasseOperacaoAndUfs turns each row into one report entry in orderby order.
 * With no matches, the result is an empty list.
 */
using DALCore.Databases;
using DAL.DataRecords;
using DALCore.DataRecords;
using System.Collections.Generic;
using Entity.Reports;
using System.Linq;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;

namespace DAL
{
    public class ProdutoClasseImpostoOperacaoRelatorioDAL : DbRepository<ProdutoClasseImpostoOperacaoRelatorio, ProdutoClasseImpostoOperacaoRelatorioDR>
    {
        /// <summary>
        /// All four clauses are always emitted, so where and orderby must be non-empty for valid
        /// SQL. Every row becomes its own entry and repeated keys are not merged.
        /// </summary>
        public List<ProdutoClasseImpostoOperacaoRelatorio> listAndJoinClasseOperacaoAndUfs()
        {
            var list = new List<ProdutoClasseImpostoOperacaoRelatorio>();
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
                        tbl.buildIndexForClasseOperacaoAndUfs(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.FillClasseOperacaoAndUfs(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
    }
}
