/*
 * Business rules for city records: validation, lookup by key, number, name or state and name,
 * paged search, bulk import from a downloaded semicolon-separated file, and mapping a state name
 * to its two-letter code. Every query builds a fresh DAL.CidadesDAL, sets its where text and a
 * parameter list whose names come from SqlFilter.get on the same column, then calls one read or
 * write method. Deletion through del is logical: it sets Status to the Exclusion value and saves,
 * and most listing queries filter that value out with a notEqual condition. save and saveToBridge
 * both validate, assign a Guid when missing, and choose insert or update by whether a row with the
 * same Ide exists. Entity.Login.get.IsSyncBridge changes behaviour throughout, relaxing
 * validation, skipping the permission check and keeping the incoming change date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// Holds only static members; each method creates its own DAL instance, so calls share no state
    /// apart from the static UrlImport.
    /// </summary>
    public class CidadesBLL
    {
        /// <summary>
        /// Read by importCidades at the start of each import; being a public static field, it can
        /// be reassigned before an import to read another file.
        /// </summary>
        public static string UrlImport = "http://downloads.example/files/cidadesibge.csv";

        /// <summary>
        /// Throws ExceptionFP at the first failed rule, checking name, then UF, then Cod_UF. In
        /// bridge mode the city code and duplicate checks are skipped, so a record with Cod_Cidade
        /// 0 or a duplicate name can pass.
        /// </summary>
        public static void isValid(Entity.Cidades obj)
        {
            if (string.IsNullOrEmpty(obj.Cidade))
                throw new Util.Exceptions.ExceptionFP("Cidade é obrigatório.");

            if (string.IsNullOrEmpty(obj.UF))
                throw new Util.Exceptions.ExceptionFP("UF é obrigatório");

            if (obj.Cod_UF == 0)
                throw new Util.Exceptions.ExceptionFP("Código UF é obrigatório.");
            if (!Entity.Login.get.IsSyncBridge)
            {
                if (obj.Cod_Cidade == 0)
                    throw new Util.Exceptions.ExceptionFP("Código cidade é obrigatório.");

                // This check queries the database, so every validation outside bridge mode costs
                // one extra round trip.
                if (valExists(obj))
                    throw new Util.Exceptions.ExceptionFP("Já existe uma cidade com o nome e UF informados");
            }
        }

        /// <summary>
        /// Returns true when no row carries obj.Ide. Status is not filtered, so a logically deleted
        /// row still counts as existing, and save then updates it instead of inserting a second row
        /// with the same key.
        /// </summary>
        public static bool valNotExists(Entity.Cidades obj)
        {
            DAL.CidadesDAL db = new DAL.CidadesDAL();
            db.where =
            "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ")";
            // The parameter name is produced from the same column lambda used in the where text,
            // which keeps the placeholder and the parameter in step.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide),
                        SqlDbType.UniqueIdentifier, obj.Ide)
                }
            };

            return db.notExists();
        }

        /// <summary>
        /// True when a different record (other Ide) with the same UF and city name exists and is
        /// not marked Exclusion. Excluding the record's own Ide lets an unchanged record be saved
        /// again. Example: saving Campinas/SP with a new Guid while an active Campinas/SP row
        /// exists returns true and isValid throws; if that row had Status Exclusion it is ignored
        /// and this returns false.
        /// </summary>
        public static bool valExists(Entity.Cidades obj)
        {
            DAL.CidadesDAL db = new DAL.CidadesDAL();
            db.where =
                    "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Ide) + ") AND " +
                    "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ") AND " +
                    "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.UF) + ") AND" +
                    "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Cidade) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            { 
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide),
                        SqlDbType.UniqueIdentifier, obj.Ide)
                },
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Cidade),
                        SqlDbType.VarChar, obj.Cidade)
                },
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.UF),
                        SqlDbType.VarChar, obj.UF)
                },
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), 
                        SqlDbType.Int, Util.Enumerators.Registro.Status.Exclusion.toInt())
                }
            };
            return db.exists();
        }

        /// <summary>
        /// Validates, reuses the key of an existing row with the same UF and name, stamps the
        /// change date outside bridge mode, then inserts or updates. Because isValid runs before
        /// the key is adopted, an active duplicate still throws outside bridge mode; adoption takes
        /// effect when the matching row is logically deleted or the duplicate check is skipped in
        /// bridge mode.
        /// </summary>
        public static void save(Entity.Cidades obj)
        {
            // Looked up before validation so that obj still carries its own Ide when valExists
            // runs. get uppercases both values, so obj.UF and obj.Cidade must not be null here.
            var objOLD = BLL.CidadesBLL.get(obj.UF, obj.Cidade);

            isValid(obj);
            // When no row matches, the empty-Guid check below leaves obj.Ide unchanged; when one
            // matches with another key, obj takes that key so the write lands on the existing row.
            if (objOLD.Ide.Equals(obj.Ide) == false)
            {
                if (objOLD.Ide.Equals(System.Guid.Empty) == false)
                {
                    obj.Ide = objOLD.Ide;
                }
            }

            // A record that still has no key after the lookup gets a new Guid, which makes
            // valNotExists true and leads to an insert.
            if (obj.Ide.Equals(System.Guid.Empty))
                obj.Ide = System.Guid.NewGuid();

            // In bridge mode Data_Alteracao and SaveWeb keep whatever values arrived with the
            // object.
            if (Entity.Login.get.IsSyncBridge == false)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            DAL.CidadesDAL db = new DAL.CidadesDAL();
            // The choice depends only on Ide, not on name or Status.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Entry point for interactive saves and the importer. The permission check for writing on
        /// the Cidades screen runs only outside bridge mode, and save runs once that call returns.
        /// </summary>
        public static void SaveAndValidPermissao(Entity.Cidades obj)
        {
            if (Entity.Login.get.IsSyncBridge == false)
                BLL.PermissionValidatorBLL.valPermissao(Entity.Tela.Cidades,
                    Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, null);

            save(obj);
        }

        /// <summary>
        /// Bridge variant of save: it does not adopt an existing key but removes conflicting rows
        /// first. Example: incoming Ide A, table holds one Campinas/SP row with Ide B, so those
        /// rows are deleted and A is inserted. With only row A present nothing is deleted and A is
        /// updated. With rows A and C both present, Count is 2, both are deleted, and A is then
        /// inserted.
        /// </summary>
        public static void saveToBridge(Entity.Cidades obj)
        {
            isValid(obj);

            if (obj.Ide.Equals(Guid.Empty))
                obj.Ide = Guid.NewGuid();

            // The date is stamped only when IsSyncBridge is false; from a bridge caller the
            // incoming date is kept.
            if (Entity.Login.get.IsSyncBridge == false)
                obj.Data_Alteracao = DateTime.Now;

            // list ignores Status, so logically deleted rows with the same UF and name also count
            // as conflicts.
            List<Entity.Cidades> lstCidades = BLL.CidadesBLL.list(obj.UF, obj.Cidade);
            DAL.CidadesDAL db = new DAL.CidadesDAL();

            // && binds tighter than ||, so this reads as (at least one match and the first has
            // another key) or more than one match.
            if (lstCidades.Count.isGreaterThanZero() && obj.Ide.isNotEquals(lstCidades[0].Ide) || lstCidades.Count > 1)
            {
                // The filter values come from the first matching row, uppercased, so all rows
                // sharing its UF and name are targeted.
                db.where = DALCore.Databases.SqlRecords.SqlFilter.upperEqualOnlyField(() => db.tbl.UF) + " AND " +
                              DALCore.Databases.SqlRecords.SqlFilter.upperEqualOnlyField(() => db.tbl.Cidade);
                db.param = new List<System.Data.SqlClient.SqlParameter>
                {
                    {
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(
                            DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.UF),
                            SqlDbType.VarChar, lstCidades[0].UF.ToUpper())
                    },
                    {
                        DALCore.Databases.SqlRecords.SqlDbParameter.create(
                            DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Cidade),
                            SqlDbType.VarChar, lstCidades[0].Cidade.ToUpper())
                    }
                };
                // Removes the matching rows through the DAL with the filter above, rather than
                // setting Status the way del in this class does.
                db.del();
            }

            if (valNotExists(obj))
            {
                db.insert(obj);
            }
            else
                db.update(obj);
        }

        /// <summary>
        /// Logical delete: loads the record, marks it Exclusion and passes it through save, so
        /// validation, date stamping and the insert-or-update choice all apply, but no permission
        /// check is made.
        /// </summary>
        public static void del(Guid pk)
        {
            var obj = BLL.CidadesBLL.get(pk);
            obj.Status = Util.Enumerators.Registro.Status.Exclusion.toInt();
            BLL.CidadesBLL.save(obj);
        }

        /// <summary>
        /// Lookup by the Guid key, regardless of Status.
        /// </summary>
        public static Entity.Cidades get(Guid pk)
        {
            var db = new DAL.CidadesDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Ide),
                        SqlDbType.UniqueIdentifier, pk)
                }
            };
            return db.get();
        }

        /// <summary>
        /// Matches the parameter against the integer Id column.
        /// </summary>
        public static Entity.Cidades get(int ordem)
        {
            DAL.CidadesDAL db = new DAL.CidadesDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.Id) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Id),
                        SqlDbType.Int, ordem)
                }
            };

            return db.get();
        }

        /// <summary>
        /// UF is not part of the filter, so a name shared by cities in several states matches more
        /// than one row.
        /// </summary>
        public static Entity.Cidades get(string cidade)
        {
            DAL.CidadesDAL db = new DAL.CidadesDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.collateEqual(() => db.tbl.Cidade) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Cidade),
                        SqlDbType.VarChar, cidade)
                }
            };
            return db.get();
        }

        /// <summary>
        /// Both values are uppercased with ToUpper, so a null uf or cidade raises
        /// NullReferenceException before any query runs.
        /// </summary>
        public static Entity.Cidades get(string uf, string cidade)
        {
            DAL.CidadesDAL db = new DAL.CidadesDAL();
            db.where =
            DALCore.Databases.SqlRecords.SqlFilter.collateEqual(() => db.tbl.UF) + " AND " +
            DALCore.Databases.SqlRecords.SqlFilter.collateEqual(() => db.tbl.Cidade);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.UF),
                        SqlDbType.VarChar, uf.ToUpper())
                },
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Cidade),
                        SqlDbType.VarChar, cidade.ToUpper())
                }
            };

            return db.get();
        }

        /// <summary>
        /// Same filter as get(uf, cidade) but returns every match, including rows marked Exclusion,
        /// which saveToBridge relies on to find conflicts.
        /// </summary>
        public static List<Entity.Cidades> list(string uf, string cidade)
        {
            DAL.CidadesDAL db = new DAL.CidadesDAL();
            db.where =
            DALCore.Databases.SqlRecords.SqlFilter.collateEqual(() => db.tbl.UF) + " AND " +
            DALCore.Databases.SqlRecords.SqlFilter.collateEqual(() => db.tbl.Cidade);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.UF),
                        SqlDbType.VarChar, uf.ToUpper())
                },
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Cidade),
                        SqlDbType.VarChar, cidade.ToUpper())
                }
            };

            return db.list();
        }

        /// <summary>
        /// No where text or parameters are set before listAll.
        /// </summary>
        public static List<Entity.Cidades> getAll()
        {
            DAL.CidadesDAL db = new DAL.CidadesDAL();
            return db.listAll();
        }

        /// <summary>
        /// Active cities of one state ordered by name. Unlike get and list, uf is passed as given,
        /// not uppercased, and uses equal rather than collateEqual.
        /// </summary>
        public static List<Entity.Cidades> listByUF(string uf)
        {
            DAL.CidadesDAL db = new DAL.CidadesDAL();
            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.equal(() => db.tbl.UF) + ") AND (" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.UF),
                        SqlDbType.VarChar, uf)
                },
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), 
                        SqlDbType.Int, Util.Enumerators.Registro.Status.Exclusion.toInt())
                }
            };
            db.orderby = DALCore.Databases.SqlRecords.SqlField.onlyField(() => db.tbl.Cidade);
            return db.listOrderBy();
        }

        /// <summary>
        /// Paged search over non-excluded cities. An empty order_by falls back to ascending
        /// Cod_Cidade; skip and take go straight to the DAL's paginated query.
        /// </summary>
        public static List<Entity.Cidades> list(string search_criteria, string order_by, int skip, int take)
        {
            DAL.CidadesDAL db = new DAL.CidadesDAL();

            db.where = "(" + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status) + ")";


            // order_by is used as given, as order text, when it is not empty.
            db.orderby = !string.IsNullOrEmpty(order_by) ? order_by : (DALCore.Databases.SqlRecords.SqlOrderBy.ascending(() => db.tbl.Cod_Cidade) ?? "");

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status), 
                        SqlDbType.Int, Util.Enumerators.Registro.Status.Exclusion.toInt())
                }
            };

            // A null or empty criteria leaves only the Status filter, returning every active city
            // page by page.
            if (string.IsNullOrEmpty(search_criteria) == false)
            {
                // Safe because the criteria is known to be non-empty. A leading asterisk switches
                // to multi-term matching.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    // Example: "*sao*paulo" becomes ["SAO", "PAULO"], each term applied through
                    // likeAll to both name and code. A lone "*" yields a single empty term.
                    var splitted = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND ((" + DALCore.Databases.SqlRecords.SqlFilter.likeAll(() => db.tbl.Cidade, splitted, true, null, "", null, true, false) + ")\r\n                                OR (" +
                        DALCore.Databases.SqlRecords.SqlFilter.likeAll(() => db.tbl.Cod_Cidade, splitted, false, null, "", null, true, false) + "))";
                }
                else
                {
                    // Without an asterisk the search is a prefix match on name or code: "Cam" is
                    // bound as "Cam%" to both parameters.
                    db.where += " AND ((" + DALCore.Databases.SqlRecords.SqlFilter.like(() => db.tbl.Cidade, null, null, "", true, null, false) + ")\r\n                                OR (" +
                        DALCore.Databases.SqlRecords.SqlFilter.like(() => db.tbl.Cod_Cidade, null, null, "", false, null, false) + "))";

                    db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Cidade),
                        SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Cod_Cidade),
                        SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            db.skip = skip;
            db.take = take;


            return db.listOrderByPagination();
        }

        /// <summary>
        /// An empty input returns a new empty list without querying. The sequence is enumerated by
        /// Any and again by inForGuid, so a lazy sequence is evaluated twice.
        /// </summary>
        public static List<Entity.Cidades> listCidadeByIdes(IEnumerable<Guid> ideCidades)
        {
            if (!ideCidades.Any()) return new List<Entity.Cidades>();
            var db = new DAL.CidadesDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.inForGuid(() => db.tbl.Ide, ideCidades) + " AND \r\n                            "
                + DALCore.Databases.SqlRecords.SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                {
                    DALCore.Databases.SqlRecords.SqlDbParameter.create(
                        DALCore.Databases.SqlRecords.SqlFilter.get(() => db.tbl.Status),
                        SqlDbType.Int, Util.Enumerators.Registro.Status.Exclusion.toInt())
                }
            };
            return db.list();
        }

        #region Import File

        /// <summary>
        /// Downloads the file, locates columns by header name, and saves each data row as an active
        /// city through SaveAndValidPermissao. status is a ref parameter updated before each
        /// ReportProgress call, and the percentage passed stays at 23 throughout.
        /// </summary>
        public static void importCidades(BackgroundWorker worker, ref string status)
        {
            try
            {

                status = "Efetuando download do arquivo";
                worker.ReportProgress(23);

                var csvCidades = Util.Tool.downloadCSV(UrlImport);

                Entity.Cidades objCidade = new Entity.Cidades();

                // First() throws when the download returns no lines. Header names are matched
                // case-sensitively, and a missing name gives index -1, which then makes the column
                // access below throw.
                var header = csvCidades.First().Split(';');
                int indexUf = Array.FindIndex(header, i => i.Equals("UF"));
                int indexCodUf = Array.FindIndex(header, i => i.Equals("Cod_UF"));
                int indexCodCidade = Array.FindIndex(header, i => i.Equals("Cod_Cidade"));
                int indexCidade = Array.FindIndex(header, i => i.Equals("Cidade"));

                // Counts data rows from 1, so the first line after the header is reported as
                // "Importando linha 1".
                var linha = 1;
                foreach (var item in csvCidades.Skip(1))
                {
                    // Cancelling stops between rows; rows already saved remain saved.
                    if (worker.CancellationPending) return;

                    status = "Importando linha " + linha;
                    worker.ReportProgress(23);
                    linha++;
                    var colunas = item.Split(';');

                    int codUF;
                    int codCidade;

                    // Rows whose Cod_UF or Cod_Cidade is not an integer are skipped without any
                    // error or report.
                    if (int.TryParse(colunas[indexCodUf], out codUF) && int.TryParse(colunas[indexCodCidade], out codCidade))
                    {
                        // Reusing the stored record by UF and name makes a re-import update
                        // existing cities instead of adding copies.
                        objCidade = BLL.CidadesBLL.get(colunas[indexUf], colunas[indexCidade]);

                        if (colunas.Length >= indexUf) objCidade.UF = colunas[indexUf];

                        if (colunas.Length >= indexCodUf) objCidade.Cod_UF = int.Parse(colunas[indexCodUf]);

                        int codigoCidade;
                        if (colunas.Length >= indexCodCidade && int.TryParse(colunas[indexCodCidade], out codigoCidade))
                            objCidade.Cod_Cidade = int.Parse(colunas[indexCodCidade]);

                        if (colunas.Length >= indexCidade) objCidade.Cidade = colunas[indexCidade];

                        // Forcing NonExclusion means an import reactivates cities that were
                        // logically deleted.
                        objCidade.Status = Util.Enumerators.Registro.Status.NonExclusion.toInt();

                        // Each row goes through the permission check and full validation, so a
                        // failure on one row ends the whole import with the rows before it already
                        // written.
                        BLL.CidadesBLL.SaveAndValidPermissao(objCidade);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Returns the two-letter code for a state given either its full name or its code, compared
        /// with equalsIgnoreCaseAccents. Example: "São Paulo" or "SP" returns "SP".
        /// </summary>
        public static string convertToUf(String estado)
        {
            var attIcms = string.Empty;
            if (estado.equalsIgnoreCaseAccents("Acre") || estado.equalsIgnoreCaseAccents("AC"))
            {
                attIcms = "AC";
            }
            else if (estado.equalsIgnoreCaseAccents("Alagoas") || estado.equalsIgnoreCaseAccents("AL"))
            {
                attIcms = "AL";
            }
            else if (estado.equalsIgnoreCaseAccents("Amazonas") || estado.equalsIgnoreCaseAccents("AM"))
            {
                attIcms = "AM";
            }
            else if (estado.equalsIgnoreCaseAccents("Amapá") || estado.equalsIgnoreCaseAccents("AP"))
            {
                attIcms = "AP";
            }
            else if (estado.equalsIgnoreCaseAccents("Bahia") || estado.equalsIgnoreCaseAccents("BA"))
            {
                attIcms = "BA";
            }
            else if (estado.equalsIgnoreCaseAccents("Ceará") || estado.equalsIgnoreCaseAccents("CE"))
            {
                attIcms = "CE";
            }
            else if (estado.equalsIgnoreCaseAccents("Distrito Federal") || estado.equalsIgnoreCaseAccents("DF"))
            {
                attIcms = "DF";
            }
            else if (estado.equalsIgnoreCaseAccents("Espírito Santo") || estado.equalsIgnoreCaseAccents("ES"))
            {
                attIcms = "ES";
            }
            else if (estado.equalsIgnoreCaseAccents("Goiás") || estado.equalsIgnoreCaseAccents("GO"))
            {
                attIcms = "GO";
            }
            else if (estado.equalsIgnoreCaseAccents("Maranhão") || estado.equalsIgnoreCaseAccents("MA"))
            {
                attIcms = "MA";
            }
            else if (estado.equalsIgnoreCaseAccents("Minas Gerais") || estado.equalsIgnoreCaseAccents("MG"))
            {
                attIcms = "MG";
            }
            else if (estado.equalsIgnoreCaseAccents("Mato Grosso do Sul") || estado.equalsIgnoreCaseAccents("MS"))
            {
                attIcms = "MS";
            }
            else if (estado.equalsIgnoreCaseAccents("Mato Grosso") || estado.equalsIgnoreCaseAccents("MT"))
            {
                attIcms = "MT";
            }
            else if (estado.equalsIgnoreCaseAccents("Pará") || estado.equalsIgnoreCaseAccents("PA"))
            {
                attIcms = "PA";
            }
            else if (estado.equalsIgnoreCaseAccents("Paraíba") || estado.equalsIgnoreCaseAccents("PB"))
            {
                attIcms = "PB";
            }
            else if (estado.equalsIgnoreCaseAccents("Pernambuco") || estado.equalsIgnoreCaseAccents("PE"))
            {
                attIcms = "PE";
            }
            else if (estado.equalsIgnoreCaseAccents("Piauí") || estado.equalsIgnoreCaseAccents("PI"))
            {
                attIcms = "PI";
            }
            else if (estado.equalsIgnoreCaseAccents("Paraná") || estado.equalsIgnoreCaseAccents("PR"))
            {
                attIcms = "PR";
            }
            else if (estado.equalsIgnoreCaseAccents("Rio de Janeiro") || estado.equalsIgnoreCaseAccents("RJ"))
            {
                attIcms = "RJ";
            }
            else if (estado.equalsIgnoreCaseAccents("Rio Grande do Norte") || estado.equalsIgnoreCaseAccents("RN"))
            {
                attIcms = "RN";
            }
            else if (estado.equalsIgnoreCaseAccents("Rondônia") || estado.equalsIgnoreCaseAccents("RO"))
            {
                attIcms = "RO";
            }
            else if (estado.equalsIgnoreCaseAccents("Roraima") || estado.equalsIgnoreCaseAccents("RR"))
            {
                attIcms = "RR";
            }
            else if (estado.equalsIgnoreCaseAccents("Rio Grande do Sul") || estado.equalsIgnoreCaseAccents("RS"))
            {
                attIcms = "RS";
            }
            else if (estado.equalsIgnoreCaseAccents("Santa Catarina") || estado.equalsIgnoreCaseAccents("SC"))
            {
                attIcms = "SC";
            }
            else if (estado.equalsIgnoreCaseAccents("Sergipe") || estado.equalsIgnoreCaseAccents("SE"))
            {
                attIcms = "SE";
            }
            else if (estado.equalsIgnoreCaseAccents("São Paulo") || estado.equalsIgnoreCaseAccents("SP"))
            {
                attIcms = "SP";
            }
            else if (estado.equalsIgnoreCaseAccents("Tocantins") || estado.equalsIgnoreCaseAccents("TO"))
            {
                attIcms = "TO";
            }
            else
            {
                // Any value matching none of the 27 entries, such as an empty string, returns
                // "EX".
                attIcms = "EX";
            }
            return attIcms;
        }
        #endregion
    }
}
