using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Financeiro_Caixa_Link (parent/child links between entries) for the
    /// unit-of-work paths.
    /// </summary>
    public class Financeiro_Caixa_LinkRepository : Repository<Financeiro_Caixa_Link>
    {
        /// <summary>
        /// The bank movements linked as children of ide; links and movements deleted through the
        /// bridge (Bridge_Apagado) come only with includeApagado.
        /// </summary>
        public List<ContaBancariaMov> listMovBancaria(Guid ide, bool includeApagado)
        {
            var mov = new ContaBancariaMovDAL();
            var link = new Financeiro_Caixa_LinkDAL().tbl;
            int apagado = (int)Util.Enumerators.Registro.Status.Bridge_Apagado;

            mov.select = mov.tbl.allFields();
            mov.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, link.TABLE_ALIAS, () => mov.tbl.Ide, () => link.Ide_Filho, mov.tbl.TABLE_ALIAS);
            mov.where = SqlFilter.equal(() => link.Ide_Pai);
            mov.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => link.Ide_Pai), SqlDbType.UniqueIdentifier, ide) };

            if (!includeApagado)
            {
                mov.where += " AND " + SqlFilter.notEqual(() => link.Status) + " AND " + SqlFilter.notEqual(() => mov.tbl.Status);
                mov.param.Add(SqlDbParameter.create(SqlFilter.get(() => link.Status), SqlDbType.Int, apagado));
                mov.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.tbl.Status), SqlDbType.Int, apagado));
            }

            return mov.listJoin(dr => mov.tbl.buildIndex(dr), mov.tbl.fill);
        }
    }
}
