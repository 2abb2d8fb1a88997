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
    public class Financeiro_Caixa_LinkRepository : Repository<Financeiro_Caixa_Link, Financeiro_Caixa_LinkDR>
    {
        /// <summary>
        /// The bank movements linked as children of ide; links and movements deleted through the
        /// bridge (Bridge_Apagado) come only with includeApagado.
        /// </summary>
        public List<ContaBancariaMov> listMovBancaria(Guid ide, bool includeApagado)
        {
            var mov = new ContaBancariaMovDAL();
            int apagado = (int)Util.Enumerators.Registro.Status.Bridge_Apagado;

            mov.select = mov.tbl.allFields();
            mov.join = SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, tbl.TABLE_ALIAS, () => mov.tbl.Ide, () => tbl.Ide_Filho, mov.tbl.TABLE_ALIAS);
            mov.where = SqlFilter.equal(() => tbl.Ide_Pai);
            mov.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => tbl.Ide_Pai), SqlDbType.UniqueIdentifier, ide) };

            if (!includeApagado)
            {
                mov.where += " AND " + SqlFilter.notEqual(() => tbl.Status) + " AND " + SqlFilter.notEqual(() => mov.tbl.Status);
                mov.param.Add(SqlDbParameter.create(SqlFilter.get(() => tbl.Status), SqlDbType.Int, apagado));
                mov.param.Add(SqlDbParameter.create(SqlFilter.get(() => mov.tbl.Status), SqlDbType.Int, apagado));
            }

            return mov.listJoin(dr => mov.tbl.buildIndex(dr), mov.tbl.fill);
        }
    }
}
