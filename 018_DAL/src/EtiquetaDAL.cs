using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Etiqueta: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class EtiquetaDAL : DbRepository<Entity.Etiqueta, DataRecords.EtiquetaDR>
    {
        // selectEtiquetaParaImpressao and joinEtiquetaParaImpressao.
        public List<Etiqueta> listJoinGerenciarEtiquetas() => listJoin(dr => tbl.buildIndexJoinGerenciarEtiqueta(dr), tbl.fillJoinGerenciarEtiqueta);
    }
}
