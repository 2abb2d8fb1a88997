/*
 * Business rules for the country record (Pais): it validates, saves, soft-deletes, looks up and
 * lists rows through PaisDAL. Each query is a where string plus a parameter list, and SqlFilter
 * derives both the placeholder and the parameter name from the same column expression. Reads
 * filter out rows whose Status equals the deleted status, and deletion only sets that status and
 * saves the row again. Writes that need a log entry and a commit go through saveTransaction or
 * del, which open a DbHelper transaction, check permission, log, call save, and commit or roll
 * back. A CSV import path downloads lines and hands each one to importPais, which reuses get,
 * nextCodigo and save.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using Util.Exceptions;
using Util.Extensions;
using Util.Enumerators;
using System.Net;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class PaisBLL
    {
        public static void isValid(Pais obj)
        {
            // The bridge check runs before any field rule, and every failure surfaces as an
            // ExceptionFP that stops at the first broken rule.
            CommonBLL.verifBlockedByModoBridge();

            if (string.IsNullOrEmpty(obj.Codigo__Pais))
                throw new ExceptionFP("Código do país é obrigatório.");

            if (string.IsNullOrEmpty(obj.Nome))
                throw new ExceptionFP("Nome do país é obrigatório.");

            // new int() is 0, so a Codigo of zero or below is rejected.
            if (obj.Codigo <= new int())
                throw new ExceptionFP("Código é obrigatório.");
        }

        public static void isValidDelete(Guid ide)
        {
            // The only rule for deletion is that Cli_ForBLL reports no use of this country;
            // existence and permission are checked elsewhere.
            if (Cli_ForBLL.valExistePais(ide))
                throw new ExceptionFP("O país não pode ser excluído pois ele está em uso.");
        }

        public static bool valNotExists(Pais obj)
        {
            PaisDAL db = new PaisDAL();
            // The filter is on Ide alone, with no Status filter, so a soft-deleted row still
            // counts as existing and save updates it instead of inserting a second row with the
            // same key.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide)
            };
            return db.notExists();
        }

        /// <summary>
        /// Este método só deve ser chamado DENTRO do saveTransaction.
        /// Caso utilize fora do saveTransaction, não vai gerar log e nem finalizar o banco.
        /// </summary>
        public static void save(Pais obj)
        {
            PaisDAL db = new PaisDAL();

            isValid(obj);

            // An empty Ide marks a new record; giving it a fresh Guid here makes valNotExists
            // return true, so the object is inserted.
            if (obj.Ide.isEmpty())
                obj.Ide = Guid.NewGuid();

            // During bridge sync the received Data_Alteracao and SaveWeb values are kept and no
            // permission check runs; otherwise the local time is stamped and SaveWeb is set to
            // false.
            if (!Login.get.IsSyncBridge)
            {
                PermissionValidatorBLL.valPermissao(Tela.Pais, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);

                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            // Insert or update is decided by a separate existence query on Ide, so each save costs
            // two round trips.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        public static void saveTransaction(Pais obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();

                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.Pais, PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    // The log entry is written inside the same transaction before save, so a
                    // failed validation or write also discards the log when rolled back.
                    LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Pais.logGravou(obj.Ide.ToString()), Tela.Pais);
                }

                // save repeats the permission check and performs validation; any ExceptionFP it
                // throws lands in the catch below.
                save(obj);

                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();

                // A bare throw rethrows the original exception with its stack trace after the
                // rollback.
                throw;
            }
        }

        public static Pais get(Guid ide)
        {
            PaisDAL db = new PaisDAL();
            // Only active rows are returned; callers such as del receive whatever db.get yields
            // when the Ide is unknown or already deleted.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.get();
        }

        public static Pais get(String codigoPais, String nomePais = "")
        {
            PaisDAL db = new PaisDAL();
            // Each non-empty argument below adds an AND equality filter; with both arguments
            // empty, only the status filter remains and the result is not narrowed to any
            // particular country.
            db.where = " " + SqlFilter.notEqual(() => db.tbl.Status);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (!string.IsNullOrEmpty(codigoPais))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Codigo__Pais);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo__Pais), SqlDbType.VarChar, codigoPais));
            }

            if (!string.IsNullOrEmpty(nomePais))
            {
                db.where += " AND " + SqlFilter.equal(() => db.tbl.Nome);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, nomePais));
            }

            return db.get();
        }

        public static Pais get(int codigo)
        {
            PaisDAL db = new PaisDAL();
            // The same number is bound both to Codigo and to Codigo__Pais, so get(55) matches an
            // active row whose Codigo is 55 or whose country code is 55.
            db.where = "((" + SqlFilter.equal(() => db.tbl.Codigo) + ") OR (" + SqlFilter.equal(() => db.tbl.Codigo__Pais) + ")) AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo__Pais), SqlDbType.VarChar, codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.get();
        }


        public static List<Pais> list(String search_criteria, string order_by = "", int skip = 0, int take = 0)
        {
            PaisDAL db = new PaisDAL();

            // skip and take go straight to listOrderByPagination; their zero defaults are
            // interpreted by the DAL.
            db.skip = skip;
            db.take = take;
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            // Without an explicit order the list is sorted by Nome ascending; a caller-supplied
            // order_by is used as given.
            db.orderby = string.IsNullOrEmpty(order_by) ? SqlOrderBy.ascending(() => db.tbl.Nome) ?? "" : order_by;
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };

            if (!string.IsNullOrEmpty(search_criteria))
            {
                // A leading asterisk switches to multi-word mode: "*bra*sil" is upper-cased, loses
                // its first character and splits into the words BRA and SIL, which likeAll applies
                // to Nome and to both code columns.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    List<string> words = search_criteria.ToUpper().Substring(1).Split('*').ToList();

                    db.where += " AND ((" + SqlFilter.likeAll(() => db.tbl.Nome, words, true) +
                                @")
                        OR ((" + SqlFilter.likeAll(() => db.tbl.Codigo, words, false) + ") OR (" + SqlFilter.likeAll(() => db.tbl.Codigo__Pais, words, false) + ")))";
                }
                else
                {
                    // Without the asterisk the search is a prefix match: "Bra" binds "Bra%" to all
                    // three columns, so a row matches if its name, Codigo or country code starts
                    // with the text.
                    db.where += " AND ((" + SqlFilter.like(() => db.tbl.Nome, null, null, "", true) + ") OR ((" + SqlFilter.like(() => db.tbl.Codigo, null, null, "", false) + ") OR (" + SqlFilter.like(() => db.tbl.Codigo__Pais, null, null, "", false) + ")))";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, search_criteria + "%"));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo__Pais), SqlDbType.VarChar, search_criteria + "%"));
                }
            }

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Utilizar somente em Leituras selecionando o campo Ide e Nome do Pais
        /// </summary>
        public static List<Pais> listAll()
        {
            PaisDAL db = new PaisDAL();
            // Active rows only, with no order, paging or extra filter.
            db.where = SqlFilter.notEqual(() => db.tbl.Status) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.list();
        }

        public static List<Pais> listPaisByIdes(IEnumerable<Guid> idePaises)
        {
            // An empty input returns an empty list without querying the database.
            if (!idePaises.Any())
                return new List<Pais>();

            PaisDAL db = new PaisDAL();
            // The Guids are written into the where text by inForGuid; only Status is added as a
            // parameter.
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, idePaises) + @" AND 
                            " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.list();
        }

        public static void del(Guid pk)
        {
            try
            {
                PaisDAL db = new PaisDAL();
                isValidDelete(pk);
                // The in-use check and the permission check run before the transaction begins.
                PermissionValidatorBLL.valPermissao(Tela.Pais, PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);

                DbHelper.instance.BeginTransaction();

                LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Pais.logApagou(pk.ToString()), Tela.Pais);
                // Soft delete: the active row is reloaded, marked with the deleted status and
                // written through save, which validates again and, outside bridge sync, refreshes
                // Data_Alteracao.
                Pais tmp_edit = get(pk);
                tmp_edit.Status = Registro.Status.Excluido.toInt();
                save(tmp_edit);

                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void delAll()
        {
            PaisDAL db = new PaisDAL();
            // Removes rows through the DAL directly, with no validation, permission check, log or
            // transaction, unlike del.
            db.delAll();
        }


        public static String[] GetCSV()
        {
            string path = "http://files.example/files/pais.csv";

            HttpWebRequest HttpRequest = (HttpWebRequest)HttpWebRequest.Create(path);
            using (HttpWebResponse HttpResponse = (HttpWebResponse)HttpRequest.GetResponse())
            using (StreamReader customerData = new StreamReader(HttpResponse.GetResponseStream()))
            {
                // Splitting on every character of NewLine while dropping empty entries means that,
                // where NewLine is CR LF, both CRLF and LF endings give one element per line.
                String[] customerlines = (customerData.ReadToEnd())
                          .Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                customerData.Close();
                return customerlines;
            }
        }

        public static void importPais(string line)
        {
            // Lines are expected as code;name. Only lines whose first field is exactly four
            // characters are imported, so a row such as 1234;Name is processed while others are
            // skipped.
            string[] pais = line.Split(';');
            if (pais[0].Length == 4)
            {
                Pais obj = get(pais[0], pais[1]);
                // The lookup uses both code and name, so when the file changes a country's name,
                // no match is found and a new record with its own Ide and Codigo is created.
                if (obj.Ide.Equals(Guid.Empty))
                {
                    obj.Ide = Guid.NewGuid();
                    obj.Codigo = nextCodigo();
                }
                obj.Codigo__Pais = pais[0];
                obj.Nome = pais[1];
                // save is called directly, so the import adds no log entry or transaction of its
                // own; a caller that needs them must provide them.
                save(obj);
            }
        }


        public static int nextCodigo()
        {
            PaisDAL db = new PaisDAL();
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.field = SqlField.onlyField(() => db.tbl.Codigo) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            // The next Codigo is one more than the value db.getLast returns for the Codigo field
            // among active rows.
            return db.getLast() + 1;
        }

        public static bool isValidExistePaisComMesmoCodigo(Pais obj)
        {
            PaisDAL db = new PaisDAL();
            // Returns true when a different active row already uses obj.Codigo. For a new object
            // with an empty Ide, every active row counts as different.
            db.where = SqlFilter.notEqual(() => db.tbl.Ide) + @" AND
                          " + SqlFilter.equal(() => db.tbl.Codigo) + @" AND
                          " + SqlFilter.notEqual(() => db.tbl.Status);

            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, obj.Codigo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Excluido.toInt())
            };
            return db.exists();
        }
    }
}
