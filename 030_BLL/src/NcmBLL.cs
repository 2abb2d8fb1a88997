/*
 * Business rules for NCM records: validation, saving, soft deletion, lookups, paged search, CSV
 * import and the queries used for sync. Each query method builds a fresh NcmDAL, sets its where
 * text from SqlFilter helpers, attaches a parameter list whose names come from SqlFilter.get, and
 * then calls one DAL fetch method. save is the single write path: del and importNcm both go
 * through it, so validation and stamping always apply. Shared state comes from Entity.Login.get
 * (the sync-bridge flag), DbHelper.instance (the transaction used by del) and
 * BridgeBLL.DateRangeToSync (the sync window).
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Media.TextFormatting;
using Util;
using Util.Extensions;

namespace BLL
{
    public class NcmBLL
    {
        /// <summary>
        /// Default import source, passed to Util.Tool.downloadCsvOrCarregaArquivo together with the
        /// caller's file path.
        /// </summary>
        public static string UrlImport = "http://files.example/files/ncm.csv";

        /// <summary>
        /// Throws ExceptionFP at the first rule that fails, so the user sees one message at a time.
        /// The end date is compared only when it is not the default date, so a record with no end
        /// of validity passes. The write-permission check is skipped for sync-bridge sessions.
        /// </summary>
        public static void isValid(Ncm obj)
        {
            if (obj.Codigo.isEmpty()) throw new Util.Exceptions.ExceptionFP("Código é obrigatório.");
            if (obj.Categoria.isEmpty()) throw new Util.Exceptions.ExceptionFP("Categoria é obrigatória.");
            if (obj.Descricao.isEmpty()) throw new Util.Exceptions.ExceptionFP("Descrição é obrigatória.");
            if (obj.FimVigencia.isNotDefaultDate() && obj.FimVigencia < obj.InicioVigencia) throw new Util.Exceptions.ExceptionFP("O fim da vigência não pode ser menor que o início.");

            if (Entity.Login.get.isNotSyncBridge()) PermissionValidatorBLL.valPermissao(Entity.Tela.Ncm, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
        }
        /// <summary>
        /// Decides between insert and update in save. The filter has no Status condition, so a
        /// record marked Removido still counts as existing and is updated rather than inserted
        /// again.
        /// </summary>
        public static bool valNotExists(Ncm obj)
        {
            var db = new NcmDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            var param = new List<System.Data.SqlClient.SqlParameter>();
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide));
            db.param = param;
            return db.notExists();
        }
        /// <summary>
        /// Example: a new Ncm with Guid.Empty receives a fresh Guid, valNotExists then finds no
        /// row, and the record is inserted. Passing an Ide that is already stored updates that row
        /// in place.
        /// </summary>
        public static void save(Ncm obj)
        {
            isValid(obj);

            if (obj.Ide.Equals(Guid.Empty)) obj.Ide = Guid.NewGuid();
            // Only local, non-bridge edits are stamped with the current time and have SaveWeb
            // cleared. Records arriving through the bridge keep the DataAlteracao and SaveWeb
            // values they carry.
            if (Entity.Login.get.IsSyncBridge == false)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            var db = new NcmDAL();
            if (valNotExists(obj)) db.insert(obj);
            else db.update(obj);
        }
        /// <summary>
        /// Soft delete: the row is kept and its Status is set to Removido through save. The log
        /// entry and the status change run inside one DbHelper transaction, so any exception rolls
        /// both back before it is rethrown.
        /// </summary>
        public static void del(Guid pk)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Entity.Tela.Ncm, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Entity.Tela.Ncm.logApagou(pk.ToString()), Tela.Ncm);
                var model = @get(pk);
                model.Status = (int)Util.Enumerators.Registro.Status.Removido;
                save(model);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Status is compared with notEqual against the Removido value, so removed records are
        /// invisible to this lookup.
        /// </summary>
        public static Ncm get(Guid pk)
        {
            var db = new NcmDAL();
            db.where =  "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            var param = new List<System.Data.SqlClient.SqlParameter>();
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk));
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Removido));
            db.param = param;
            return db.get();
        }

        /// <summary>
        /// Same lookup keyed by Codigo. importNcm relies on it with codes padded to eight digits,
        /// so the stored codes must use that same padded form to match.
        /// </summary>
        public static Ncm get(string codigo)
        {
            var db = new NcmDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Codigo) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            var param = new List<System.Data.SqlClient.SqlParameter>();
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, codigo));
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Removido));
            db.param = param;
            return db.get();
        }
        /// <summary>
        /// Selects only the CalculaDifal column of the non-removed row with this code and converts
        /// the scalar with execScalarBool.
        /// </summary>
        public static bool calcularDifal(string codigo)
        {
            var db = new NcmDAL();

            db.field = SqlField.tableAndField(() => db.tbl.CalculaDifal) ?? "";
            db.where = SqlFilter.equal(() => db.tbl.Codigo) + @" AND 
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            var param = new List<System.Data.SqlClient.SqlParameter>();
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, codigo));
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Removido));
            db.param = param;

            return db.execScalarBool();
        }

        /// <summary>
        /// Paged listing of non-removed records. An empty order_by falls back to ascending Codigo,
        /// and skip/take are applied by listOrderByPagination.
        /// </summary>
        public static List<Ncm> list(string search_criteria, string order_by, int skip, int take)
        {
            var db = new NcmDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.orderby = (String.IsNullOrEmpty(order_by) ? (SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "") : order_by);

            var param = new List<System.Data.SqlClient.SqlParameter>();
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Removido));

            db.param = param;

            // Two search modes. A leading "*" splits the rest of the text into uppercase terms,
            // for example "*acid*sul" gives ACID and SUL, matched through likeAll on three
            // columns. Otherwise the text becomes a prefix pattern, so "0101" is searched as
            // "0101%".
            if (!String.IsNullOrEmpty(search_criteria))
            {
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    var listOr = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += @" AND ((" + SqlFilter.likeAll(() => db.tbl.Categoria, listOr, true, null, "", null, true) + @")
                        OR(" + SqlFilter.likeAll(() => db.tbl.Descricao, listOr, true, null, "", null, true) + @")
                        OR (" + SqlFilter.likeAll(() => db.tbl.Codigo, listOr, false, null, "", null, true) + @"))";
                }
                else
                {
                    db.where += @" AND ((" + SqlFilter.like(() => db.tbl.Categoria) + @")
                        OR(" + SqlFilter.like(() => db.tbl.Descricao) + @")
                        OR (" + SqlFilter.like(() => db.tbl.Codigo) + "))";
                    // One parameter is added for each like placeholder above. All three carry the
                    // same prefix pattern.
                    db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Categoria), System.Data.SqlDbType.VarChar, (search_criteria + "%")));
                    db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Descricao), System.Data.SqlDbType.VarChar, (search_criteria + "%")));
                    db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, (search_criteria + "%")));
                }
            }

            db.skip = skip;
            db.take = take;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Reads the content as lines and locates the columns by header name, so column order in
        /// the file does not matter. Each data row updates the record with the same padded code and
        /// saves it. The status text is reported through the ref parameter, and any exception
        /// surfaces as ExceptionFP "Arquivo inválido.".
        /// </summary>
        public static void importNcm(IProgress<int> progress, ref string status, string caminhoArquivo)
        {
            try
            {
                status = status = "Processando...";
                progress.Report(1);


                var conteudo = Util.Tool.downloadCsvOrCarregaArquivo(UrlImport, caminhoArquivo);

                var totalLinha = conteudo.Skip(1).Count();
                var ncm = new Ncm();

                // The header is split on every ';', while data rows use the quote-aware regex
                // below.
                var index = conteudo.First().Split(';');

                var indexCodigo = index.getIndex("Codigo");
                var indexCategoria = index.getIndex("Categoria");
                var indexDescricao = index.getIndex("Descricao");
                var indexInicioVigencia = index.getIndex("InicioVigencia");
                var indexFimVigencia = index.getIndex("FimVigencia");

                int cont = 1;
                foreach (var linha in conteudo.Skip(1))
                {
                    status = $"{"Importando linha"} {cont} de {totalLinha}.";

                    progress.Report(23);

                    cont++;
                    // A ';' splits only when an even number of quotes follows it up to the end of
                    // the line, which means it lies outside a quoted field. For example, a;"b;c";d
                    // yields a, "b;c", d, and the quotes are trimmed on the next line.
                    Regex CSVParser = new Regex(";(?=(?:[^\"]*\"[^\"]*\")*(?![^\"]*\"))");
                    string[] campos = CSVParser.Split(linha);

                    for (var i = 0; i < campos.Length; i++) campos[i] = campos[i].Trim('"');

                    // Left-pads codes that lost leading zeros, for example 1012100 becomes
                    // 01012100.
                    var codigo = campos[indexCodigo].PadLeft(8, '0');
                    ncm = get(codigo);

                    // A field is assigned only when its header column was found (index zero or
                    // more) and the row is long enough for it. Otherwise the value already on the
                    // fetched record stays unchanged.
                    if (campos.Length > indexCodigo && indexCodigo.isGreaterThanEqualToZero()) ncm.Codigo = codigo;
                    if (campos.Length > indexCategoria && indexCategoria.isGreaterThanEqualToZero()) ncm.Categoria = campos[indexCategoria];
                    if (campos.Length > indexDescricao && indexDescricao.isGreaterThanEqualToZero()) ncm.Descricao = campos[indexDescricao];
                    if (campos.Length > indexInicioVigencia && indexInicioVigencia.isGreaterThanEqualToZero()) ncm.InicioVigencia = campos[indexInicioVigencia].toDateTime();
                    if (campos.Length > indexFimVigencia && indexFimVigencia.isGreaterThanEqualToZero()) ncm.FimVigencia = campos[indexFimVigencia].toDateTime();

                    // Each row goes through full validation. No transaction wraps the loop, so
                    // rows saved before a failing row stay written.
                    save(ncm);
                }
                status = "Processo concluído.";
            }
            catch (Exception)
            {
                throw new Util.Exceptions.ExceptionFP("Arquivo inválido.");
            }
        }
        /// <summary>
        /// Counts rows whose DataAlteracao falls inside BridgeBLL.DateRangeToSync. The "IN" and
        /// "FN" suffixes tie the start and end parameters to the two bounds that between generates.
        /// Status is not filtered, so removals also count.
        /// </summary>
        public static int countNcm()
        {
            try
            {
                var db = new NcmDAL();
                db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
                var param = new List<System.Data.SqlClient.SqlParameter>();
                param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate));
                param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate));
                db.param = param;
                return db.count();
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Same window, ordered by ascending Id so that successive BridgeBLL.SKIP/TAKE pages step
        /// through it in a stable order.
        /// </summary>
        public static List<Ncm> listByBridge()
        {
            var db = new NcmDAL();
            db.where = SqlFilter.between(() => db.tbl.DataAlteracao, null, "IN", "FN") ?? "";
            var param = new List<System.Data.SqlClient.SqlParameter>();
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate));
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate));
            db.param = param;
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";

            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }

        /// <summary>
        /// Returns an empty list without querying when no codes are given. The codes are placed
        /// into the where text by inForString and matched against Codigo; only Status is passed as
        /// a parameter.
        /// </summary>
        public static List<Ncm> listNcmByIde(List<string> listNcmCodigo)
        {
            if (listNcmCodigo.isEmpty()) return new List<Ncm>();
            var db = new NcmDAL();
            db.where = SqlFilter.inForString(() => db.tbl.Codigo, listNcmCodigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            var param = new List<System.Data.SqlClient.SqlParameter>();
            param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, (int)Util.Enumerators.Registro.Status.Removido));
            db.param = param;

            return db.list();
        }
    }
}
