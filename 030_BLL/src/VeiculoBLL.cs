/*
 * Business rules and queries for vehicle records, built on VeiculoDAL, which each method sets up
 * by filling its where text and param list before running a query. save assigns a missing Ide and,
 * unless the login is the sync bridge, stamps Data_Alteracao and clears SaveWeb. It then validates
 * and inserts or updates depending on whether the Ide already exists. saveLog and del wrap the
 * write, a permission check and a log entry in one DbHelper transaction, rolling back on any
 * exception. Deleting only sets Status to Apagado, which most SQL reads here filter out, while
 * list builds a LINQ expression for VeiculoRepository instead.
 */
using Entity;
using Util.Exceptions;
using Util.Extensions;
using Util.Enumerators;
using DAL.Repositorys;
using DAL;
using Entity.Enumerators;
using System;
using System.Linq;
using System.Collections.Generic;
using Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    public class VeiculoBLL
    {
        /// <summary>
        /// Checks run in order and the first failure throws ExceptionFP, so a Codigo of 0 gets the
        /// required message and -5 gets the range message.
        /// </summary>
        private static void isValid(Veiculo o)
        {
            if (o.Ide.Equals(Guid.Empty)) throw new ExceptionFP("Não foi gerado identificador para o veículo.");
            if (o.Codigo.isZero()) throw new ExceptionFP("Código é obrigatório.");
            if (o.Codigo.isLessThanZero()) throw new ExceptionFP("Código deve ser entre 1 e 9999.");
            if (o.Tipo.isZero()) throw new ExceptionFP("Tipo do veículo é obrigatório.");
        }

        /// <summary>
        /// del calls this before opening its transaction, so a vehicle still linked to an employee
        /// is refused before any permission check or write.
        /// </summary>
        private static void isValidDelete(Guid ide)
        {
            if (FuncionarioBLL.hasAnyByVeiculo(ide)) throw new ExceptionFP("Não é possível excluir o veículo. Ele está sendo utilizado por um ou mais entregadores");
        }

        #region [ SAVE ]

        /// <summary>
        /// Matches on Ide alone with no Status filter, so a soft-deleted row still counts as
        /// existing and save updates it instead of inserting a second row with the same key.
        /// </summary>
        public static bool valNotExists(Veiculo obj)
        {
            VeiculoDAL db = new VeiculoDAL();

            db.where = $"({DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Ide)})";
            // Each parameter is named with SqlFilter.get on the same field expression used to
            // build the filter, which is how the value is paired with its condition.
            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
            };

            return db.notExists();
        }

        public static void save(Veiculo obj, bool tran = false, bool log = false)
        {
            try
            {
                // The Ide is filled first so that isValid's empty-Ide check passes for new
                // vehicles and valNotExists looks up the key that will actually be written.
                if (obj.Ide.Equals(Guid.Empty))
                    obj.Ide = Guid.NewGuid();

                //alterar as datas de salvamento
                if (!Login.get.IsSyncBridge)
                {
                    // Sync bridge saves keep the incoming Data_Alteracao and SaveWeb. A local edit
                    // gets a new timestamp, which is what places it inside listAllBridge's date
                    // range.
                    obj.Data_Alteracao = DateTime.Now;
                    obj.SaveWeb = false;
                }


                // Validation runs before any query, so invalid input never reaches the database.
                isValid(obj);

                VeiculoDAL db = new VeiculoDAL();

                if (valNotExists(obj))
                    db.insert(obj);
                else
                    db.update(obj);
            }
            catch
            {
                // save opens no transaction of its own, so it only rethrows. Rollback is left to
                // the caller, as in saveLog and del.
                throw;
            }
        }

        public static void saveLog(Veiculo obj)
        {
            try
            {
                // Begin, permission check, save, log, commit: a permission denial or any later
                // failure rolls back both the vehicle write and the log entry.
                DALCore.Databases.DbHelper.instance.BeginTransaction();
                PermissionValidatorBLL.valPermissao(Tela.Veiculo, TipoPermissionEnumerator.Gravar, null);                
                        save(obj);
                LogBLL.save(TipoPermissionEnumerator.Gravar, Tela.Veiculo.logAcessou(), Tela.Veiculo, obj.Ide);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        #endregion

        #region [ GET & LIST ]


        public static Veiculo get(Guid ide)
        {
            VeiculoDAL db = new VeiculoDAL();
            // The notEqual Status condition makes a soft-deleted vehicle read as absent.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Ide) + @" AND 
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, ide),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            return db.get();
        }

        public static Veiculo get(int codigo)
        {
            VeiculoDAL db = new VeiculoDAL();
            // Lookup by business code, with the same exclusion of deleted rows.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND 
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, codigo),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            return db.get();
        }

        public static List<Veiculo> listAllAtivos(bool excetoReboque = false)
        {
            VeiculoDAL db = new VeiculoDAL();
            db.where = DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Status) ?? "";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            // The extra Tipo condition and its parameter are appended together, so the where text
            // and param list stay in step. Trailer-type vehicles are dropped from the result.
            if (excetoReboque)
            {
                db.where += " AND " + DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Tipo);                

                db.param.Add(DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Tipo), System.Data.SqlDbType.Int, Veiculo.TIPO_VEICULO.Reboque_7.toInt()));
            }
            

            return db.list();
        }

        public static List<Veiculo> listAllBridge()
        {
            VeiculoDAL db = new VeiculoDAL();
            // "IN" and "FN" give two distinctly named parameters on the same Data_Alteracao
            // column. There is no Status filter, so deleted vehicles changed within
            // BridgeBLL.DateRangeToSync are returned too.
            db.where = 
                DALCore.Databases.SqlRecords.SqlFilter.between<int>(() => db.tbl.Data_Alteracao 
                    , null
                    , "IN"
                    , "FN"
                ) ?? "";

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "IN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate)
                , DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Data_Alteracao, "FN"), System.Data.SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate)
            };

            return db.list();
        }

        #endregion

        #region [ DEL ]

        public static void del(Guid pk)
        {
            isValidDelete(pk);
            try
            {
                PermissionValidatorBLL.valPermissao(Tela.Veiculo, TipoPermissionEnumerator.Apagar, null);
                DALCore.Databases.DbHelper.instance.BeginTransaction();

                VeiculoDAL db = new VeiculoDAL();

                // get skips deleted records, so deleting an already deleted Ide gives obj null
                // here; that is refused and the transaction is rolled back.
                Veiculo obj = get(pk);
                if (obj == null) throw new ExceptionFP("Veículo não encontrado.");
                // The row is kept and only marked Apagado. Going through save also refreshes
                // Data_Alteracao for non-bridge logins.
                obj.Status = Registro.Status.Apagado.toInt();

                save(obj);

                // The log records the deleted Ide inside the same transaction, so it is rolled
                // back along with the status change.
                LogBLL.save(TipoPermissionEnumerator.Apagar, Tela.Veiculo.logApagou(pk.ToString()), Tela.Veiculo, pk);
                DALCore.Databases.DbHelper.instance.Commit();
            }
            catch (Exception)
            {
                DALCore.Databases.DbHelper.instance.Rollback();
                throw;
            }
        }

        public static void delAll()
        {
            VeiculoDAL db = new VeiculoDAL();


            // Calls VeiculoDAL.delAll directly, with no permission check, log or transaction
            // opened here.
            db.delAll();
        }

        #endregion

        public static int nextCodigo()
        {
            VeiculoDAL db = new VeiculoDAL();

            // Reads only the Codigo column of non-deleted rows below 9999 and takes the value
            // getLast returns.
            db.field = DALCore.Databases.SqlRecords.SqlField.tableAndField(() => db.tbl.Codigo) ?? "";
            db.where = DALCore.Databases.SqlRecords.SqlFilter.less<int>(() => db.tbl.Codigo) + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, 9999),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            int? last = db.getLast();

            // With no qualifying rows the first code is 1. Otherwise the result is last plus one,
            // so a last of 41 gives 42 and a last of 9998 gives 9999.
            if (last == null)
                return 1;

            return last.Value + 1;
        }


        public static IQueryable<Entity.Veiculo> list(string criteria, bool somenteAtivos = false, bool filtrarReboque = false)
        {
            VeiculoRepository db = new VeiculoRepository();

            // criteria must not be null, since ToUpper is called on it directly. Uppercasing here
            // matches the ToUpper applied to each field below.
            criteria = criteria.ToUpper();

            System.Linq.Expressions.Expression<Func<Entity.Veiculo, bool>> where = null;


            int res;
            System.Linq.Expressions.Expression<Func<Veiculo, bool>> codigo = null;
            System.Linq.Expressions.Expression<Func<Veiculo, bool>> pesquisa = null;
            System.Linq.Expressions.Expression<Func<Veiculo, bool>> status = null;
            System.Linq.Expressions.Expression<Func<Veiculo, bool>> filtroReboque = null;


            // Computed as plain ints before the lambdas, so the expression trees capture constants
            // rather than calls to toInt.
            int apagado = Registro.Status.Apagado.toInt();
            int reboque = Entity.Veiculo.TIPO_VEICULO.Reboque_7.toInt();


            // Numeric text such as "12" matches Codigo 12 and is also tried as a text prefix
            // below. The two are joined with Or.
            if (int.TryParse(criteria, out res))
            {
                codigo = i => i.Codigo.Equals(res);
                where = codigo;
            }

            if (!string.IsNullOrEmpty(criteria))
            {
                if (criteria.StartsWith("*"))
                {
                    // "*FIAT*UNO" gives the pieces FIAT and UNO, and a vehicle matches when any
                    // one of Placa, Marca or Modelo contains all of them. A lone "*" gives one
                    // empty piece, which Contains matches for every row.
                    var filtros = criteria.Substring(1).Split('*').ToList();
                    pesquisa = i => filtros.All(j => i.Placa.ToUpper().Contains(j))
                    || filtros.All(j => i.Marca.ToUpper().Contains(j))
                    || filtros.All(j => i.Modelo.ToUpper().Contains(j))
                    ;
                }
                else
                {
                    // Without a leading "*", the whole criteria must be a prefix of Placa, Marca
                    // or Modelo.
                    pesquisa = i => i.Placa.ToUpper().StartsWith(criteria)
                   || i.Marca.ToUpper().StartsWith(criteria)
                   || i.Modelo.ToUpper().StartsWith(criteria)
                   ;
                }

                if (where == null)
                    where = pesquisa;
                else
                    where = (where).Or(pesquisa);
                
            }

            // The status and trailer filters are joined with And, so they narrow both the code
            // match and the text match.
            if (somenteAtivos)
            {
                status = i => !i.Status.Equals(apagado);

                if (where == null)
                    where = status;
                else
                    where = (where).And(status);
            }

            if (filtrarReboque)
            {
                // filtrarReboque keeps only trailer-type vehicles, the reverse of excetoReboque in
                // listAllAtivos.
                filtroReboque = i => i.Tipo.Equals(reboque);

                if (where == null)
                    where = filtroReboque;
                else
                    where = (where).And(filtroReboque);
            }           

            return db.Get(where);
        }

        public static List<Veiculo> listVeiculoByIde(List<Guid> listVeiculoIde)
        {
            // An empty id list returns a new empty list without running a query.
            if (listVeiculoIde.isEmpty())
                return new List<Veiculo>();

            VeiculoDAL db = new VeiculoDAL();

            // The Guids go into the filter text through inForGuid, so Status is the only entry in
            // param.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.inForGuid<int>(() => db.tbl.Ide, listVeiculoIde) + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt())
            };

            return db.list();
        }

        internal static bool isValidExisteVeiculoComMesmoCodigo(Veiculo veiculo)
        {
            VeiculoDAL db = new VeiculoDAL();

            // True when a different, non-deleted vehicle already uses this Codigo. Excluding the
            // vehicle's own Ide lets an update keep its current code.
            db.where = DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Ide) + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.equal<int>(() => db.tbl.Codigo) + @" AND
                          " + DALCore.Databases.SqlRecords.SqlFilter.notEqual<int>(() => db.tbl.Status);

            db.param = new List<System.Data.SqlClient.SqlParameter>
            {
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, veiculo.Ide),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Codigo), System.Data.SqlDbType.Int, veiculo.Codigo),
                DALCore.Databases.SqlRecords.SqlDbParameter.create(DALCore.Databases.SqlRecords.SqlFilter.get<int>(() => db.tbl.Status), System.Data.SqlDbType.Int, Registro.Status.Apagado.toInt()),
            };

            return db.exists();
        }
    }
}
