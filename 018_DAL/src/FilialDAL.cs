/*
 * Loads branches together with their city and logo. setJoinFull writes the repository's select and
 * join text, and listJoinFull or getJoinFull then run it through listJoin or getJoin, indexing and
 * filling each row with FilialDR's JoinFull methods. getJoinFull sets where and param before the
 * join, while listJoinFull uses whatever those two already hold.
 */
using System.Data.SqlClient;
using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Filial: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class FilialDAL : DbRepository<Entity.Filial, DataRecords.FilialDR>
    {
        /// <summary>
        /// The branch with its city and its logo (Filial_Foto); the caller gives where and param.
        /// </summary>
        private void setJoinFull()
        {
            select = tbl.allFields() + ", " + tbl.CidadesDR.allFields() + ", " + tbl.Filial_FotoDR.allFields();
            // Both joins are LEFT, so a branch with no matching city or logo row is still
            // returned. The city is matched on UF and Cidade together.
            join = DALCore.Databases.SqlRecords.SqlJoin.join<int>(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT, tbl.CidadesDR.TABLE_ALIAS,
                       new List<System.Linq.Expressions.Expression<System.Func<int>>>() { () => tbl.UF, () => tbl.Cidade },
                       new List<System.Linq.Expressions.Expression<System.Func<int>>>() { () => tbl.CidadesDR.UF, () => tbl.CidadesDR.Cidade },
                       tbl.TABLE_ALIAS) + "\r\n" +
                   DALCore.Databases.SqlRecords.SqlJoin.join(DALCore.Databases.SqlRecords.SqlJoin.TIPO_JOIN.LEFT, tbl.Filial_FotoDR.TABLE_ALIAS, () => tbl.Codigo, () => tbl.Filial_FotoDR.Filial);
        }

        public List<Filial> listJoinFull()
        {
            setJoinFull();
            return listJoin(dr => tbl.buildIndexJoinFull(dr), tbl.fillJoinFull);
        }

        public Filial getJoinFull(string where, List<SqlParameter> param)
        {
            this.where = where;
            this.param = param;
            setJoinFull();
            return getJoin(dr => tbl.buildIndexJoinFull(dr), tbl.fillJoinFull);
        }
    }
}
