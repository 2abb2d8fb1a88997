/*
 * Handles the business rules for manifest-recipient event records: validation, insert-or-update
 * saving, deletion, key rewriting, bridge synchronization queries and building events from
 * downloaded XML documents. Each method creates a fresh DAL object, sets its where text, parameter
 * list and related properties, and then calls a single DAL operation, so those properties must be
 * set before that call. save is the shared write path: validation, date stamping, key generation,
 * then an existence check that picks insert or update. saveTransaction, del, saveByBridge and
 * genManifestoEvento all route their writes through save.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DFe;
using Entity;
using Util.Extensions;

namespace BLL
{
    public class ManifestoDestinatarioEventoBLL
    {

        /// <summary>
        /// Rejects any access key whose length is not exactly 44 characters; for example, a
        /// 43-character key throws ExceptionFP.
        /// </summary>
        public static void isValid(ManifestoDestinatarioEvento obj)
        {

            if (obj.ChaveAcesso.Length != 44)
                throw new Util.Exceptions.ExceptionFP("Chave de acesso da nota inválida.");
        }

        /// <summary>
        /// Delete hook that currently checks nothing; del calls it before opening its transaction,
        /// so a throw added here aborts deletion before any transaction starts.
        /// </summary>
        public static void isValidDelete(Guid pk)
        {
        }


        /// <summary>
        /// Returns true when no row has obj's Ide; the filter does not exclude EXCLUIDO rows, so a
        /// soft-deleted row still counts as existing and save updates it rather than inserting.
        /// </summary>
        public static bool valNotExists(ManifestoDestinatarioEvento obj)
        {
            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ")";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
                };

            return db.notExists();
        }

        public static void save(ManifestoDestinatarioEvento obj)
        {
            // Validation runs first, so an invalid key throws before any field is changed or the
            // database is touched.
            isValid(obj);

            // Under a sync-bridge login the incoming DataAlteracao is kept instead of being
            // overwritten with the local clock.
            if (!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;

            // A new Guid is assigned only when Ide is empty, so the existence check below finds no
            // row for a fresh object and inserts it.
            if (obj.Ide.isEmpty())
                obj.Ide = Guid.NewGuid();

            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();

            // Choosing insert or update by existence makes save an upsert keyed on Ide.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Wraps save in a DbHelper transaction; any exception rolls back and is rethrown
        /// unchanged.
        /// </summary>
        public static void saveTransaction(ManifestoDestinatarioEvento obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                save(obj);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void saveByBridge(ManifestoDestinatarioEvento obj)
        {
            try
            {
                // Switches to the bridge connection before the lookup, so getByNSU and save below
                // run against it.
                Connection.Instance.changeToBridge();

                var objLocal = ManifestoDestinatarioEventoBLL.getByNSU(obj.Nsu, obj.ManifestoDestinatario__Ide);
                // The same NSU under the same parent manifest marks the same event. If no record
                // is found, or it already has obj's Ide, obj is saved. Otherwise the code switches
                // to the local connection and renames the row keyed obj.Ide to the Ide found, so
                // both sides share one key.
                if (objLocal.Ide.isEmpty() || obj.Ide.Equals(objLocal.Ide))
                    ManifestoDestinatarioEventoBLL.save(obj);
                else
                {
                    Connection.Instance.changeToLocal();
                    ManifestoDestinatarioEventoBLL.updateIde(obj.Ide, objLocal.Ide);
                }
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void del(Guid pk)
        {
            try
            {
                isValidDelete(pk);

                DbHelper.instance.BeginTransaction();

                // With the bridge off, the row is removed. With it on, the record is loaded and
                // saved with Status EXCLUIDO, so it stays in the table but is hidden from get,
                // getByNSU and listManifestoDestinatarioEventoByIdes.
                if (!Login.get.BridgeOn)
                {

                    DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
                    db.where = "(" + SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) + ")";
                    db.param = new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk)
                    };

                    db.del();
                }
                else
                {
                    var obj = get(pk);
                    obj.Status = Util.Enumerators.Registro.Status.EXCLUIDO.toInt();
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

        /// <summary>
        /// Deletes every row with no filter, outside any transaction opened here.
        /// </summary>
        public static void delAll()
        {
            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
            db.delAll();
        }

        /// <summary>
        /// Rewrites a primary key: sets Ide to ideNova on rows whose Ide equals ideAntiga. The
        /// "old" suffix gives the where clause its own parameter name, so both values of the same
        /// column can be bound. For example, updateIde(A, B) turns the row keyed A into B.
        /// </summary>
        public static void updateIde(Guid ideAntiga, Guid ideNova)
        {
            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.Ide) ?? "";
            db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.Ide, "old") ?? "";
            db.param = new List<SqlParameter>()
                {
                     SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier,ideNova)
                    ,SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide,"old"), System.Data.SqlDbType.UniqueIdentifier,ideAntiga)
                };

            db.updateField();
        }


        /// <summary>
        /// Uses the same pattern on the parent-manifest foreign key, moving every event of manifest
        /// ideAntiga under ideNova.
        /// </summary>
        public static void updateManifestoIde(Guid ideAntiga, Guid ideNova)
        {
            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
            db.field = SqlFilter.equalOnlyField<int>(() => db.tbl.ManifestoDestinatario__Ide) ?? "";
            db.where = SqlFilter.equalOnlyField<int>(() => db.tbl.ManifestoDestinatario__Ide, "old") ?? "";
            db.param = new List<SqlParameter>()
                {
                     SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ManifestoDestinatario__Ide), System.Data.SqlDbType.UniqueIdentifier,ideNova)
                    ,SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ManifestoDestinatario__Ide,"old"), System.Data.SqlDbType.UniqueIdentifier,ideAntiga)
                };

            db.updateField();
        }

        /// <summary>
        /// Counts rows whose DataAlteracao is at or after BridgeBLL.DateRangeToSync.EndDate, the
        /// same filter listByBridge pages through. Status is not filtered, so EXCLUIDO rows are
        /// counted.
        /// </summary>
        public static int countManifestoDestinatarioEvento()
        {
            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
            db.where = SqlFilter.greaterEqual<int>(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>()
                {
                     SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime,BridgeBLL.DateRangeToSync.EndDate)
                };

            return db.count();
        }


        /// <summary>
        /// Loads by primary key but excludes soft-deleted rows, so a record marked EXCLUIDO by del
        /// is not returned here.
        /// </summary>
        public static ManifestoDestinatarioEvento get(Guid pk)
        {
            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
            db.where = "(" + SqlFilter.equal<int>(() => db.tbl.Ide) + ") AND (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, pk)
                   ,SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt())
                };

            return db.get();
        }

        /// <summary>
        /// Finds a non-deleted event by NSU within one parent manifest, with NSU bound as VarChar.
        /// saveByBridge and genManifestoEvento use the result's Ide to tell an existing record from
        /// a new one.
        /// </summary>
        public static ManifestoDestinatarioEvento getByNSU(string nsu, Guid manifestoDestinatario__Ide)
        {
            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
            db.where = @"(" + SqlFilter.equal<int>(() => db.tbl.Nsu) + @") AND 
                          (" + SqlFilter.equal<int>(() => db.tbl.ManifestoDestinatario__Ide) + @") AND
                          (" + SqlFilter.notEqual<int>(() => db.tbl.Status) + @")";
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Nsu), System.Data.SqlDbType.VarChar, nsu)
                    ,SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.ManifestoDestinatario__Ide), System.Data.SqlDbType.UniqueIdentifier, manifestoDestinatario__Ide)
                    ,SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt())
                };

            return db.get();
        }



        /// <summary>
        /// Returns one page of changed rows using BridgeBLL.SKIP and TAKE; ordering by Id ascending
        /// gives the skip/take window a fixed order.
        /// </summary>
        public static List<ManifestoDestinatarioEvento> listByBridge()
        {
            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
            db.where = SqlFilter.greaterEqual<int>(() => db.tbl.DataAlteracao) ?? "";
            db.param = new List<SqlParameter>()
                {
                     SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.DataAlteracao), System.Data.SqlDbType.DateTime,BridgeBLL.DateRangeToSync.EndDate)
                };
            db.orderby = SqlOrderBy.ascending<int>(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;


            return db.listOrderByPagination();
        }

        public static void genManifestoEvento(Filial filial, List<Entity.ManifestoDocumentoNsu> documentos)
        {
            // One XmlDocument is reused and reloaded for each document; the items are handled in
            // ascending NSU order.
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = false;

            if (DXSplashScreen.IsActive)
                DXSplashScreen.SetState("Processando eventos...");

            foreach (var item in documentos.OrderBy(i => i.Nsu))
            {
                doc.LoadXml(item.Documento);

                // Only documents whose root element is resEvento are processed; other roots are
                // skipped.
                if (doc.DocumentElement.Name.Equals("resEvento"))
                {

                    // The parent manifest is looked up by chNFe and the branch code; an event with
                    // no matching manifest (empty Ide) is skipped.
                    var manifesto = ManifestoDestinatarioBLL.getByChaveAcesso(doc.GetElementsByTagName("chNFe").toString(), filial.Codigo);

                    if (manifesto.Ide.isNotEmpty())
                    {
                        // Reusing the record found by NSU means reprocessing the same document
                        // updates it instead of duplicating it; when nothing matched, save assigns
                        // a new Ide.
                        var evento = ManifestoDestinatarioEventoBLL.getByNSU(item.Nsu, manifesto.Ide);
                        evento.ManifestoDestinatario__Ide = manifesto.Ide;
                        evento.Nsu = item.Nsu;
                        evento.ChaveAcesso = doc.GetElementsByTagName("chNFe").toString();
                        evento.DataEvento = doc.GetElementsByTagName("dhEvento").toDateTime();
                        evento.TipoEvento = doc.GetElementsByTagName("tpEvento").toString();
                        evento.Sequencia = doc.GetElementsByTagName("nSeqEvento").toInt();
                        evento.NomeEvento = doc.GetElementsByTagName("xEvento").toString();
                        evento.DataAutorizacao = doc.GetElementsByTagName("dhRecbto").toDateTime();
                        evento.XmlEvento = item.Documento;
                        // save overwrites this value again unless the login is a sync bridge.
                        evento.DataAlteracao = DateTime.Now;

                        // save validates the key, so a chNFe that is not 44 characters throws and
                        // stops the loop for the remaining documents; no transaction is opened
                        // here.
                        ManifestoDestinatarioEventoBLL.save(evento);
                    }

                }
            }
        }


        /// <summary>
        /// An empty input list returns an empty result without querying. The Ide values go into an
        /// IN filter built by SqlFilter.inForGuid, Status is the only bound parameter, and EXCLUIDO
        /// rows are excluded.
        /// </summary>
        public static List<Entity.ManifestoDestinatarioEvento> listManifestoDestinatarioEventoByIdes(List<Guid> chavesManifestoDestinatarioEvento)
        {
            if (chavesManifestoDestinatarioEvento.isEmpty())
                return new List<ManifestoDestinatarioEvento>();

            DAL.ManifestoDestinatarioEventoDAL db = new DAL.ManifestoDestinatarioEventoDAL();
            db.where = SqlFilter.inForGuid<int>(() => db.tbl.Ide, chavesManifestoDestinatarioEvento) + @" AND 
                          " + SqlFilter.notEqual<int>(() => db.tbl.Status);
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.EXCLUIDO.toInt())
                };


            return db.list();
        }
    }
}
