using Util.Extensions;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Usuarios_Ativos_Log: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Usuarios_Ativos_LogDAL : DbRepository<Entity.Usuarios_Ativos_Log, DataRecords.Usuarios_Ativos_LogDR>
    {
        /// <summary>
        /// The count that the BLL selects (field) over its grouped subquery (join).
        /// </summary>
        public int countDroidAtivados() => db.executeScalar($"SELECT {field} FROM {join}", param.ToArray()).toInt();
    }
}
