/*
 * Business rules for user-defined SQL reports: validation, saving, deletion, listing, running the
 * stored query with typed parameters, and JSON export and import. saveTransaction wraps save in a
 * database transaction with a permission check and a log entry. save then either inserts or
 * updates, depending on whether the Ide already exists. delTransaction either removes the row or
 * marks it Apagado and re-saves it, depending on the bridge login state. get, listAsync, listAll
 * and listByListIde exclude Apagado rows, while listAllBridge selects only by DataAlteracao range.
 * listFilterByQuery turns the @-tokens of a query into FilterCustomReport entries, and listCustom
 * binds those as SQL parameters after rejecting forbidden words and missing required values.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Entity;
using Entity.Enumerators;
using Entity.Enumerators.PermissionValidatorEnumerators;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class CustomReportBLL
    {
        #region Validation
        /// <summary>
        /// Checks run in order and stop at the first failure. The name-uniqueness query only runs
        /// when the report is not marked Apagado, so the soft delete in delTransaction can re-save
        /// a report even if another live report now uses its name. SQL problems surface as a plain
        /// Exception rather than ExceptionFP.
        /// </summary>
        public static void isValid(CustomReport obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Ide é obrigatório.");

            if (obj.Nome.isEmpty())
                throw new ExceptionFP("O nome do relatório é obrigatório.");
            if (obj.Status.isNotApagado() && hasExistenteByNome(obj))
                throw new ExceptionFP("O nome do relatório já está sendo utilizado.");

            if (obj.Report is null || obj.Report.Length.isZero())
                throw new ExceptionFP("O report do relatório é obrigatório.");

            isValidComandoSql(obj.ComandoSql);
        }

        /// <summary>
        /// Refuses deletion while any favorite row points at this report. delTransaction calls it
        /// before the permission check and before the transaction begins.
        /// </summary>
        public static void isValidDelete(Guid pk)
        {
            if (FuncionarioRelatorioFavoritoBLL.hasAnyByCustomReport__Ide(pk))
                throw new ExceptionFP("Não é possível remover o relatório pois o mesmo está marcado como favorito.");
        }

        /// <summary>
        /// Every run of non-word characters becomes a space, and each space-separated token is
        /// compared with CustomReport.Forbidden, ignoring case and accents. For "select a from
        /// t;drop table t", the tokens include "drop", so it throws if Forbidden holds that word.
        /// Text inside quotes or SQL comments is tokenised the same way and counts too.
        /// </summary>
        public static void isValidComandoSql(string sql)
        {
            if (sql.isEmpty())
                throw new Exception("O comando para o relatório é obrigatório.");

            // Despite the variable name, this holds every token of the query, not only permitted
            // ones.
            var allowedWords = Regex.Replace(sql, @"\W", " ").Split(' ').ToList();

            foreach (var allowedWord in allowedWords)
                foreach (var forbidden in CustomReport.Forbidden)
                    if (allowedWord.equalsIgnoreCaseAccents(forbidden))
                        throw new Exception($"O comando {forbidden} não é permitido!");
        }

        /// <summary>
        /// An empty Ide is rejected because save is what assigns one, so the report must be stored
        /// before exporting.
        /// </summary>
        private static void isValidExport(CustomReport obj)
        {
            if (obj.Ide.isEmpty())
                throw new ExceptionFP("Grave o relatório antes de exportar.");
        }
        private static void isValidListCustom(string sql, List<FilterCustomReport> filters)
        {
            isValidComandoSql(sql);
            isValidFilter(filters);
        }
        /// <summary>
        /// Only a null Value on a required filter fails; an empty string passes through to the
        /// query.
        /// </summary>
        public static void isValidFilter(List<FilterCustomReport> filters)
        {
            foreach (var f in filters)
                if (f.Obrigatorio && f.Value is null)
                    throw new ExceptionFP($"Parâmetro: {f.Nome} é obrigatório");
        }
        #endregion

        #region Business
        #region Herper
        /// <summary>
        /// True when some other report, one with a different Ide and a Status other than Apagado,
        /// already has this Nome. Excluding the report's own Ide lets an update keep its current
        /// name.
        /// </summary>
        public static bool hasExistenteByNome(CustomReport obj)
        {
            CustomReportDAL db = new CustomReportDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Nome)}) AND ({SqlFilter.notEqual(() => db.tbl.Ide)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, obj.Nome),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())
                };
            return db.exists();
        }

        /// <summary>
        /// Looks up the Ide with no Status filter, so a soft-deleted row counts as existing and
        /// gets updated instead of inserted again.
        /// </summary>
        public static bool valNotExists(CustomReport obj)
        {
            CustomReportDAL db = new CustomReportDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };
            return db.notExists();
        }
        #endregion
        #region Save
        /// <summary>
        /// The Ide is generated first because isValid rejects an empty Ide and hasExistenteByNome
        /// compares against it.
        /// </summary>
        public static void save(CustomReport obj)
        {
            obj.Ide = obj.Ide.genGuidIfEmpty();

            isValid(obj);

            // When the login is the sync bridge, the incoming DataAlteracao is kept. Otherwise the
            // current time is stamped, which is the column listAllBridge selects on.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            CustomReportDAL db = new CustomReportDAL();
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// The permission check, the log entry and the save all share one transaction. Any
        /// exception, including a permission failure, rolls everything back and is rethrown to the
        /// caller.
        /// </summary>
        public static void saveTransaction(CustomReport obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.CustomReport, TipoPermissionEnumerator.Gravar);
                    LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.CustomReport.logGravou(obj.Ide.ToString()), Tela.CustomReport);
                }
                save(obj);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }
        #endregion

        #region Delete
        /// <summary>
        /// With the bridge off, the row is physically deleted. With it on, the row is loaded, set
        /// to Apagado and saved through save, which stamps DataAlteracao so listAllBridge still
        /// picks up the deletion. The log entry is written inside the same transaction, so a failed
        /// delete also discards it.
        /// </summary>
        public static void delTransaction(Guid pk)
        {
            try
            {
                isValidDelete(pk);
                PermissionValidatorBLL.valPermissao(Tela.CustomReport, TipoPermissionEnumerator.Apagar);
                DbHelper.instance.BeginTransaction();
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.CustomReport.logApagou(pk.ToString()), Tela.CustomReport);
                if (!Login.get.BridgeOn) /* Apaga o registro */
                {
                    CustomReportDAL db = new CustomReportDAL();
                    db.where = $"({SqlFilter.equalOnlyField(() => db.tbl.Ide)})";
                    db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk) };
                    db.del();
                }
                else
                { /* Soft delete: para que o sincronizador funcione, o registro precisa ser marcado como apagado(status= -1). */
                    // get filters out Apagado rows, so this only finds reports that are still
                    // live.
                    CustomReport obj = get(pk);
                    obj.Status = Registro.Status.Apagado.toInt();
                    save(obj);
                }
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        #endregion
        #region Delete All
        /// <summary>
        /// Calls the DAL directly, with no favorites check, permission check, log entry or
        /// transaction.
        /// </summary>
        public static void delAll()
        {
            new CustomReportDAL().delAll();
        }
        #endregion
        #region Get
        /// <summary>
        /// Returns whatever CustomReportDAL.get yields for this Ide, with reports marked Apagado
        /// excluded by the Status condition.
        /// </summary>
        public static CustomReport get(Guid pk)
        {
            CustomReportDAL db = new CustomReportDAL();
            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)}) AND ({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt())};
            return db.get();
        }

        #endregion
        #region List

        /// <summary>
        /// Runs on a thread-pool task. A caller-supplied order_by is used verbatim, otherwise the
        /// order is ascending by Nome. A search beginning with "*" is uppercased and split on "*"
        /// for likeAll, so "*abc*def" yields ["ABC","DEF"]. Any other search becomes a prefix
        /// match, so "rel" binds "rel%".
        /// </summary>
        public static async Task<List<CustomReport>> listAsync(string search_criteria, string order_by, int skip, int take)
        {
            return await Task.Run(() =>
            {
                CustomReportDAL db = new CustomReportDAL();
                db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)})";
                db.orderby = !String.IsNullOrEmpty(order_by) ? order_by : SqlOrderBy.ascending(() => db.tbl.Nome) ?? "";
                db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
                if (!string.IsNullOrEmpty(search_criteria))
                {
                    if (search_criteria.Substring(0, 1).Equals("*"))
                    {
                        var valueList = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                        db.where += $" AND ({SqlFilter.likeAll(() => db.tbl.Nome, valueList, true)})";
                    }
                    else
                    {
                        db.where += $" AND ({SqlFilter.like(() => db.tbl.Nome)})";
                        db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    }
                }
                db.skip = skip;
                db.take = take;
                return db.listOrderByPagination();
            });
        }

        public static List<CustomReport> listAll()
        {
            CustomReportDAL db = new CustomReportDAL();
            db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
            return db.list();
        }

        /// <summary>
        /// An empty id list returns an empty list without running a query. Otherwise it selects all
        /// fields for the given Ides, skipping Apagado rows.
        /// </summary>
        public static List<CustomReport> listByListIde(List<Guid> ides)
        {
            List<CustomReport> lista = new List<CustomReport>();
            if (ides.Any())
            {
                CustomReportDAL db = new CustomReportDAL();
                db.select = db.tbl.allFields() ?? "";
                db.where = $"{SqlFilter.inForGuid(()=> db.tbl.Ide, ides)} AND {SqlFilter.notEqual(() => db.tbl.Status)}";
                db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Apagado.toInt()) };
                lista = db.list();
            }
            return lista;
        }

        /// <summary>
        /// Filters only by DataAlteracao between the start and end of BridgeBLL.DateRangeToSync,
        /// with no Status condition. Soft-deleted reports are therefore included, which is how
        /// deletions reach the synchronizer.
        /// </summary>
        public static List<CustomReport> listAllBridge()
        {
            CustomReportDAL db = new CustomReportDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)};
            return db.list();
        }

        /// <summary>
        /// Each filter becomes a parameter named by its Nome, the uppercased @-token from
        /// listFilterByQuery, typed from its Tipo. INT, ENUM and LONG all map to Int. Ide types map
        /// to UniqueIdentifier only when a value is present; with a null value they fall through to
        /// VarChar. Every other type also becomes VarChar. The result set is read into a DataTable.
        /// </summary>
        public static DataTable listCustom(string sql, List<FilterCustomReport> filters)
        {
            isValidListCustom(sql, filters);
            DataTable dt = new DataTable();
            CustomReportDAL db = new CustomReportDAL();
            foreach(var filter in filters)
            {
                SqlDbType sqlDbType;
                if (filter.Tipo == FilterCustomReport.TipoParametro.INT ||
                    filter.Tipo == FilterCustomReport.TipoParametro.ENUM ||
                    filter.Tipo == FilterCustomReport.TipoParametro.LONG)
                    sqlDbType = SqlDbType.Int;
                else if (filter.Tipo == FilterCustomReport.TipoParametro.DATE)
                    sqlDbType = SqlDbType.Date;
                else if (filter.Tipo == FilterCustomReport.TipoParametro.DATETIME)
                    sqlDbType = SqlDbType.DateTime;
                else if (filter.Tipo == FilterCustomReport.TipoParametro.DECIMAL)
                    sqlDbType = SqlDbType.Decimal;
                else if (filter.Tipo == FilterCustomReport.TipoParametro.BIT)
                    sqlDbType = SqlDbType.Bit;
                else if (FilterCustomReport.tiposParametroIde().Contains(filter.Tipo) && filter.Value != null)
                    sqlDbType = SqlDbType.UniqueIdentifier;
                else
                    sqlDbType = SqlDbType.VarChar;
                // A null value is bound as DBNull.Value, so an optional filter left blank reaches
                // the query as SQL NULL.
                db.param.Add(SqlDbParameter.create(filter.Nome, sqlDbType, filter.Value ?? DBNull.Value));
            }
            dt.Load(db.executeQuery(sql));
            return dt;
        }

        #endregion
        #region Download e Export Interfaces
        /// <summary>
        /// Exports the grid to the chosen path and returns true only when saveFileDialog returned a
        /// non-empty path.
        /// </summary>
        public static bool callExportXls(string fileName, TableView tableView)
        {
            string pathToSave = CommonBLL.saveFileDialog(fileName, "xls");
            if (pathToSave.isNotEmpty())
                tableView.ExportToXls(pathToSave);

            return pathToSave.isNotEmpty();
        }

        /// <summary>
        /// Serializes the whole CustomReport, including Ide and Id, as JSON with Newtonsoft. It
        /// returns true only when a path was chosen and written.
        /// </summary>
        public static bool exportReport(CustomReport obj)
        {
            isValidExport(obj);
            var pathToSave = CommonBLL.saveFileDialog(obj.Nome, CustomReport.FileExtension);
            if (pathToSave.isNotEmpty())
                using (StreamWriter sw = System.IO.File.CreateText(pathToSave))
                    new JsonSerializer().Serialize(sw, obj);

            return pathToSave.isNotEmpty();
        }

        /// <summary>
        /// The imported report gets a fresh Ide and an Id of 0, so valNotExists is true on save and
        /// it is inserted as a new report instead of overwriting the one it came from.
        /// </summary>
        public static CustomReport import(string caminho)
        {
            CustomReport imported = new CustomReport();
            using (StreamReader sr = System.IO.File.OpenText(caminho))
                imported = (CustomReport)new JsonSerializer().Deserialize(sr, typeof(CustomReport));

            imported.Ide = Guid.NewGuid();
            imported.Id = 0;
            return imported;
        }

        /// <summary>
        /// Takes the text before the caret minus its last character, which is the key just typed.
        /// It turns tabs and line breaks into spaces and takes the last word. For "select " with
        /// the caret at 7, the word is "select". If the uppercased word is in CustomReport.Allowed,
        /// its last occurrence in DisplayText is replaced by the uppercase form, and the caret is
        /// then restored to where it was.
        /// </summary>
        public static void formatCaseAllowedCommands(TextEdit txtComandoSql)
        {
            var currentSelectedIndex = txtComandoSql.SelectionStart;
            var lastWord = Regex.Replace(txtComandoSql.Text.Substring(0, txtComandoSql.SelectionStart - 1), @"\t|\n|\r", " ").Split(' ').Last();
            if (CustomReport.Allowed.Contains(lastWord.ToUpper()))
            {
                txtComandoSql.Text = txtComandoSql.DisplayText.Substring(0, txtComandoSql.DisplayText.LastIndexOf(lastWord)) + lastWord.ToUpper() + txtComandoSql.DisplayText.Substring(txtComandoSql.DisplayText.LastIndexOf(lastWord) + lastWord.Length);
                txtComandoSql.Select(txtComandoSql.Text.Length, 0);
            }
            txtComandoSql.SelectionStart = currentSelectedIndex;
        }

        public static List<FilterCustomReport> listFilterByQuery(string query)
        {
            var filters = new List<FilterCustomReport>();
            var filterList = CustomReport.sqlFormatter(query).Split(' ').Where(x => x.StartsWith("@")).ToList().Distinct();
            foreach (var filter in filterList)
                filters.Add(new FilterCustomReport()
                {
                    Obrigatorio = !filter.StartsWith($"@{FilterCustomReport.OptionalParam}"),
                    Nome = filter.ToUpper(),
                    Label = formatFilterNome(filter),
                    Tipo = filter.Contains("#") ? filter.Substring(filter.IndexOf("#") + 1).ToUpper().toEnum<FilterCustomReport.TipoParametro>() : FilterCustomReport.TipoParametro.STRING,
                });
            return filters;
        }

        /// <summary>
        /// Removes every "@" and every occurrence of OptionalParam, not only a leading one. It then
        /// turns underscores into spaces, uppercases the result and cuts it at the first "#".
        /// </summary>
        private static string formatFilterNome(string nome)
        {
            nome = nome
                .Replace("@", "")
                .Replace(FilterCustomReport.OptionalParam.ToString(), "")
                .Replace("_", " ")
                .ToUpper();
            return nome.Contains("#") ? nome.Substring(0, nome.IndexOf("#")) : nome;
        }
        #endregion
        #endregion
    }
}
