using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Movimento_Delivery_Status: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Movimento_Delivery_StatusDAL : DbRepository<Entity.Movimento_Delivery_Status, DataRecords.Movimento_Delivery_StatusDR>
    {
        public List<Movimento_Delivery_Status> listJoinReferenceIfood() => listJoinOrderBy(dr => tbl.buildIndexJoinMovimento(dr), dr => tbl.fillJoinMovimento(dr));
    }
}
