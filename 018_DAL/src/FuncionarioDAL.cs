using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Funcionario: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class FuncionarioDAL : DbRepository<Entity.Funcionario, DataRecords.FuncionarioDR>
    {
        /// <summary>
        /// The employee with the records the full query joins (role, sector, journey, photo).
        /// </summary>
        public Entity.Funcionario getFullJoin() => getJoin(dr => tbl.buildIndexFullJoin(dr), tbl.fillFullJoin);

        /// <summary>
        /// A page of the search, each employee with its permission group.
        /// </summary>
        public System.Collections.Generic.List<Entity.Funcionario> listForSearch() => listJoinOrderByPagination(dr => tbl.buildIndexForSearch(dr), tbl.fillForSearch);

        /// <summary>
        /// The distinct values of the field (db.field) over the join and filter, for a grid column's
        /// filter list; a NULL is null.
        /// </summary>
        public System.Collections.Generic.List<object> listUniqueValues()
        {
            var lista = new System.Collections.Generic.List<object>();
            var sql = $@"SELECT DISTINCT {field} FROM {join} WHERE {where}";
            using (var dr = db.executeQuery(sql, param.ToArray()))
                while (dr.Read())
                    lista.Add(dr.IsDBNull(0) ? null : dr.GetValue(0));
            return lista;
        }
    }
}
