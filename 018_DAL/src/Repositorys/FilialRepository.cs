using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace DAL.Repositorys
{
    /// <summary>
    /// Repository of Filial, with the counter updates that run inside a unit of work.
    /// </summary>
    public class FilialRepository : Repository<Filial>
    {
        /// <summary>
        /// Stores the branch's last service-order code, as the caller has already advanced it.
        /// </summary>
        public void upLastCodigo_OS(Filial filial, UnitOfWork unitOfWork = null)
        {
            FilialDAL db = new FilialDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Ultimo_Codigo_OS) ?? "";
            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ultimo_Codigo_OS), SqlDbType.Int, filial.Ultimo_Codigo_OS),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, filial.Codigo),
            };
            db.updateField();
        }

        /// <summary>
        /// Stores the branch's last movement sequence, as the caller has already advanced it.
        /// </summary>
        public void upLastSequencia(Filial filial, UnitOfWork unitOfWork = null)
        {
            FilialDAL db = new FilialDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Sequencia) ?? "";
            db.where = '(' + SqlFilter.equalOnlyField<int>(() => db.tbl.Codigo) + ')';
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Sequencia), SqlDbType.Int, filial.Sequencia),
                SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Codigo), SqlDbType.Int, filial.Codigo),
            };
            db.updateField();
        }
    }
}
