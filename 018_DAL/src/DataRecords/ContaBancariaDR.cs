/*
 * Supplies the select list and INNER JOIN clauses that combine a ContaBancaria row with its
 * Filial, joined by Filial__Codigo, and its Banco, joined by Banco__Codigo.
 */
using Util.Extensions;
using System.Data.SqlClient;
using DALCore.Databases;
using Entity;
using System.Linq.Expressions;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords
{
    public class ContaBancariaDR : DALCore.DataRecords.ContaBancariaCoreDR
    {
        #region CONSULTAS

        public string selectForJoinDefault() {
            return allFields() + @", 
                      " + FilialDR.allFields() + @",
                      " + BancoDR.allFields();
        }
        
        /// <summary>
        /// Both joins are inner, so an account without a matching Filial or Banco row drops out of
        /// the result. selectForJoinDefault lists the fields of exactly these three tables.
        /// </summary>
        public string joinDefault() {
            return SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, FilialDR.TABLE_ALIAS, () => Filial__Codigo, () => FilialDR.Codigo, TABLE_ALIAS) + @"
                         " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, BancoDR.TABLE_ALIAS, () => Banco__Codigo, () => BancoDR.Codigo);
        }       
        #endregion
    }
}
