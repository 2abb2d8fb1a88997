using DALCore.Databases.SqlRecords;
using static Util.Extensions.SqlDataReaderExtension;
using Entity;
using System.Collections.Generic;
using DALCore.Databases;

namespace DAL
{
    /// <summary>
    /// Repository of Cli_For: the BLL builds each query with DbRepository's members.
    /// </summary>
    public class Cli_ForDAL : DbRepository<Entity.Cli_For, DataRecords.Cli_ForDR>
    {
        public List<Cli_For> listWithPaisCidade() => listJoin(dr => tbl.buildIndexWithPaisCidade(dr), tbl.fillWithPaisCidade);

        /// <summary>
        /// The customers' neighbourhoods (UF, Cidade, Bairro as the BLL selects and groups them),
        /// each read as a delivery area.
        /// </summary>
        public List<AreaEntrega> listBairrosFromClientes() => listGroupBy(
            dr =>
            {
                tbl.UF = SqlFunction.getIndex(() => tbl.UF, dr);
                tbl.Cidade = SqlFunction.getIndex(() => tbl.Cidade, dr);
                tbl.Bairro = SqlFunction.getIndex(() => tbl.Bairro, dr);
            },
            dr => new AreaEntrega { UF = dr.toString(tbl.UF), Cidade = dr.toString(tbl.Cidade), Bairro = dr.toString(tbl.Bairro) });
    }
}
