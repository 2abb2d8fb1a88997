using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of FormaPagamento: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class FormaPagamentoDAL : DbRepository<Entity.FormaPagamento, DataRecords.FormaPagamentoDR>
    {
        // selectDefaultFull and joinDefaultFull: the card administrator with its customer and brand.
        public FormaPagamento getJoinAdministradoraCompleto() => getJoin(dr => tbl.buildIndexJoinAdministradoraFull(dr), tbl.fillJoinAdministradoraFull);

        public List<FormaPagamento> listJoinOrderByAdministradoraCompleta() => listJoinOrderBy(dr => tbl.buildIndexJoinAdministradoraFull(dr), tbl.fillJoinAdministradoraFull);

        public List<FormaPagamento> listJoinCcmPedido() => listJoin(dr => tbl.buildIndexJoinCcmPedido(dr), tbl.fillJoinCcmPedido);
    }
}
