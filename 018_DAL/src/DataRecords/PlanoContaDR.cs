/*
 * Extends the PlanoConta1 record into a three-level hierarchy. Its join reader chains into
 * PlanoConta2DR, and a select and join pair left-joins PlanoConta2 and PlanoConta3.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DAL.DataRecords
{
    public class PlanoContaDR : DALCore.DataRecords.PlanoConta1CoreDR
    {
        #region RELATORIOS JOIN        
        /// <summary>
        /// Passes the same alias on to PlanoConta2DR.buildIndexJoin, so both levels look up columns
        /// with it; fillJoin depends on both sets of indexes.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);

            PlanoConta2DR.buildIndexJoin(dr,alias);
        }

        public override PlanoConta1 fillJoin(SqlDataReader dr)
        {
            PlanoConta1 planoConta = fill(dr);

            planoConta.PlanoConta2 = PlanoConta2DR.fillJoin(dr);
            
            return planoConta;
        }
        #endregion

        #region SELECTS E JOINS PLANO CONTAS 2 E 3
        public string selectJoinPlano2And3 => allFields() + @", 
                                                  " + PlanoConta2DR.allFields() + @", 
                                                  " + PlanoConta2DR.PlanoConta3DR.allFields() ;

        /// <summary>
        /// Left joins keep level-one accounts that have no PlanoConta2 or PlanoConta3 row. The
        /// second join links through PlanoConta2DR.PlanoConta3__Ide.
        /// </summary>
        public string joinPlano2And3 => SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, PlanoConta2DR.TABLE_ALIAS, () => PlanoConta2__Ide, () => PlanoConta2DR.Ide, TABLE_ALIAS) + @"
                                           " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, PlanoConta2DR.PlanoConta3DR.TABLE_ALIAS, () => PlanoConta2DR.PlanoConta3__Ide, () => PlanoConta2DR.PlanoConta3DR.Ide);
        #endregion
    }
}
