/*
 * Reads and writes tax-burden records keyed by NCM code, export suffix and table type, for the
 * filial's state. Reads and single-row writes go through short-lived Carga_TributariaDAL instances
 * with parameterized SQL filters. Bulk deletes, ordering and the bridge save go through one shared
 * static repository that needs Commit. importCargaTributaria parses a semicolon CSV and hands each
 * row to getByNcm and then save. save decides insert or update through valNotExists, and only an
 * insert takes a new Ordem from nextOrdem. countCargasTributarias and listByBridge use the same
 * Data_Alteracao window so the count matches the pages served.
 */
using DAL;
using DAL.DataRecords;
using DAL.Repositorys;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Util;
using Util.Exceptions;
using Util.Extensions;
using static Util.Enumerators.Registro;
using CargaTributariaEnumerator = Entity.Enumerators.CargaTributariaEnumerator;

namespace BLL
{
    /// <summary>
    /// All members are static, so callers share the repository below and no instance state exists.
    /// </summary>
    public class Carga_TributariaBLL
    {
        #region Public Fields

        /// <summary>
        /// Constante com a URL para impotar o arquivo de carga tributaria, devemos trocar o XX para o codigo do estado que estamos trabalhando
        /// </summary>
        public static string UrlImport = "http://downloads.example/files/ibptXX.csv";

        #endregion Public Fields

        #region Private Fields

        /// <summary>
        /// Shared by old_getCarga_Trib, saveToBridge, del, nextOrdem and list; Add, Update and
        /// Delete on it only reach the database when Commit is called.
        /// </summary>
        private static Carga_TributariaRepository db = new Carga_TributariaRepository();

        #endregion Private Fields

        #region Public Methods

        /// <summary>
        /// Answers whether no row has this Ide; save uses it to choose between insert and update.
        /// </summary>
        public static bool valNotExists(Entity.Carga_Tributaria obj)
        {
            // This local DAL hides the static repository field of the same name inside this
            // method.
            DAL.Carga_TributariaDAL db = new Carga_TributariaDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Takes the first row whose NCM equals the argument, ignoring Status and Ex, and returns
        /// its national rate, or 0 when none is found.
        /// </summary>
        public static decimal old_getCarga_Trib(string ncm, UnitOfWork unitOfWork = null)
        {
            var carga_trib = new Entity.Carga_Tributaria();
            // Without a unit of work the repository's own context is queried; with one, the query
            // joins that unit's context.
            if (unitOfWork == null)
                carga_trib = db.First(i => i.NCM.Equals(ncm));
            else carga_trib = db.First(i => i.NCM.Equals(ncm), unitOfWork.Context);

            if (carga_trib != null)
                return carga_trib.Aliq_Nacional;

            return 0;
        }

        /// <summary>
        /// Checks write permission before touching the record, so a caller without it gets the
        /// validator's failure and nothing is saved.
        /// </summary>
        public static void save(Entity.Carga_Tributaria obj)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Carga_Tributaria, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                // Gives a new record an Ide first, because the existence check and the insert both
                // depend on it.
                obj.Ide = obj.Ide.genGuidIfEmpty();

                // Only edits made outside the sync bridge get a fresh change time and SaveWeb
                // cleared; records arriving through the bridge keep the values they carry.
                if (!Login.get.IsSyncBridge)
                {
                    obj.Data_Alteracao = DateTime.Now;
                    obj.SaveWeb = false;
                }

                DAL.Carga_TributariaDAL db = new DAL.Carga_TributariaDAL();
                // A new row takes the next Ordem; an existing row keeps its stored order, since
                // Ordem is only set on this branch.
                if (valNotExists(obj))
                {
                    obj.Ordem = nextOrdem();
                    db.insert(obj);
                }
                else db.update(obj);
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Unlike save, this matches the existing row by NCM plus Ex rather than by Ide, and skips
        /// the permission check.
        /// </summary>
        public static void saveToBridge(Entity.Carga_Tributaria obj)
        {
            if (obj.Ide.Equals(Guid.Empty)) obj.Ide = Guid.NewGuid();
            if (!Login.get.IsSyncBridge)
                obj.Data_Alteracao = DateTime.Now;

            // A result whose Ide is Guid.Empty is treated as no match, so lookups are expected to
            // return an empty record rather than null.
            if (getByNcm(obj.NCM, obj.Ex).Ide.Equals(Guid.Empty))
            {
                obj.Ordem = nextOrdem();
                db.Add(obj);
            }
            else
            {
                // Adopting the stored Ide makes Update overwrite the matched row, discarding any
                // Ide generated above.
                obj.Ide = getByNcm(obj.NCM, obj.Ex).Ide;
                db.Update(obj);
            }
            // Commits the shared repository, which also flushes any other pending change on it.
            db.Commit();
        }

        public static void del(Guid ide)
        {
            try
            {
                // Without the bridge the row is removed outright; with it the row is kept and
                // marked deleted so the change can still be synced.
                if (!Login.get.BridgeOn)
                {
                    db.Delete(i => i.Ide.Equals(ide));
                    db.Commit();
                }
                else
                {
                    Entity.Carga_Tributaria obj = get(ide);
                    obj.Status = Status.deletado.toInt();
                    // Going through save means the permission check and change-time stamping also
                    // apply to soft deletes.
                    save(obj);
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Método para próxima ordenação
        /// </summary>
        public static int nextOrdem()
        {
            // Rows with Ordem 9999 are left out of the maximum; the int? cast makes Max yield null
            // on no rows instead of throwing. Example: orders 1, 2, 5 and 9999 give 6.
            var ordem = db.Get(i => i.Ordem != 9999).Max(e => (int?)e.Ordem);
            if (!ordem.HasValue)
                return 1;

            return ordem.Value + 1;
        }

        /// <summary>
        /// Método para retornar um unico registro atraves do
        /// id passado como parametro
        /// </summary>
        public static Entity.Carga_Tributaria get(Guid ide)
        {
            // Looks up by primary key only, so a soft-deleted record is still returned.
            try
            {

                DAL.Carga_TributariaDAL db = new DAL.Carga_TributariaDAL();
                db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ")";
                db.param = new List<SqlParameter>
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide)
                };
                return db.get();
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// Método para retornar um unico registro atraves do
        /// ncm passado como parametro, onde o parametro devera ser igual ao
        /// parametro gravado na tabela CargaTributaria
        /// </summary>
        public static Entity.Carga_Tributaria get(string ncm)
        {
            // Returns the row with this NCM unless it is marked deleted; Ex and Tabela are not
            // filtered, so with several matches the DAL decides which one comes back.
            DAL.Carga_TributariaDAL db = new DAL.Carga_TributariaDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.NCM) + " AND \r\n                          " +
                DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.NCM), System.Data.SqlDbType.VarChar, ncm),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, Status.deletado.toInt())
            };
            return db.get();
        }

        /// <summary>
        /// Retorna o registro de carga tributária do produto pela unidade e tabela conforme consta no cadastro do produto.
        /// </summary>
        /// <param name="produto">Produto</param>
        /// <returns>Registro de carga tributária</returns>
        public static Entity.Carga_Tributaria get(Entity.Produto produto)
        {
            // Every branch starts from this filter, so deleted rows are never returned for a
            // product.
            DAL.Carga_TributariaDAL db = new DAL.Carga_TributariaDAL();
            db.where = $" {DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.VarChar, Status.deletado.toInt())
            };

            // Goods match their NCM in the product table.
            if (produto.isNotServico())
            {
                db.where = db.where + " AND " + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.NCM) + " AND \r\n                                    " +
                                    DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Tabela)
                                    ;
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.NCM), System.Data.SqlDbType.VarChar, produto.NCM));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Tabela), System.Data.SqlDbType.Int, CargaTributariaEnumerator.TipoTabelaTributaria.Produto.toInt()));
            }
            else
            {
                // Services match either the service code in the service table or the NBS code in
                // the NBS table; the "nbs" suffix gives the second pair of conditions distinct
                // parameter names, so NCM and Tabela can be bound twice.
                db.where = db.where + @" AND ((" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Tabela) + $" AND " +
                                    DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.NCM) +
                                    $") OR \r\n                                     (" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Tabela, null, "nbs") + $" AND " +
                                    DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.NCM, null, "nbs") + "))";

                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.NCM), System.Data.SqlDbType.VarChar, produto.CodigoServico));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.NCM,null,"nbs"), System.Data.SqlDbType.VarChar, produto.CodigoNbs));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Tabela), System.Data.SqlDbType.Int, CargaTributariaEnumerator.TipoTabelaTributaria.Servico.toInt()));
                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Tabela,null,"nbs"), System.Data.SqlDbType.Int, CargaTributariaEnumerator.TipoTabelaTributaria.Nbs.toInt()));
            }
            return db.get();

        }

        /// <summary>
        /// Método para retornar um unico registro atraves do
        /// ncm/exportação passado como parametro, onde o parametro devera ser igual ao
        /// parametro gravado na tabela CargaTributaria
        /// </summary>
        public static Entity.Carga_Tributaria getByNcm(string ncm, string exportacao)
        {
            // Matches NCM and Ex exactly with no status filter, so deleted or imported rows are
            // found too; an empty Ex only matches rows stored with an empty Ex.
            DAL.Carga_TributariaDAL db = new DAL.Carga_TributariaDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => (db.tbl.NCM)) + $" AND " +
                             DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ex) + ")";
            db.param = new List<SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => (db.tbl.NCM)), System.Data.SqlDbType.VarChar, ncm),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ex), System.Data.SqlDbType.VarChar, exportacao)
            };

            return db.get();
        }

        #region Listar

        /// <summary>
        /// Método para Listar a Carga_Tributaria
        /// </summary>
        public static IQueryable<Entity.Carga_Tributaria> list(String search_criteria)
        {
            // Builds an expression tree so the repository can translate the whole filter into its
            // query.
            System.Linq.Expressions.Expression<Func<Entity.Carga_Tributaria, bool>> clausula = null;
            System.Linq.Expressions.Expression<Func<Entity.Carga_Tributaria, bool>> condition;
            int apagado = Status.deletado.toInt();
            // Deleted rows are always excluded, with or without a search.
            clausula = i => !i.Status.Equals(apagado);

            if (!String.IsNullOrEmpty(search_criteria))
            {

                // A leading asterisk switches to a substring search: "*0101" keeps NCMs containing
                // "0101", while "0101" keeps those starting with it. A bare "*" searches for the
                // empty string and so matches every row.
                if (search_criteria.Substring(0, 1).Equals("*"))
                    condition = e => e.NCM.Contains(search_criteria.Substring(1));
                else
                    condition = e => e.NCM.StartsWith(search_criteria);

                clausula = Utility.And(clausula, condition);
            }

            // The query is deferred and returned unexecuted, so callers can add paging or ordering
            // before it runs.
            return db.Get(clausula);
        }

        #endregion Listar

        /// <summary>
        /// Método para contar a quantidade de cargas tributarias alteradas no período de sincronização
        /// </summary>
        public static int countCargasTributarias()
        {
            // Counts rows whose change time lies in the current sync window; the "IN" and "FN"
            // suffixes name the start and end parameters.
            DAL.Carga_TributariaDAL db = new Carga_TributariaDAL();
            // When no between clause is produced, the filter is empty.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BLL.BridgeBLL.DateRangeToSync.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BLL.BridgeBLL.DateRangeToSync.EndDate)
            };
            return db.count();
        }

        public static List<Entity.Carga_Tributaria> listByBridge()
        {
            // Uses the same window as countCargasTributarias so that the count and the pages
            // agree.
            DAL.Carga_TributariaDAL db = new Carga_TributariaDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.between(() => db.tbl.Data_Alteracao, null, "IN", "FN") ?? "";
            db.param = new List<SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BLL.BridgeBLL.DateRangeToSync.StartDate),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BLL.BridgeBLL.DateRangeToSync.EndDate)
            };
            // Ordering by Ide gives a stable order, so consecutive SKIP/TAKE pages neither repeat
            // nor skip rows.
            db.orderby = DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Ide) ?? "";
            db.skip = BLL.BridgeBLL.SKIP;
            db.take = BLL.BridgeBLL.TAKE;
            return db.listOrderByPagination();

        }

        /// <summary>
        /// Método para importar carga tributária conforme estado da filial
        /// aguardando pelo caminho do arquivo csv
        /// </summary>
        public static void importCargaTributaria(IProgress<int> progress, ref string status, String caminhoArquivo)
        {
            // The filial's UF fills the XX placeholder in UrlImport, so the import cannot start
            // without it.
            String uf = Login.get.Filial.UF;

            if (uf.isEmpty())
            {
                throw new ExceptionFP("Para efetuar a importação é necessário configurar a UF da filial");
            }

            status = "Processando...";
            progress.Report(1);

            // Either downloads the state file or reads the given path; each element is one CSV
            // line.
            string[] lines = Util.Tool.downloadCsvOrCarregaArquivo(UrlImport.Replace("XX", uf), caminhoArquivo);

            // Data lines exclude the header, so a file with a header and 300 rows reports "de
            // 300".
            int maxNum = lines.Skip(1).Count();
            Entity.Carga_Tributaria c = new Entity.Carga_Tributaria();

            // Columns are found by header name rather than position, so the file's column order
            // may vary.
            String[] header = lines.First().Split(';');

            int iCodigo = header.getIndex("codigo");
            int iExportacao = header.getIndex("ex");
            int iTipo = header.getIndex("tipo");
            int iNacionalFederal = header.getIndex("nacionalfederal");
            int iImportadosFederal = header.getIndex("importadosfederal");
            int iEstadual = header.getIndex("estadual");
            int iMunicipal = header.getIndex("municipal");
            int iVigenciaInicio = header.getIndex("vigenciainicio");
            int iVigenciaFim = header.getIndex("vigenciafim");

            // The counter advances before blank lines are skipped, keeping the displayed number in
            // step with the file line.
            int ii = 1;
            foreach (string line in lines.Skip(1))
            {
                status = $"{"Importando linha"} {ii} de {maxNum}.";
                progress.Report(23);
                ii++;

                // Blank lines and lines too short to hold the code produce no record.
                if (string.IsNullOrWhiteSpace(line))
                    continue;

                String[] cols = line.Split(';');
                if (cols.Length <= iCodigo)
                    continue;
                // The ex column is read as an integer only when its index is valid and the line is
                // long enough; otherwise it is 0.
                var exportacao = (cols.Length > iExportacao && iExportacao.isGreaterThanEqualToZero()) ? cols[iExportacao].toInt() : 0;
                // A zero or missing export suffix becomes an empty string: "01" becomes "1", while
                // "" or "0" becomes "", matching rows stored without an Ex.
                var exportacaoDigitada = exportacao.isGreaterThanZero() ? exportacao.ToString() : string.Empty;
                // The lookup runs before the column-length guards below; a line too short to hold
                // the code is skipped above, and a header missing "codigo" fails here on the array
                // index.
                c = getByNcm(cols[iCodigo], exportacaoDigitada);

                // Each field is written only when its column exists in the header and in this
                // line, so missing columns leave the loaded record's value untouched.
                if (cols.Length > iCodigo && iCodigo.isGreaterThanEqualToZero())
                    c.NCM = cols[iCodigo];
                if (cols.Length > iExportacao && iExportacao.isGreaterThanEqualToZero())
                    c.Ex = exportacaoDigitada;
                if (cols.Length > iTipo && iTipo.isGreaterThanEqualToZero())
                    c.Tabela = cols[iTipo].toInt();
                if (cols.Length > iNacionalFederal && iNacionalFederal.isGreaterThanEqualToZero())
                    c.Aliq_Nacional = cols[iNacionalFederal].replacePontoPorVirgula().toDecimal();
                if (cols.Length > iImportadosFederal && iImportadosFederal.isGreaterThanEqualToZero())
                    c.Aliq_Importado = cols[iImportadosFederal].replacePontoPorVirgula().toDecimal();
                if (cols.Length > iEstadual && iEstadual.isGreaterThanEqualToZero())
                    c.AliqEstadual = cols[iEstadual].replacePontoPorVirgula().toDecimal();
                if (cols.Length > iMunicipal && iMunicipal.isGreaterThanEqualToZero())
                    c.AliqMunicipal = cols[iMunicipal].replacePontoPorVirgula().toDecimal();
                if (cols.Length > iVigenciaInicio && iVigenciaInicio.isGreaterThanEqualToZero())
                    c.InicioVigencia = cols[iVigenciaInicio].toDateTime();
                if (cols.Length > iVigenciaFim && iVigenciaFim.isGreaterThanEqualToZero())
                    c.FimVigencia = cols[iVigenciaFim].toDateTime();

                // Every imported row is marked imported, replacing any earlier status, including
                // deleted.
                c.Status = Status.importado.toInt();

                // save applies the usual permission check; a row found by NCM/Ex keeps its Ide and
                // is updated, while a new one gets an Ide and the next Ordem.
                save(c);
            }

            status = "Processo concluído.";
        }

        /// <summary>
        /// Método responsável por listar conforme os id's de carga tributária
        /// </summary>
        /// <param name="idesCargaTributaria">IDs de Carga tributaria</param>
        /// <returns>List</returns>
        public static List<Entity.Carga_Tributaria> listCargaTributariaByIdes(IEnumerable<Guid> idesCargaTributaria)
        {
            // An empty set returns at once, without building an IN clause with no values.
            if (!idesCargaTributaria.Any()) return new List<Entity.Carga_Tributaria>();
            Carga_TributariaDAL db = new Carga_TributariaDAL();
            // The Guids go into an IN clause; only Status is passed as a parameter, and deleted
            // rows are excluded.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.inForGuid(() => db.tbl.Ide, idesCargaTributaria) + " AND \r\n                            " +
                        DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.deletado.toInt())
            };
            return db.list();
        }

        #endregion Public Methods
    }
}
