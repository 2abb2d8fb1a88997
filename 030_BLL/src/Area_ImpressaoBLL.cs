/*
 * Business rules for print areas: validation, filtered and paged queries, insert-or-update saving,
 * soft deletion, next-code lookup, sync-range listing and sending messages to configured kitchen
 * printers. Each query fills a DAL object's where text and parameter list, then calls one fetch
 * method on it. Deletion sets Status to Registro.Status.ALL, and most reads exclude rows holding
 * that value, so deleted areas drop out of lists and lookups. saveTransaction and del wrap their
 * work in the shared DbHelper transaction and roll back and rethrow on any exception.
 */
using System.Data.SqlClient;
using BLL.Configs;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Util.Enumerators;
using Util.Extensions;
using Util.Exceptions;

namespace BLL
{
    public class Area_ImpressaoBLL
    {
        /// <summary>
        /// The zero check comes before the range check so that a missing code gets the "required"
        /// message. For example, 0 fails the first check and 10000 fails the second. A Nome made
        /// only of spaces passes because only null or empty is rejected.
        /// </summary>
        public static void isValid(Area_Impressao o)
        {
            if (o.Codigo == 0)
                throw new ExceptionFP("Código é obrigatório.");

            if (o.Codigo < 1 || o.Codigo > 9999)
                throw new ExceptionFP("Código deve ser entre 1 e 9999.");

            if (string.IsNullOrEmpty(o.Nome))
                throw new ExceptionFP("Nome é obrigatório.");
        }

        /// <summary>
        /// Filters by Ide only, with no Status condition, so a soft-deleted row still counts as
        /// existing. It returns true only when no row has this Ide, and save then inserts instead
        /// of updating.
        /// </summary>
        public static Boolean valNotExists(Area_Impressao obj)
        {
            var db = new DAL.Area_ImpressaoDAL()
            {
                where = SqlFilter.equal(() => new DAL.DataRecords.Area_ImpressaoDR().Ide) ?? "",
                param = new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Ide),SqlDbType.UniqueIdentifier, obj.Ide)
                    }
            };
            return db.notExists();
        }

        /// <summary>
        /// A non-empty order_by is used verbatim as the sort. Otherwise rows sort ascending by
        /// Codigo. skip and take are handed to the DAL's paginated fetch.
        /// </summary>
        public static List<Area_Impressao> list(String search_criteria, String order_by, int skip, int take)
        {
            var db = new DAL.Area_ImpressaoDAL()
            {
                orderby = !String.IsNullOrEmpty(order_by) ? order_by : SqlOrderBy.ascending(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo) ?? "",
                where = SqlFilter.notEqual(() => new DAL.DataRecords.Area_ImpressaoDR().Status) ?? "",
                param = new List<SqlParameter>()
                    {
                        SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Status),SqlDbType.Int, Registro.Status.ALL.toInt())
                    },
                skip = skip,
                take = take
            };

            if (search_criteria.isNotEmpty())
            {
                // Upper-cases the criteria, drops its first character and splits on '*'. For
                // example, "*ab*cd" becomes ["AB","CD"].
                List<String> search_criterias = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                // A leading '*' selects matching every term anywhere in Nome. The extra Nome
                // parameter carries the whole raw criteria wrapped in '%'.
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    db.where += " AND (" + SqlFilter.likeAll(() => new DAL.DataRecords.Area_ImpressaoDR().Nome, search_criterias, true);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Nome), SqlDbType.VarChar, "%" + search_criteria + "%"));
                }

                else
                {
                    // Without a leading '*', Nome must start with the criteria. For example, "Coz"
                    // becomes the parameter "Coz%".
                    db.where += " AND (" + SqlFilter.like(() => new DAL.DataRecords.Area_ImpressaoDR().Nome);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Nome), SqlDbType.VarChar, search_criteria + "%"));
                }

                int number;
                // When the whole criteria parses as an integer, the area also matches on an exact
                // Codigo. For example, "12" finds names starting with "12" or the area with code
                // 12.
                if (int.TryParse(search_criteria, out number))
                {
                    db.where += " OR " + SqlFilter.equal(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo), SqlDbType.Int, number));
                }

                // Closes the parenthesis opened in either branch, so the OR stays grouped and the
                // Status exclusion applies to both alternatives.
                db.where += ")";
            }

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Same search rules as the paged overload, but with no ordering or paging. It returns
        /// every matching row that is not deleted.
        /// </summary>
        public static List<Area_Impressao> list(String search_criteria)
        {
            var db = new DAL.Area_ImpressaoDAL()
            {
                where = SqlFilter.notEqual(() => new DAL.DataRecords.Area_ImpressaoDR().Status) ?? "",
                param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Status),SqlDbType.Int, Registro.Status.ALL.toInt())
                }
            };

            if (search_criteria.isNotEmpty())
            {
                List<String> search_criterias = search_criteria.ToUpper().Substring(1).Split('*').ToList();
                if (search_criteria.Substring(0, 1).Equals("*"))
                {
                    db.where += " AND (" + SqlFilter.likeAll(() => new DAL.DataRecords.Area_ImpressaoDR().Nome, search_criterias, true);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Nome), SqlDbType.VarChar, "%" + search_criteria + "%"));
                }

                else
                {
                    db.where += " AND (" + SqlFilter.like(() => new DAL.DataRecords.Area_ImpressaoDR().Nome);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Nome), SqlDbType.VarChar, search_criteria + "%"));
                }

                int number = 0;
                if (int.TryParse(search_criteria, out number))
                {
                    db.where += " OR " + SqlFilter.equal(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo);
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo), SqlDbType.Int, number));
                }

                db.where += ")";
            }

            return db.list();
        }

        /// <summary>
        /// Looks up one area by Ide. Rows whose Status equals Registro.Status.ALL are excluded, so
        /// a deleted area is not returned here.
        /// </summary>
        public static Area_Impressao get(Guid ide)
        {
            var db = new DAL.Area_ImpressaoDAL()
            {
                where = SqlFilter.equal(() => new DAL.DataRecords.Area_ImpressaoDR().Ide) + " AND " + SqlFilter.notEqual(() => new DAL.DataRecords.Area_ImpressaoDR().Status),
                param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Ide),SqlDbType.UniqueIdentifier, ide),
                    SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Status),SqlDbType.Int, Registro.Status.ALL.toInt())
                }
            };

            return db.get();
        }

        /// <summary>
        /// Same as the Ide lookup, but keyed on Codigo, again skipping deleted rows.
        /// </summary>
        public static Area_Impressao get(int codigo)
        {
            var db = new DAL.Area_ImpressaoDAL()
            {
                where = SqlFilter.equal(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo) + " AND " + SqlFilter.notEqual(() => new DAL.DataRecords.Area_ImpressaoDR().Status),
                param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo),SqlDbType.Int, codigo),
                    SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Status),SqlDbType.Int, Registro.Status.ALL.toInt())
                }
            };
            return db.get();
        }

        public static void save(Area_Impressao obj)
        {
            // A new record receives its Guid here, before validation and the existence check, so
            // valNotExists always compares against a real Ide.
            if (obj.Ide.Equals(Guid.Empty))
                obj.Ide = Guid.NewGuid();

            // Local edits get a fresh Data_Alteracao and SaveWeb cleared. Sync-bridge saves keep
            // the incoming values, and listAllBridge selects rows by that date.
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }

            // Validation runs before any database access, so an invalid object throws without
            // writing anything.
            isValid(obj);

            DAL.Area_ImpressaoDAL db = new DAL.Area_ImpressaoDAL();
            // Insert when no row has this Ide, even a deleted one. Otherwise the existing row is
            // updated.
            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// The permission check and log entry apply only outside the sync bridge. A permission
        /// failure throws inside the try block, so it rolls back like any save error.
        /// </summary>
        public static void saveTransaction(Area_Impressao obj)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (!Login.get.IsSyncBridge)
                {
                    PermissionValidatorBLL.valPermissao(Tela.Area_Impressao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar);
                    LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.Area_Impressao.logGravou(obj.Codigo.ToString()), Tela.Area_Impressao, false);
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

        /// <summary>
        /// True when a product not marked deleted points at this print area. Products with Status
        /// equal to Registro.Status.ALL are ignored.
        /// </summary>
        public static bool valExistsAreaImpressaoInProduto(Guid ideAreaImpressao)
        {
            var db = new DAL.ProdutoDAL()
            {
                where = "(" + SqlFilter.equal(() => new DAL.DataRecords.ProdutoDR().Area_Impressao__Ide) + ") AND " + SqlFilter.notEqual(() => new DAL.DataRecords.ProdutoDR().Status),
                param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.ProdutoDR().Area_Impressao__Ide),SqlDbType.UniqueIdentifier, ideAreaImpressao),
                    SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.ProdutoDR().Status),SqlDbType.Int, Registro.Status.ALL.toInt())
                }
            };
            return db.exists();
        }

        /// <summary>
        /// Blocks deletion while any live product still references the area.
        /// </summary>
        private static void isValidForDelete(Guid ideAreaImpressao)
        {
            if (valExistsAreaImpressaoInProduto(ideAreaImpressao))
                throw new ExceptionFP("Não é possível apagar, pois existe produto relacionado");
        }

        /// <summary>
        /// Soft delete: the area is reloaded, its Status is set to Registro.Status.ALL and it is
        /// saved. Because valNotExists finds the Ide, the save is an update. The permission and
        /// reference checks run before the transaction begins.
        /// </summary>
        public static void del(Guid ide)
        {
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Area_Impressao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                isValidForDelete(ide);
                DbHelper.instance.BeginTransaction();
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.Area_Impressao.logApagou(ide.ToString()), Tela.Area_Impressao, false);
                // get excludes rows already holding the deleted status, so this reload only sees a
                // live area.
                Area_Impressao obj = get(ide);
                obj.Status = Registro.Status.ALL.toInt();
                save(obj);
                DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Adds one to the value getLast returns for Codigo among rows not marked deleted. For
        /// example, if it returns 7, the next code is 8. Codes of deleted areas are not considered.
        /// </summary>
        public static int nextCodigo()
        {
            var db = new DAL.Area_ImpressaoDAL()
            {
                where = "(" + SqlFilter.notEqual(() => new DAL.DataRecords.Area_ImpressaoDR().Status) + ")",
                field = SqlField.onlyField(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo) ?? "",
                param = new List<SqlParameter>()
                {
                   SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Status),SqlDbType.Int, Registro.Status.ALL.toInt())
                }
            };

            return db.getLast() + 1;
        }

        /// <summary>
        /// Selects rows whose Data_Alteracao lies between the start and end of
        /// BridgeBLL.DateRangeToSync, with no Status filter, so deleted areas are included. The
        /// "IN" and "FN" suffixes give the two parameters on the same column distinct names.
        /// </summary>
        public static List<Area_Impressao> listAllBridge()
        {
            var db = new DAL.Area_ImpressaoDAL()
            {
                where = SqlFilter.between(() => new DAL.DataRecords.Area_ImpressaoDR().Data_Alteracao, null, "IN", "FN") ?? "",
                param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() =>new DAL.DataRecords.Area_ImpressaoDR().Data_Alteracao,"IN") ,SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                    SqlDbParameter.create(SqlFilter.get(() =>new DAL.DataRecords.Area_ImpressaoDR().Data_Alteracao,"FN") ,SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
                }
            };

            return db.list();
        }

        /// <summary>
        /// Reads the droid Gourmet configuration and keeps one entry per AreaImpressao__Ide, since
        /// one area can appear several times with different printers.
        /// </summary>
        public static List<AreaImpressaoSaidaConfig> listAreasImpressaoGourmetDroid()
        {
            var areasImpressaoDroid = Gourmet_ConfigBLL.get(false, droid: true).AreasImpressao;

            return areasImpressaoDroid.distinctBy(area => area.AreaImpressao__Ide).ToList();
        }
        /// <summary>
        /// Sends the message once for each configuration entry whose area matches ideArea, using
        /// that entry's printer. Three entries for one area mean three prints, and no match means
        /// nothing is sent.
        /// </summary>
        public static void imprimiMensagemAreaImpressao(string mensagem, Guid ideArea, int numeroMesa = 0, bool gourmetDroid = false, string usuarioEnvio = "")
        {
            // gourmetDroid chooses which Gourmet configuration supplies the printer list.
            var areasImpressaoDroid = Gourmet_ConfigBLL.get(false, droid: gourmetDroid).AreasImpressao;

            //FOR REMOVER AQUI ENTÃO FALTARIA ENVIAR AS OUTRAS COPIAS
            foreach (var areaDroid in areasImpressaoDroid.Where(areaDroid => areaDroid.AreaImpressao__Ide.Equals(ideArea)))
                TicketBLL.enviarPrintCozinha(mensagem, areaDroid.PrinterName, numeroMesa, areaDroid.AreaImpressao__Nome, usuarioEnvio);
        }

        public static List<Area_Impressao> listAreaImpressaoByIde(List<Guid> listAreaImpressaoIde)
        {
            // An empty Guid list returns an empty result without querying, so no IN filter is
            // built from zero values.
            if (listAreaImpressaoIde.isEmpty())
                return new List<Area_Impressao>();

            var db = new DAL.Area_ImpressaoDAL()
            {
                where = SqlFilter.inForGuid(() => new DAL.DataRecords.Area_ImpressaoDR().Ide, listAreaImpressaoIde) + @" AND
                          " + SqlFilter.notEqual(() => new DAL.DataRecords.Area_ImpressaoDR().Status),
                param = new List<SqlParameter>()
                {
                   SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Status),SqlDbType.Int, Registro.Status.ALL.toInt())
                }
            };

            return db.list();
        }

        /// <summary>
        /// True when another live area, with a different Ide, already uses this Codigo. Excluding
        /// the object's own Ide lets an edited record keep its code without conflicting with
        /// itself.
        /// </summary>
        public static bool isValidExisteAreaImpressaoComMesmoCodigo(Area_Impressao area_Impressao)
        {
            var db = new DAL.Area_ImpressaoDAL()
            {
                where = SqlFilter.notEqual(() => new DAL.DataRecords.Area_ImpressaoDR().Ide) + @" AND
                          " + SqlFilter.equal(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo) + @" AND
                          " + SqlFilter.notEqual(() => new DAL.DataRecords.Area_ImpressaoDR().Status),
                param = new List<SqlParameter>()
                {
                   SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Ide),SqlDbType.UniqueIdentifier, area_Impressao.Ide),
                   SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Codigo),SqlDbType.Int, area_Impressao.Codigo),
                   SqlDbParameter.create(SqlFilter.get(() => new DAL.DataRecords.Area_ImpressaoDR().Status),SqlDbType.Int, Registro.Status.ALL.toInt())
                }
            };

            return db.exists();
        }
    }
}
