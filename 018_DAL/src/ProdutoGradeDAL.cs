/*
 * Lists ProdutoGrade rows joined with the EstoqueAtual data, one page at a time, using the
 * inherited select, join, where, orderby, skip, take and param members.
 * buildIndexJoinWithEstoqueAtual runs once on the reader, and fillJoinWithEstoqueAtual maps each
 * row.
 */
using DALCore.Databases;
using System.Collections.Generic;
using Entity;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;

namespace DAL
{
    public class ProdutoGradeDAL : DbRepository<ProdutoGrade, ProdutoGradeDR>
    {
        #region Read
        /// <summary>
        /// The text from SqlFunction.getPagination(skip, take) comes after ORDER BY, so the page is
        /// cut from rows already sorted by orderby. An empty page gives an empty list.
        /// </summary>
        public List<ProdutoGrade> listJoinWithEstoqueAtual()
        {
            var list = new List<ProdutoGrade>();
            try
            {
                var sql = @"SELECT " + select + @" 
                    FROM " + join + @"
                    WHERE " + where + @"
                    ORDER BY " + orderby + @"
                    " + SqlFunction.getPagination(skip, take);
                using(SqlDataReader reader = db.executeQuery(sql, param.ToArray()))
                {
                    if (reader.HasRows)
                    {
                        tbl.buildIndexJoinWithEstoqueAtual(reader);
                        while (reader.Read())
                        {
                            list.Add(tbl.fillJoinWithEstoqueAtual(reader));
                        }
                    }
                }
            }
            catch { throw; }
            return list;
        }
        #endregion
    }
}
