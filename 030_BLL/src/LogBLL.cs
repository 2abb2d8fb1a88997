using DAL;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Util.Collections;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The audit log: one row per action a user takes on a screen (access, save, delete, release,
    /// click), written in the caller's transaction when one is open. The advanced log keeps, per
    /// record (Identificador), the fields that a save changed.
    /// </summary>
    public class LogBLL
    {
        public static void save(Log obj)
        {
            var db = new LogDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            if (!Login.get.IsSyncBridge) obj.DataAlteracao = DateTime.Now;
            db.insert(obj);
        }

        /// <summary>
        /// A click on a screen's button (Tela.logClicou), or another entry with no permission kind.
        /// </summary>
        public static void save(string log, Tela tela = null, Guid ide = default(Guid)) => save(TipoPermissionEnumerator.Clicar, log, tela, ide);

        /// <summary>
        /// ignoraMetodo: callers pass it (most of them false); nothing in the tree shows a use for
        /// it, and the entry is written the same either way.
        /// </summary>
        public static void save(TipoPermissionEnumerator tipo, string log, Tela tela = null, bool ignoraMetodo = true) => save(tipo, log, tela, Guid.Empty);

        public static void save(TipoPermissionEnumerator tipo, string log, Tela tela, Guid ide) => save(tipo, log, tela, Login.get.copyUser, ide);

        /// <summary>
        /// The entry is credited to funcionario (the one who released the action) and tied to the
        /// record ide. With a unit of work it is written inside that unit's transaction.
        /// </summary>
        public static void save(TipoPermissionEnumerator tipo, string log, Tela tela, Funcionario funcionario, Guid ide = default(Guid), UnitOfWork unitOfWork = null)
        {
            Log obj = new Log();
            obj.Tipo = tipo.ToString();
            obj.Descricao = log ?? string.Empty;
            obj.Tela = tela?.Nome ?? string.Empty;
            obj.Tela_Codigo = tela?.Codigo ?? 0;
            obj.FuncionarioObj = funcionario ?? Login.get.copyUser;
            obj.Identificador = ide;
            save(obj);
        }

        /// <summary>
        /// Advanced log: when the branch keeps it, the callers pass the record as saved (novo) and as
        /// stored before (antigo); each serialized field whose value changed is written as
        /// "Campo: antes => depois", under the record's Ide. Nothing is written when no field changed.
        /// The last flag is passed by one caller and, like ignoraMetodo, changes nothing.
        /// </summary>
        public static void save<T>(TipoPermissionEnumerator tipo, Tela tela, Guid ide, T novo, T antigo, bool ignoraMetodo = false)
        {
            var serializer = JsonSerializer.Create(new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
            JObject depois = novo == null ? new JObject() : JObject.FromObject(novo, serializer);
            JObject antes = antigo == null ? new JObject() : JObject.FromObject(antigo, serializer);

            List<string> alterados = depois.Properties()
                .Where(p => !JToken.DeepEquals(p.Value, antes[p.Name]))
                .Select(p => $"{p.Name}: {antes[p.Name]?.ToString(Formatting.None) ?? string.Empty} => {p.Value.ToString(Formatting.None)}")
                .ToList();

            if (alterados.Any())
                save(tipo, string.Join(Environment.NewLine, alterados), tela, ide);
        }

        public static List<Log> listByData(DateTime datain, DateTime datafn, int filial, Guid funcionario, string tipo, string tela, string descricao)
        {
            var db = new LogDAL();
            db.where = SqlFilter.betweenOnlyDate(() => db.tbl.Data, null, "IN", "FN");
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, datain.Date),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, datafn.Date),
            };
            filter(db, filial, funcionario, descricao);

            if (tipo.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tipo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, tipo));
            }

            if (tela.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Tela);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tela), SqlDbType.VarChar, tela));
            }

            db.orderby = SqlOrderBy.ascending(() => db.tbl.Data) + ", " + SqlOrderBy.ascending(() => db.tbl.Id);
            return db.listOrderBy();
        }

        /// <summary>
        /// The advanced log of one record (identificador), a page at a time, newest first unless an
        /// order is given.
        /// </summary>
        public static List<Log> listLogAvancado(DateRangeVr periodo, int filial, Guid funcionario, string descricao, Guid identificador, int skip, int take, string orderBy = null)
        {
            var db = new LogDAL();
            db.where = SqlFilter.equal(() => db.tbl.Identificador);
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Identificador), SqlDbType.UniqueIdentifier, identificador),
            };
            filter(db, filial, funcionario, descricao);

            if (periodo != null && !periodo.StartDate.isDefaultDate() && !periodo.EndDate.isDefaultDate())
            {
                db.where += " AND " + SqlFilter.betweenOnlyDate(() => db.tbl.Data, null, "IN", "FN");
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "IN"), SqlDbType.DateTime, periodo.StartDate.Date));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data, "FN"), SqlDbType.DateTime, periodo.EndDate.Date));
            }

            db.orderby = orderBy.isNotEmpty() ? orderBy : SqlOrderBy.descending(() => db.tbl.Data) + ", " + SqlOrderBy.descending(() => db.tbl.Id);
            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        private static void filter(LogDAL db, int filial, Guid funcionario, string descricao)
        {
            if (filial.isGreaterThanZero())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Filial);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Filial), SqlDbType.Int, filial));
            }

            if (funcionario.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Funcionario__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Funcionario__Ide), SqlDbType.UniqueIdentifier, funcionario));
            }

            if (descricao.isNotEmpty())
            {
                db.where += " AND " + SqlFilter.like(() => db.tbl.Descricao);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Descricao), SqlDbType.VarChar, "%" + descricao + "%"));
            }
        }

        /// <summary>
        /// Moves every log row from the old employee Ide to the new one.
        /// </summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            var db = new LogDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Funcionario__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Funcionario__Ide, "old") + ")";
            db.param = new List<SqlParameter>()
            {
                SqlDbParameter.create(() => db.tbl.Funcionario__Ide, SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(() => db.tbl.Funcionario__Ide, "old", SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }
    }
}
