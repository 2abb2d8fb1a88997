/*
 * Builds the column list and INNER JOIN text that attach each ContaBancariaCarteira row to its
 * ContaBancaria through ContaBancaria__Ide.
 */
using Util.Extensions;
using System.Data.SqlClient;
using DALCore.Databases;
using Entity;
using DALCore.Databases.SqlRecords;

namespace DAL.DataRecords
{
    public class ContaBancariaCarteiraDR : DALCore.DataRecords.ContaBancariaCarteiraCoreDR
    {       
        public string selectDefaultJoin() => allFields() + ", " + ContaBancariaDR.allFields();

        /// <summary>
        /// A null join result becomes an empty string, so callers never receive null.
        /// </summary>
        public string joinDefault() => SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, ContaBancariaDR.TABLE_ALIAS, () => ContaBancaria__Ide, () => ContaBancariaDR.Ide, TABLE_ALIAS ) ?? "";


    }
}
