using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Classificacao_Mercadologica: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Classificacao_MercadologicaDAL : DbRepository<Entity.Classificacao_Mercadologica, DataRecords.Classificacao_MercadologicaDR>
    {
        // The BLL sets select, join, where, group, order and the page.
        public List<Classificacao_Mercadologica> listJoinAdicional() => listJoinGroupOrderByPaginationFill(dr => tbl.buildIndexJoinAdicional(dr), tbl.fillJoinAdicional);

        public List<Classificacao_Mercadologica> listJoinWithoutFoto() => listJoin(tbl.buildIndexJoinWithoutFotos, tbl.fillJoinWithoutFotos);
    }
}
