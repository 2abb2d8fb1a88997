namespace BLL
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using DAL;
    using DAL.DataRecords;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using Util.Enumerators;
    using Util.Extensions;
    using Util.Exceptions;

    public class ProdutoValidadeBLL
    {
        /// <summary>
        /// Metodo para verificar se o objeto é valido.
        /// </summary>
        /// <param name="obj">
        /// Recebe os parametros para inserir os valores nas validações.
        /// </param>
        /// <exception cref="Exception">Lança excessão</exception>
        public static void isValid(ProdutoValidade obj)
        {
            // Only the date is checked; an unset Validade is rejected before any database access.
            if(obj.Validade.isDefaultDate())
                throw new ExceptionFP("Insira uma data válida.");
        }

        /// <summary>
        /// Metodo para retornar se o objeto não existe.
        /// </summary>
        /// <param name="obj">
        /// Recebe um objeto preenchido pelo usuario.
        /// </param>
        /// <returns>Retorna um objeto com o resutado vazio/nulo/false ou com registro</returns>
        /// <exception cref="Exception">Lança excessão</exception>
        public static bool valNotExists(ProdutoValidade obj)
        {
            ProdutoValidadeDAL db = new ProdutoValidadeDAL();
            // An empty filter is used when SqlFilter.equal returns null.
            db.where = SqlFilter.equal(() => db.tbl.Ide) ?? "";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            };

            return db.notExists();
        }

        /// <summary>
        /// Metodo para salvar o objeto no BD.
        /// </summary>
        /// <param name="obj">
        /// Recebe um objeto preenchido pelo usuario.
        /// </param>
        /// <exception cref="Exception">Lança excessão</exception>
        public static void save(ProdutoValidade obj)
        {
            isValid(obj);
            // Records written by the sync bridge keep the DataAlteracao they arrived with; only
            // local edits are stamped with the current time, which is what places them inside the
            // sync date range.
            if(!Login.get.IsSyncBridge)
                obj.DataAlteracao = DateTime.Now;
            ProdutoValidadeDAL db = new ProdutoValidadeDAL();

            // An upsert keyed on Ide: a record whose Ide is not in the table yet is inserted,
            // otherwise the existing row is overwritten.
            if(valNotExists(obj))
                db.insert(obj);
            else
                db.update(obj);
        }

        /// <summary>
        /// Metodo para salvar o objeto no BD e controlar erros da transação.
        /// </summary>
        /// <param name="obj">
        /// Recebe um objeto preenchido pelo usuario.
        /// </param>
        /// <exception cref="Exception">Lança excessão</exception>
        public static void saveTransaction(ProdutoValidade obj)
        {
            // save does not open a transaction itself; this wrapper makes the existence check and
            // the write commit or roll back together.
            try
            {
                DbHelper.instance.BeginTransaction();
                save(obj);

                DbHelper.instance.Commit();
            }
            catch
            {
                // The error is rethrown after rollback so callers still see the original failure.
                DbHelper.instance.Rollback();

                throw;
            }
        }

        /// <summary>
        /// Moves every expiry record from one product to another. Rows already marked deleted are
        /// moved as well, because the filter checks only Produto__Ide.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            ProdutoValidadeDAL db = new ProdutoValidadeDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";
            // The old value uses a parameter with the "old" suffix so it does not clash with the
            // parameter for the new value, since both refer to Produto__Ide.
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideNovo),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo),
            };
            db.updateField();
        }

        /// <summary>
        /// Metodo para excluir o registro do BD.
        /// </summary>
        /// <param name="pk">
        /// Recebe a PK para delete.
        /// </param>
        /// <exception cref="Exception">Lança excessão</exception>
        public static void del(Guid pk)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                // With the bridge off, the row is removed outright; with it on, it is kept as a
                // soft delete.
                if(!Login.get.BridgeOn)
                {
                    ProdutoValidadeDAL db = new ProdutoValidadeDAL();
                    db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";
                    db.param = new List<SqlParameter>
                    {
                        SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                    };

                    db.del();
                }
                else
                {
                    ProdutoValidade ProdutoValidade = get(pk);
                    // The record is marked deleted and saved rather than removed, so it stays in
                    // the table and its change can still be picked up inside the sync window.
                    ProdutoValidade.Status = Registro.Status.Deletado.toInt();
                    // This goes through save, so the deleted status is stamped and written the
                    // same way as any edit, inside the transaction opened above.
                    save(ProdutoValidade);
                }

                DbHelper.instance.Commit();
            }
            catch(Exception)
            {
                DbHelper.instance.Rollback();

                throw;
            }
        }

        /// <summary>
        /// Metodo para retornar o objeto no BD.
        /// </summary>
        /// <param name="pk">
        /// Recebe um pk preenchido pelo usuario.
        /// </param>
        /// <exception cref="Exception">Lança excessão</exception>
        /// <returns>Retorna um objeto com registro</returns>
        public static ProdutoValidade get(Guid pk)
        {
            ProdutoValidadeDAL db = new ProdutoValidadeDAL();
            // Records marked deleted are treated as missing, so a soft-deleted record cannot be
            // read back through this method.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) +
                       ") AND (" + SqlFilter.notEqual(() => db.tbl.Status) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, pk),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Deletado.toInt()),
            };

            return db.get();
        }

        /// <summary>
        /// Metodo para retornar uma lista de registros do BD.
        /// </summary>
        /// <param name="ideProduto">
        /// Recebe o ide do produto.
        /// </param>
        /// <exception cref="Exception">Lança excessão</exception>
        /// <returns>Retorna uma lista de objetos com registros</returns>
        public static List<ProdutoValidade> list(Guid ideProduto)
        {
            ProdutoValidadeDAL db = new ProdutoValidadeDAL();
            // Soft-deleted records are left out of the per-product list.
            db.where = "(" + SqlFilter.notEqual(() => db.tbl.Status) + @") AND
                          (" + SqlFilter.equal(() => db.tbl.Produto__Ide) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), SqlDbType.Int, Registro.Status.Deletado.toInt()),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideProduto),
            };

            return db.list();
        }

        /// <summary>
        /// Metodo de comtagem total do BD.
        /// </summary>
        /// <exception cref="Exception">Lança excessão</exception>
        /// <returns>Retorna o valor totalizado</returns>
        public static int countProdutoValidade()
        {
            ProdutoValidadeDAL db = new ProdutoValidadeDAL();
            // Same filter and parameters as listByBridge, so this count matches the number of rows
            // the paged listing walks through.
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };


            return db.count();
        }

        /// <summary>
        /// Metodo para trazer uma lista de registros do BD.
        /// </summary>
        /// <exception cref="Exception">Lança excessão</exception>
        /// <returns>Retorna uma lista de objetos com registros</returns>
        public static List<ProdutoValidade> listByBridge()
        {

            ProdutoValidadeDAL db = new ProdutoValidadeDAL();
            db.where = "(" + SqlFilter.between(() => db.tbl.DataAlteracao) + ")";
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "IN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.StartDate),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.DataAlteracao, "FN"), SqlDbType.DateTime, BridgeBLL.DateRangeToSync.EndDate),
            };
            // Ordering by Id keeps the pages stable, so successive skip/take calls neither repeat
            // nor miss rows.
            db.orderby = SqlOrderBy.ascending(() => db.tbl.Id) ?? "";
            db.skip = BridgeBLL.SKIP;
            db.take = BridgeBLL.TAKE;
            return db.listOrderByPagination();
        }
    }
}
