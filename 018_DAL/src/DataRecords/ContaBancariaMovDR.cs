/*
 * Pairs ContaBancariaMov columns with ContaBancaria columns and joins the two tables on
 * ContaBancaria__Ide.
 */
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;
using DALCore.Databases;
using Entity;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords
{
    public class ContaBancariaMovDR : DALCore.DataRecords.ContaBancariaMovCoreDR
    {
        /// <summary>
        /// Nothing in this class assigns it, so it stays null until a caller sets it.
        /// </summary>
        public Financeiro_Caixa_LinkDR FinanceiroCaixaLinkDR;

        public string allFieldsJoin() {
            return allFields() + ", " + ContaBancariaDR.allFields();
        }

        /// <summary>
        /// Inner join, so movements with no matching account are excluded; a null join text comes
        /// back as an empty string.
        /// </summary>
        public string joinDefault() => SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, ContaBancariaDR.TABLE_ALIAS, () => ContaBancaria__Ide, () => ContaBancariaDR.Ide, TABLE_ALIAS) ?? "";      
    }
}
