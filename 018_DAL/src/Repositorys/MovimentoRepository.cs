using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Movimento for the unit-of-work paths and the report base.
    /// </summary>
    public class MovimentoRepository : Repository<Movimento>
    {
        /// <summary>
        /// The table's latest movement (by opening date of its Movimento_Mesa) with that
        /// Movimento_Mesa set, or null when the table never had one.
        /// </summary>
        public MovimentoWrapper getJoinByMesa(Mesa mesa)
        {
            var movMesa = new Movimento_MesaDAL();
            movMesa.where = SqlFilter.equal(() => movMesa.tbl.Mesa__Ide);
            movMesa.orderby = SqlOrderBy.descending(() => movMesa.tbl.Data_Abertura);
            movMesa.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => movMesa.tbl.Mesa__Ide), SqlDbType.UniqueIdentifier, mesa.Ide) };
            Movimento_Mesa mm = movMesa.getOrderBy();
            if (mm.Ide == Guid.Empty) return null;

            var mov = new MovimentoDAL();
            mov.where = SqlFilter.equal(() => mov.tbl.Movimento_Mesa__Ide);
            mov.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => mov.tbl.Movimento_Mesa__Ide), SqlDbType.UniqueIdentifier, mm.Ide) };
            Movimento m = mov.get();
            if (m.Ide == Guid.Empty) return null;

            m.Movimento_Mesa = mm;
            return new MovimentoWrapper() { Mov = m };
        }

        /// <summary>
        /// The first movement that the predicate accepts, with each of its fiscal notes set under
        /// NFSe, NFCe, CFe or NFe by which of its identifiers it is, or null when there is none.
        /// </summary>
        public Movimento getWithNF(Expression<Func<MovimentoWrapper, bool>> predicate)
        {
            Func<MovimentoWrapper, bool> accept = predicate.Compile();
            Movimento m = GetAll().Select(i => new MovimentoWrapper() { Mov = i }).Where(accept).Select(i => i.Mov).FirstOrDefault();
            if (m == null) return null;

            var nf = new Movimento_NFeDAL();
            nf.where = SqlFilter.equal(() => nf.tbl.Movimento__Ide);
            nf.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => nf.tbl.Movimento__Ide), SqlDbType.UniqueIdentifier, m.Ide) };
            foreach (var dfe in nf.list())
            {
                if (dfe.Ide == m.NFSeIdentificador) m.NFSe = dfe;
                else if (dfe.Ide == m.NFCe_Identificador) m.NFCe = dfe;
                else if (dfe.Ide == m.CFeIdentificador) m.CFe = dfe;
                else if (dfe.Ide == m.NFe_Identificador) m.NFe = dfe;
            }
            return m;
        }
    }
}
