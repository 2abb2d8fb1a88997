/*
 * Manages measurement-unit records: it validates, saves, soft-deletes, looks up and lists them,
 * and imports them from semicolon-separated lines fetched over HTTP. Each query creates its own
 * UnidadeMedidaDAL and fills its where string and a matching SqlParameter list before calling get,
 * list, insert, update or updateField. Every read except valNotExists leaves out rows whose Status
 * equals Inativo, the value del writes. save and saveWithoutEntity both run isValid first, stamp
 * DataAlteracao unless the login is a sync bridge, then insert or update. checkPossibilidadesUNs
 * maps free-text unit spellings onto stored codes through getUnidade, falling back to UNID.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using DAL;
using DAL.Repositorys;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class UnidadeMedidaBLL
    {
        /// <summary>
        /// Static, so one instance is shared by every caller of the class for the life of the
        /// process.
        /// </summary>
        static UnidadeMedidaRepository db = new UnidadeMedidaRepository();

        /// <summary>
        /// Throws ExceptionFP on an empty Codigo before checking Nome, so a record missing both
        /// reports only the code message; returns true otherwise.
        /// </summary>
        public static bool isValid(UnidadeMedida unidade, bool atualizacao = false)
        {
            if (unidade.Codigo.isEmpty())
                throw new ExceptionFP("Unidade é obrigatória");

            if (unidade.Nome.isEmpty())
                throw new ExceptionFP("Descrição é obrigatória");

            return true;
        }

        /// <summary>
        /// Filters on Ide alone with no Status condition, so an inactive row with the same Ide
        /// still counts as existing and save will update it rather than insert.
        /// </summary>
        public static bool valNotExists(UnidadeMedida obj)
        {
            UnidadeMedidaDAL db = new UnidadeMedidaDAL();

            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";

            db.param = new List<SqlParameter>()
            {
                { SqlDbParameter.create(SqlFilter.get(() =>  db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide) }
            };

            return db.notExists();
        }

        public static void save(UnidadeMedida unidadeMedida, bool atualizacao = false)
        {
            // The id is assigned before validation and the existence check, so a new unit reaches
            // valNotExists with a fresh Guid and is inserted.
            if (unidadeMedida.Ide.Equals(Guid.Empty))
                unidadeMedida.Ide = Guid.NewGuid();

            isValid(unidadeMedida, atualizacao);

            // Imports pass atualizacao as true and sync-bridge logins are excluded, so both skip
            // the permission check and logging; the permission check runs before the log is
            // written.
            if (!atualizacao && !Login.get.IsSyncBridge)
            {
                PermissionValidatorBLL.valPermissao(Entity.Tela.Unidade, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                saveLogUnidadeMedida(unidadeMedida);
            }

            // Local edits get the current time and SaveWeb reset to false; sync-bridge saves keep
            // whatever DataAlteracao and SaveWeb they arrive with.
            if (!Login.get.IsSyncBridge) 
            {
                unidadeMedida.DataAlteracao = DateTime.Now;
                unidadeMedida.SaveWeb = false;
            }

            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            if (valNotExists(unidadeMedida)) // insert
                db.insert(unidadeMedida);
            else // update
                db.update(unidadeMedida);
        }

        /// <summary>
        /// Unlike save, chooses insert or update only from whether Ide is empty, with no existence
        /// query and no permission check, so a non-empty Ide always goes to update.
        /// </summary>
        public static void saveWithoutEntity(UnidadeMedida o, bool atualizacao = false)
        {
            isValid(o, atualizacao);

            // Runs before the id is assigned, so for a new unit the advanced log receives the
            // empty Ide.
            if (Entity.Login.get.Filial.LogAvancado)
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Avancado, Entity.Tela.Unidade, o.Ide, o, UnidadeMedidaBLL.get(o.Ide), true);

            // SaveWeb is left as given here, unlike in save.
            if (!Login.get.IsSyncBridge)
                o.DataAlteracao = DateTime.Now;

            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            if (o.Ide.Equals(Guid.Empty))
            {
                o.Ide = Guid.NewGuid();
                db.insert(o);
            }
            else
                db.update(o);
        }

        /// <summary>
        /// Called by save before the insert or update, so get still returns the stored version that
        /// the advanced log pairs with the incoming object; the Gravar entry is written whether or
        /// not advanced logging is on.
        /// </summary>
        public static void saveLogUnidadeMedida(UnidadeMedida unidadeMedida)
        {
            if (Entity.Login.get.Filial.LogAvancado)
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Avancado, Entity.Tela.Unidade, unidadeMedida.Ide, unidadeMedida, UnidadeMedidaBLL.get(unidadeMedida.Ide), true);

            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar,
                     Entity.Tela.Unidade.logGravou(unidadeMedida.Ide.ToString()),Entity.Tela.Unidade, false
                    );

        }

        /// <summary>
        /// Soft delete: permission, then product usage, then the log, then the update, so a unit
        /// still used by a product throws before anything is logged or written.
        /// </summary>
        public static void del(Guid guid)
        {
            PermissionValidatorBLL.valPermissao(Entity.Tela.Unidade, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

            isValidDelete(guid);

            LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar,
                     Entity.Tela.Unidade.logApagou(guid.ToString()), Entity.Tela.Unidade, false);

            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            // Updates only Status, DataAlteracao and SaveWeb for the row matching Ide; the row
            // itself stays in the table.
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Status) + @",
                            " + SqlFilter.equalOnlyField(() => db.tbl.DataAlteracao) + @",
                            " + SqlFilter.equalOnlyField(() => db.tbl.SaveWeb);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide) ?? "";

            // Status becomes Inativo, which every read in this class excludes, so the unit
            // disappears from lookups and lists.
            db.param = new List<SqlParameter>()
            {
                { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Inativo.toInt()) },
                { SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime, DateTime.Now) },
                { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, guid) },
                { SqlDbParameter.create(SqlFilter.get(() => db.tbl.SaveWeb), System.Data.SqlDbType.Bit, false) }
            };

            db.updateField();
        }


        /// <summary>
        /// Upper-cases the text and tests it against alias groups in order; for example "kgs"
        /// becomes "KGS", matches the KG group and loads code KG. Note that "MT" loads code M and
        /// "LT" loads LITRO. Unmatched text goes to getUnidade unchanged, where a leading "*" still
        /// triggers a prefix search.
        /// </summary>
        public static UnidadeMedida checkPossibilidadesUNs(string texto)
        {
            UnidadeMedida unidadeUM = new UnidadeMedida();

            if (texto.ToUpper().Equals("AMP") || texto.ToUpper().Equals("AMPOLA"))
                unidadeUM = getUnidade("AMPOLA");
            else if (texto.ToUpper().Equals("CAI") || texto.ToUpper().Equals("CAIX") || texto.ToUpper().Equals("CAIXA") || texto.ToUpper().Equals("CX"))
                unidadeUM = getUnidade("CX");
            else if (texto.ToUpper().Equals("DZ") || texto.ToUpper().Equals("DUZIA"))
                unidadeUM = getUnidade("DUZIA");
            else if (texto.ToUpper().Equals("EMB") || texto.ToUpper().Equals("EMBAL"))
                unidadeUM = getUnidade("EMBAL");
            else if (texto.ToUpper().Equals("FAR") || texto.ToUpper().Equals("FRD") || texto.ToUpper().Equals("FARDO"))
                unidadeUM = getUnidade("FARDO");
            else if (texto.ToUpper().Equals("GRAMA") || texto.ToUpper().Equals("G") || texto.ToUpper().Equals("GR") || texto.ToUpper().Equals("GRAMAS"))
                unidadeUM = getUnidade("GRAMAS");
            else if (texto.ToUpper().Equals("KILO") || texto.ToUpper().Equals("QUILO") || texto.ToUpper().Equals("KGS") || texto.ToUpper().Equals("KG"))
                unidadeUM = getUnidade("KG");
            else if (texto.ToUpper().Equals("LT") || texto.ToUpper().Equals("LIT") || texto.ToUpper().Equals("LITRO"))
                unidadeUM = getUnidade("LITRO");
            else if (texto.ToUpper().Equals("MT") || texto.ToUpper().Equals("METRO") || texto.ToUpper().Equals("MTS") || texto.ToUpper().Equals("M"))
                unidadeUM = getUnidade("M");
            else if (texto.ToUpper().Equals("PAC") || texto.ToUpper().Equals("PCT") || texto.ToUpper().Equals("PACOTE"))
                unidadeUM = getUnidade("PACOTE");
            else if (texto.ToUpper().Equals("PÇ") || texto.ToUpper().Equals("PECA") || texto.ToUpper().Equals("PEÇA") || texto.ToUpper().Equals("PC"))
                unidadeUM = getUnidade("PC");
            else if (texto.ToUpper().Equals("UN") || texto.ToUpper().Equals("UNI") || texto.ToUpper().Equals("UND") || texto.ToUpper().Equals("UNID"))
                unidadeUM = getUnidade("UNID");
            else
                unidadeUM = getUnidade(texto);

            // A spelling that finds no active unit, such as "XYZ", falls back to the UNID lookup.
            if (unidadeUM.Ide.isEmpty())
                unidadeUM = getUnidade("UNID");

            return unidadeUM;
        }

        /// <summary>
        /// Downloads the unit CSV synchronously; any network or HTTP error from GetResponse
        /// propagates to the caller.
        /// </summary>
        public static string[] GetCSV()
        {
            string url = @"http://files.example/files/unidades.csv";
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
            string[] linhas;
            using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream()))
            {
                // Splitting on the characters of Environment.NewLine makes each of them a
                // separator, and RemoveEmptyEntries drops the blank pieces a two-character newline
                // would leave, so each element is one non-empty line.
                linhas = streamReader.ReadToEnd().Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                streamReader.Close();
            }

            return linhas;
        }

        /// <summary>
        /// Expects at least "code;name"; a line with no semicolon makes vals[1] throw
        /// IndexOutOfRangeException.
        /// </summary>
        public static void importUnidade(string line, bool adicionaFracionados = false)
        {
            var vals = line.Split(char.Parse(";"));

            // A code of 11 or more characters, e.g. "ABCDEFGHIJK", is skipped without saving.
            if (vals[0].ToString().Length > 10) // ignora na importacao
                return;

            UnidadeMedida o;
            // The unit is looked up by its code (a new one when there is none); with
            // adicionaFracionados the save goes through saveWithoutEntity, otherwise through save.
            // Either way the code and name below overwrite whatever record was found.
            o = UnidadeMedidaBLL.getUnidade(vals[0].ToString());

            // The code is stored upper-cased, and getUnidade upper-cases its lookup too, so "kg"
            // and "KG" resolve to the same row.
            o.Codigo = vals[0].ToString().ToUpper();
            o.Nome = vals[1].ToString();

            // Only with adicionaFracionados are KG, MT and LT flagged as fractional; the flag is
            // never cleared here.
            if (adicionaFracionados && (o.Codigo.Equals("KG") || o.Codigo.Equals("MT") || o.Codigo.Equals("LT")))
                o.QtdeFracionada = true;

            // Both branches pass atualizacao as true, so the save path skips the permission check
            // and logging.
            if (adicionaFracionados) 
                saveWithoutEntity(o, true);
            else
                UnidadeMedidaBLL.save(o, true);
        }

        /// <summary>
        /// An empty code returns a blank UnidadeMedida without querying; callers test its Ide to
        /// detect "not found".
        /// </summary>
        public static UnidadeMedida getUnidade(string codigoUnidade)
        {
            if (codigoUnidade.isEmpty()) return new UnidadeMedida();

            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status, null, null) + ")";
            db.param = new List<SqlParameter>()
                {
                    { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Inativo.toInt()) }
                };
            // A leading "*" means a prefix search: "*kg" becomes the LIKE value "KG%". Otherwise
            // the upper-cased code must match exactly.
            if (codigoUnidade.StartsWith("*"))
            {
                db.where += " AND (" + SqlFilter.like(() => db.tbl.Codigo, null, null, "", true, null, true) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, codigoUnidade.ToUpper().Substring(1) + "%"));
            }
            else
            {
                db.where += " AND (" + SqlFilter.equal(() => db.tbl.Codigo, null, null, true, null, true) + ")";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, codigoUnidade.ToUpper()));
            }

            return db.get();
        }

        /// <summary>
        /// Throws with the code of a product that uses the unit, so the delete is refused.
        /// </summary>
        public static void isValidDelete(Guid guid)
        {
            if (ProdutoBLL.ValExistsUnidade(guid))
                throw new ExceptionFP("A unidade é usada em um produto: " + ProdutoBLL.getByUnidade(guid).Codigo);
        }

        /// <summary>
        /// Returns the active unit with this Ide; an inactive one is not found.
        /// </summary>
        public static UnidadeMedida get(Guid ide)
        {
            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + @") AND 
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
                {
                    { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide) },
                    { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Inativo.toInt()) }
                };

            return db.get();
        }

        /// <summary>
        /// Requires both Nome and Codigo to match an active row; neither value is upper-cased here,
        /// unlike getUnidade.
        /// </summary>
        public static UnidadeMedida get(string desc, string unidade)
        {
            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            db.where = "(" + SqlFilter.equal(() => db.tbl.Nome) + " AND " + SqlFilter.equal(() => db.tbl.Codigo) + @") AND 
                          (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
                {
                    { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, unidade) },
                    { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, desc) },
                    { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Inativo.toInt()) }
                };

            return db.get();
        }

        /// <summary>
        /// With no criteria, lists every active unit.
        /// </summary>
        public static IQueryable<UnidadeMedida> list(string search_criteria)
        {
            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + @")";
            db.param = new List<SqlParameter>()
                {
                    { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Inativo.toInt()) }
                };

            if (search_criteria.isNotEmpty())
            {
                // A leading "*" splits the rest on '*', so "*cai*x" yields ["CAI", "X"], each
                // applied through likeAll to Nome and to Codigo.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> search_list = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += " AND (" + SqlFilter.likeAll(() => db.tbl.Nome, search_list, true) + " OR " + SqlFilter.likeAll(() => db.tbl.Codigo, search_list, false) + ")";
                }
                else
                {
                    // Without "*", the text is used as a prefix on Nome or Codigo, so "ca" becomes
                    // "ca%", not upper-cased.
                    db.where += " AND (" + SqlFilter.like(() => db.tbl.Nome, null, null, "", false) + " OR " + SqlFilter.like(() => db.tbl.Codigo, null, null, "", false) + ")";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            var q = db.list();

            return q.AsQueryable();
        }

        /// <summary>
        /// An empty id list returns an empty list with no query; the ids go into the where text
        /// through inForGuid, and only Status is passed as a parameter.
        /// </summary>
        public static List<UnidadeMedida> listByIde(IEnumerable<Guid> ideUnidade)
        {
            if (!ideUnidade.Any())
                return new List<UnidadeMedida>();

            UnidadeMedidaDAL db = new UnidadeMedidaDAL();
            db.where = "(" + SqlFilter.inForGuid(() => db.tbl.Ide, ideUnidade) + @") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + @")";
            db.param = new List<SqlParameter>()
                {
                    { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Inativo.toInt()) }
                };


            var q = db.list();

            return q;
        }
    }
}
