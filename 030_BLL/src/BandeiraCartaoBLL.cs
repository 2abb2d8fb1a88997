/*
 * Business rules and queries for card brand records; each method builds a fresh BandeiraCartaoDAL,
 * sets a where clause with named parameters and calls one DAL read or write. Records are not
 * physically removed: del sets Status to APAGADO, and get, list, nextCodigo and the duplicate-code
 * checks all filter that status out. save fills Ide, validates, stamps change fields unless the
 * login is the sync bridge, then inserts or updates depending on whether the Ide already exists.
 * del wraps its permission check, log entry, read and save in one DbHelper transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Entity;
using DAL;
using DALCore.Databases.SqlRecords;
using System.Data.SqlClient;
using System.Data;
using Util.Enumerators;
using Util.Extensions;
using Util.Exceptions;

namespace BLL
{
    public class BandeiraCartaoBLL
    {
        /// <summary>
        /// Throws on the first failing check, in order; the duplicate-code query runs only while
        /// the record is not APAGADO, so marking a record deleted never fails on a code clash.
        /// </summary>
        public static void isValid(BandeiraCartao obj)
        {
            if (obj.Ide.isEmpty()) throw new Exception("Ide é obrigatório.");
            if (obj.Codigo.isLessThanEqualToZero()) throw new Exception("Código é obrigatório.");
            if (obj.Nome.isEmpty()) throw new Exception("Nome é obrigatório");
            if (obj.Status.isNotApagado() && valExistsCodigo(obj)) throw new Util.Exceptions.ExceptionFP("Código duplicado.");
        }

        /// <summary>
        /// A nonzero Codigo on the administrator returned for this brand means at least one
        /// administrator is linked, which blocks deletion.
        /// </summary>
        public static void isValidDelete(Guid ideBandeiraCartao)
        {
            var administradoraCartao = AdministradoraCartaoBLL.hasBandeiraCartao(ideBandeiraCartao);

            if (administradoraCartao.Codigo.isNotZero()) throw new Util.Exceptions.ExceptionFP($"Não é possivel deletar a bandeira pois existem uma ou mais administradoras relacionadas a ela.");
        }

        /// <summary>
        /// Matches on Ide alone with no Status filter, so a record already marked APAGADO still
        /// counts as existing and save updates it instead of inserting a second row.
        /// </summary>
        public static bool valNotExists(BandeiraCartao obj)
        {
            var db = new BandeiraCartaoDAL();

            db.where = $"({SqlFilter.equal(() => db.tbl.Ide)})";
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide) };

            return db.notExists();
        }

        /// <summary>
        /// True when a different Ide that is not APAGADO already uses this Codigo; excluding the
        /// record's own Ide lets it be saved again with its unchanged code.
        /// </summary>
        public static bool valExistsCodigo(BandeiraCartao bandeira)
        {
            var db = new BandeiraCartaoDAL();

            db.where = $@"{SqlFilter.equal(() => db.tbl.Codigo)} AND 
                          {SqlFilter.notEqual(() => db.tbl.Ide)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";

            db.param = new List<SqlParameter>() {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo),SqlDbType.Int,bandeira.Codigo),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, bandeira.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()) };


            return db.exists();
        }

        public static void save(BandeiraCartao obj)
        {
            var db = new BandeiraCartaoDAL();

            // Ide must be set before isValid, which rejects an empty Ide, and before valNotExists
            // looks it up.
            obj.Ide = obj.Ide.genGuidIfEmpty();

            isValid(obj);

            // For the sync bridge login, DataAlteracao and SaveWeb keep the values the object
            // arrived with.
            if (!Login.get.IsSyncBridge)
            {
                obj.DataAlteracao = DateTime.Now;
                obj.SaveWeb = false;
            }


            if (valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }


        public static void del(Guid ideBandeira)
        {
            try
            {
                // Runs before the transaction begins.
                isValidDelete(ideBandeira);

                DALCore.Databases.DbHelper.instance.BeginTransaction();
                PermissionValidatorBLL.valPermissao(Entity.Tela.BandeiraCartao, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar);
                LogBLL.save(Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Entity.Tela.BandeiraCartao.logApagou(ideBandeira.ToString()), Entity.Tela.BandeiraCartao);

                var obj = get(ideBandeira);

                // Soft delete: the row stays and only its Status changes, which every filtered
                // query then excludes.
                obj.Status = Registro.Status.APAGADO.toInt();

                save(obj);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                // Rethrows with throw; so the caller sees the original exception after the
                // rollback.
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }


        /// <summary>
        /// Returns only a record that is not APAGADO.
        /// </summary>
        public static BandeiraCartao get(Guid ideBandeiraCartao)
        {
            var db = new BandeiraCartaoDAL();

            db.where = $@"({SqlFilter.equal(() => db.tbl.Ide)}) AND
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideBandeiraCartao),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())};

            return db.get();
        }

        public static BandeiraCartao get(int codigoBandeiraCartao)
        {
            var db = new BandeiraCartaoDAL();

            db.where = $@"({SqlFilter.equal(() => db.tbl.Codigo)}) AND
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, codigoBandeiraCartao),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())};

            return db.get();
        }


        /// <summary>
        /// Always excludes APAGADO and orders by Codigo ascending unless orderBy is given; skip and
        /// take go straight to the paginated query.
        /// </summary>
        public static List<BandeiraCartao> list(String searchCriteria = "", String orderBy = "", int skip = 0, int take = 0)
        {
            var db = new BandeiraCartaoDAL();

            db.where = $"({SqlFilter.notEqual(() => db.tbl.Status)})";
            db.orderby = orderBy.isEmpty() ? SqlOrderBy.ascending(() => db.tbl.Codigo) ?? "" : orderBy;
            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt()) };

            if (searchCriteria.isNotEmpty())
            {
                // A leading asterisk switches to multi-term search: every term must match Nome, or
                // every term must match Codigo.
                if (searchCriteria.Substring(0, 1).Equals("*"))
                {
                    // Example: "*visa*cred" becomes "VISA*CRED" after the upper-casing and the
                    // dropped first character, then splits into ["VISA", "CRED"].
                    var valSearch = searchCriteria.ToUpper().Substring(1).Split('*').ToList();
                    db.where += $@" AND ({SqlFilter.likeAll(() => db.tbl.Nome, valSearch)}
                                    OR {SqlFilter.likeAll(() => db.tbl.Codigo, valSearch, false)})";
                }
                else
                {
                    // Without an asterisk, the text is a prefix: "vi" is sent as "vi%" for both
                    // Nome and Codigo.
                    db.where += $@" AND ({SqlFilter.like(() => db.tbl.Nome)}
                                OR {SqlFilter.like(() => db.tbl.Codigo)})";
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), SqlDbType.VarChar, (searchCriteria + "%")));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.VarChar, (searchCriteria + "%")));
                }
            }

            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Takes the Codigo field from rows with Codigo above 0 that are not APAGADO and adds one
        /// to the value getLast returns; if that value is 7, the next code is 8.
        /// </summary>
        public static Int32 nextCodigo()
        {
            var db = new BandeiraCartaoDAL();

            db.field = SqlField.tableAndField(() => db.tbl.Codigo) ?? "";
            db.where = $@"({SqlFilter.greater(() => db.tbl.Codigo)} AND
                           {SqlFilter.notEqual(() => db.tbl.Status)})";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, 0),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),SqlDbType.Int,Registro.Status.APAGADO.toInt()) };

            return db.getLast() + 1;
        }

        public static void isValidForNfe(BandeiraCartao bandeiraCartao)
        {
            // Only codes up to 99 are accepted here: 99 passes, 100 throws.
            if (bandeiraCartao.Codigo > 99)
                throw new ExceptionFP($"O código máximo de bandeira permitido para emissão é 99");
        }

        public static List<BandeiraCartao> listBandeiraCartaoByIde(List<Guid> listBandeiraCartaoIde)
        {
            // An empty list returns a new empty list without querying.
            if (listBandeiraCartaoIde.isEmpty())
                return new List<BandeiraCartao>();

            var db = new BandeiraCartaoDAL();

            // The Ide values are placed by inForGuid, so only Status is added as a named
            // parameter.
            db.where = $@"{SqlFilter.inForGuid(() => db.tbl.Ide, listBandeiraCartaoIde)} AND
                          {SqlFilter.notEqual(() => db.tbl.Status)}";
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())
                    };

            return db.list();
        }

        /// <summary>
        /// Returns true when another record that is not APAGADO shares this Codigo, the same rule
        /// as valExistsCodigo.
        /// </summary>
        internal static bool isValidExisteBandeiraCartaoComMesmoCodigo(BandeiraCartao bandeiraCartao)
        {
            var db = new BandeiraCartaoDAL();

            db.where = $@"({SqlFilter.notEqual(() => db.tbl.Ide)}) AND
                          ({SqlFilter.equal(() => db.tbl.Codigo)}) AND 
                          ({SqlFilter.notEqual(() => db.tbl.Status)})";

            db.param = new List<SqlParameter>() { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide),SqlDbType.UniqueIdentifier,bandeiraCartao.Ide),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), SqlDbType.Int, bandeiraCartao.Codigo),
                                                  SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.APAGADO.toInt())};

            return db.exists();
        }
    }
}
