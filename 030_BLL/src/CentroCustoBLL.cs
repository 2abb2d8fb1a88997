/*
 * Holds the business rules and queries for cost-center records, built on CentroCustoDAL. Each
 * method creates a fresh DAL object, fills in its where text, parameter list and paging fields,
 * then calls one fetch or write method. Records are soft-deleted: del sets Status to EXCLUIDO and
 * saves, and most reads exclude that status with a notEqual filter bound to EXCLUIDO. Writes go
 * through save, which fills the key, validates, stamps DataAlteracao and then inserts or updates.
 * saveTransaction and del wrap save in a DbHelper transaction that is rolled back on any
 * exception, and the exception is then rethrown.
 */
using DAL;
using DAL.DataRecords;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using Util.Enumerators;

namespace BLL
{
    public class CentroCustoBLL
    {
        /// <summary>
        /// Checks Ide, then Codigo, then Nome, and throws ExceptionFP at the first rule that fails,
        /// so only one message is reported. A Codigo of 0 or below counts as missing.
        /// </summary>
        public static void isValid( CentroCusto obj )
        {
            if ( obj.Ide.isEmpty() )
                throw new ExceptionFP( "Ide é obrigatório." );
            if ( obj.Codigo.isLessThanEqualToZero() )
                throw new ExceptionFP( "Código é obrigatório." );
            if ( obj.Nome.isEmpty() )
                throw new ExceptionFP( "Nome é obrigatório" );
        }
        /// <summary>
        /// Blocks deletion while Financeiro_ContaBLL reports any account linked to this cost
        /// center, so soft-deleting never orphans those records.
        /// </summary>
        public static void isValidDelete( Guid pk )
        {
            if ( Financeiro_ContaBLL.verifAnyByCentroCusto( pk ) )
                throw new ExceptionFP( "Não é possível apagar pois possuem registros relacionados à ele." );
        }
        /// <summary>
        /// Returns true only when no row has this Ide. There is no Status filter, so a soft-deleted
        /// row still counts as existing, and save then updates it instead of inserting a second row
        /// with the same key.
        /// </summary>
        public static bool valNotExists( CentroCusto obj )
        {
            CentroCustoDAL db = new CentroCustoDAL();
            db.where = "(" + SqlFilter.equal( () => db.tbl.Ide ) + ")";
            // The parameter name comes from SqlFilter.get on the same column expression as the
            // filter, so the where text and the parameter list must stay paired column by column.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Ide ), System.Data.SqlDbType.UniqueIdentifier, obj.Ide )
            };

            return db.notExists();
        }

        /// <summary>
        /// True when another non-deleted record, one with a different Ide, already uses obj.Codigo.
        /// Excluding the record's own Ide lets an edit that keeps its code pass without colliding
        /// with itself.
        /// </summary>
        public static bool isValidExisteCentroCustoComMesmoCodigo( CentroCusto obj )
        {
            CentroCustoDAL db = new CentroCustoDAL();

            db.where = SqlFilter.notEqual( () => db.tbl.Ide )
                              + " AND\r\n"
                              + "                          " + SqlFilter.equal( () => db.tbl.Codigo )
                              + " AND\r\n"
                              + "                          " + SqlFilter.notEqual( () => db.tbl.Status );

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide ),
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Codigo ), System.Data.SqlDbType.Int, obj.Codigo ),
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt() )
            };

            return db.exists();
        }

        public static void save( CentroCusto obj )
        {
            // The key must be filled before isValid, because an empty Ide fails validation.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            isValid( obj );
            // Sync-bridge saves keep the DataAlteracao they arrived with; local saves take the
            // current time. listAllBridge selects records by this column.
            if ( !Login.get.IsSyncBridge )
                obj.DataAlteracao = DateTime.Now;
            obj.SaveWeb = false;
            if ( obj.Ide.Equals( Guid.Empty ) )
                obj.Ide = Guid.NewGuid();
            CentroCustoDAL db = new CentroCustoDAL();
            // Insert or update is chosen by whether the Ide is already stored, so a
            // caller-supplied Ide for an existing row turns the save into an update.
            if ( valNotExists( obj ) )
                db.insert( obj );
            else
                db.update( obj );
        }

        /// <summary>
        /// Transactional save for callers. The permission check and log entry run inside the same
        /// transaction as save, so if save throws, the log entry is rolled back along with it.
        /// </summary>
        public static void saveTransaction( CentroCusto obj )
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                // The sync bridge skips both the permission check and the audit log.
                if ( !Login.get.IsSyncBridge )
                {
                    PermissionValidatorBLL.valPermissao( Tela.CentroCusto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar );
                    LogBLL.save( Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Gravar, Tela.CentroCusto.logGravou( obj.Ide.ToString() ), Tela.CentroCusto );
                }
                save( obj );
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Soft delete: it runs the dependency check and the permission check first, then logs,
        /// loads the record, marks it EXCLUIDO and saves it, all under one transaction.
        /// </summary>
        public static void del( Guid pk )
        {
            try
            {
                isValidDelete( pk );

                PermissionValidatorBLL.valPermissao( Tela.CentroCusto, Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar );
                DbHelper.instance.BeginTransaction();
                LogBLL.save( Entity.Enumerators.PermissionValidatorEnumerators.TipoPermissionEnumerator.Apagar, Tela.CentroCusto.logApagou( pk.ToString() ), Tela.CentroCusto );
                // get skips records already marked EXCLUIDO, so this loads only a record that is
                // still live.
                var obj = get( pk );
                obj.Status = Registro.Status.EXCLUIDO.toInt();
                // save finds the existing Ide and takes the update path. It also restamps
                // DataAlteracao, so the deletion falls within a later bridge date range.
                save( obj );
                DbHelper.instance.Commit();
            }
            catch( Exception )
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Loads one live record by key; soft-deleted records are filtered out.
        /// </summary>
        public static CentroCusto get( Guid pk )
        {
            CentroCustoDAL db = new CentroCustoDAL();
            db.where = "(" + SqlFilter.equal( () => db.tbl.Ide ) + ") AND\r\n" +
                                "                          (" + SqlFilter.notEqual( () => db.tbl.Status ) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Ide ), System.Data.SqlDbType.UniqueIdentifier, pk ),
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Status ), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt() )
            };

            return db.get();
        }

        /// <summary>
        /// Pages through non-deleted records. An empty orderby falls back to ascending Codigo, and
        /// the ?? guards against SqlOrderBy returning null.
        /// </summary>
        public static List<CentroCusto> list( string search_criteria, string orderby, int skip, int take )
        {
            CentroCustoDAL db = new CentroCustoDAL();
            db.where = "(" + SqlFilter.notEqual( () => db.tbl.Status ) + ")";
            db.orderby = ( !String.IsNullOrEmpty( orderby ) ? orderby : SqlOrderBy.ascending( () => db.tbl.Codigo ) ?? "" );
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Status ), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt() )
            };

            if ( search_criteria.isNotEmpty() )
            {
                // A leading '*' switches to multi-term search: "*ab*cd" becomes the uppercase
                // terms ["AB", "CD"], each applied through likeAll to Nome or Codigo. Any other
                // text is a prefix match: "ab" is bound as "ab%" against both columns.
                if ( search_criteria.Substring( 0, 1 ).Equals( "*" ) )
                {
                    // A lone "*" leaves a single empty term after Substring(1) and Split.
                    List<string> searchTermList = search_criteria.ToUpper().Substring( 1 ).Split( '*' ).ToList<string>();
                    db.where += " AND ((" + SqlFilter.likeAll( () => db.tbl.Nome, searchTermList, true ) + ")\r\n" +
                                        "                        OR (" + SqlFilter.likeAll( () => db.tbl.Codigo, searchTermList, false ) + "))";
                }
                else
                {
                    db.where += " AND ((" + SqlFilter.like( () => db.tbl.Nome ) + ")\r\n" +
                                        "                        OR (" + SqlFilter.like( () => db.tbl.Codigo ) + "))";
                    db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.Nome ), System.Data.SqlDbType.VarChar, search_criteria + "%" ) );
                    db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.Codigo ), System.Data.SqlDbType.VarChar, search_criteria + "%" ) );
                }
            }

            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// An empty list returns early, before the IN filter is built. The Guids go into the filter
        /// text through inForGuid; only Status is bound as a parameter.
        /// </summary>
        public static List<CentroCusto> listCentroCustoByIdes( List<Guid> listIdesCentroCusto )
        {
            if ( listIdesCentroCusto.isEmpty() )
                return new List<CentroCusto>();
            CentroCustoDAL db = new CentroCustoDAL();
            db.where = SqlFilter.inForGuid( () => db.tbl.Ide, listIdesCentroCusto.ToList() ) + " AND\r\n" +
                              "                          " + SqlFilter.notEqual( () => db.tbl.Status );

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Status ), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt() )
            };

            return db.list();
        }

        /// <summary>
        /// Same search and paging as list, with the added condition that Inativo is false, so
        /// inactive cost centers are left out.
        /// </summary>
        public static List<CentroCusto> listSearch( string search_criteria, string orderby, int skip, int take )
        {
            CentroCustoDAL db = new CentroCustoDAL();
            db.where = "(" + SqlFilter.notEqual( () => db.tbl.Status ) + ") AND\r\n" +
                                  "                          (" + SqlFilter.equal( () => db.tbl.Inativo ) + ")";
            db.orderby = ( !String.IsNullOrEmpty( orderby ) ? orderby : SqlOrderBy.ascending( () => db.tbl.Codigo ) ?? "" );
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Status ), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt() ),
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Inativo ), System.Data.SqlDbType.Bit, false )
            };

            if ( search_criteria.isNotEmpty() )
            {
                if ( search_criteria.Substring( 0, 1 ).Equals( "*" ) )
                {
                    List<string> searchTermList = search_criteria.ToUpper().Substring( 1 ).Split( '*' ).ToList<string>();
                    db.where += " AND ((" + SqlFilter.likeAll( () => db.tbl.Nome, searchTermList, true ) + ")\r\n" +
                                          "                                      OR (" + SqlFilter.likeAll( () => db.tbl.Codigo, searchTermList, false ) + "))";
                }
                else
                {
                    db.where += " AND ((" + SqlFilter.like( () => db.tbl.Nome ) + ")\r\n" +
                                          "                                      OR (" + SqlFilter.like( () => db.tbl.Codigo ) + "))";
                    db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.Nome ), System.Data.SqlDbType.VarChar, search_criteria + "%" ) );
                    db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.Codigo ), System.Data.SqlDbType.VarChar, search_criteria + "%" ) );
                }
            }

            db.skip = skip;
            db.take = take;

            return db.listOrderByPagination();
        }

        /// <summary>
        /// Returns every record whose DataAlteracao falls within BridgeBLL.DateRangeToSync, with no
        /// Status filter, so soft-deleted records are included for the bridge.
        /// </summary>
        public static List<CentroCusto> listAllBridge()
        {
            CentroCustoDAL db = new CentroCustoDAL();
            // The suffixes "IN" and "FN" give the start and end parameters distinct names on the
            // same column; they must match the names passed to SqlFilter.get below.
            db.where = SqlFilter.betweenOnlyDate( () => db.tbl.DataAlteracao, null, "IN", "FN" ) ?? "";
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.DataAlteracao, "IN", null ), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate ),
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.DataAlteracao, "FN", null ), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate )
            };

            return db.list();
        }

        /// <summary>
        /// Looks up a live record by Codigo. With the default filtraInativos = false, the clause
        /// Inativo = false is added, so inactive records return none; passing true drops that
        /// clause and returns the record whether it is inactive or not.
        /// </summary>
        public static CentroCusto get( int codigo, bool filtraInativos = false )
        {
            CentroCustoDAL db = new CentroCustoDAL();
            db.where = "(" + SqlFilter.equal( () => db.tbl.Codigo ) + ") AND\r\n" +
                              "                          (" + SqlFilter.notEqual( () => db.tbl.Status ) + ")";

            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Codigo ), System.Data.SqlDbType.Int, codigo ),
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Status ), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt() )
            };

            if ( !filtraInativos )
            {
                db.where += " AND (" + SqlFilter.equal( () => db.tbl.Inativo ) + ")";
                // This branch runs only when filtraInativos is false, so the bound value is always
                // false.
                db.param.Add( SqlDbParameter.create( SqlFilter.get( () => db.tbl.Inativo ), System.Data.SqlDbType.Bit, filtraInativos ) );
            }

            return db.get();
        }

        /// <summary>
        /// Computes the next code from non-deleted records whose Codigo lies between the bounds
        /// bound below, 0 and 9999, and returns getLast's value plus one. Codes outside that range
        /// do not affect the result.
        /// </summary>
        public static int nextCodigo()
        {
            CentroCustoDAL db = new CentroCustoDAL();
            // Only the Codigo column is selected, which is the value getLast reads.
            db.field = SqlField.tableAndField( () => db.tbl.Codigo ) ?? "";
            db.where = "(" + SqlFilter.greater( () => db.tbl.Codigo, null, "min" ) + ") AND \r\n" +
                              "                          (" + SqlFilter.less( () => db.tbl.Codigo ) + ") AND\r\n" +
                              "                          (" + SqlFilter.notEqual( () => db.tbl.Status ) + ")";

            // The "min" suffix keeps the lower-bound parameter's name apart from the upper-bound
            // parameter on the same column.
            db.param = new List<System.Data.SqlClient.SqlParameter>()
            {
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Codigo ), System.Data.SqlDbType.Int, 9999 ),
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Codigo, "min", null ), System.Data.SqlDbType.Int, 0 ),
                SqlDbParameter.create( SqlFilter.get( () => db.tbl.Status ), System.Data.SqlDbType.Int, Registro.Status.EXCLUIDO.toInt() )
            };

            return db.getLast() + 1;
        }
    }
}
