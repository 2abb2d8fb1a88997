using DAL.Interfaces;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace DAL.Repositorys
{
    /// <summary>
    /// The repository of the older unit-of-work paths (Find/Add/Update/Delete/Commit and LINQ
    /// queries over a table) written over DbRepository: each command runs at once, inside the
    /// thread's DbHelper transaction when one is active, and a query reads the table's rows and
    /// filters them with the caller's predicate.
    /// </summary>
    public class Repository<T, K> : DbRepository<T, K>, IRepository<T>
        where T : class, new()
        where K : DataRecord<T>, new()
    {
        public IQueryable<T> GetAll(dbEntities context = null) => listAll().AsQueryable();

        public IQueryable<T> Get(Expression<Func<T, bool>> predicate, dbEntities context = null) =>
            GetAll(context).Where(DbFunctionsExpression.toLocal(predicate).Compile()).AsQueryable();

        public T First(Expression<Func<T, bool>> predicate, dbEntities context = null) => Get(predicate, context).FirstOrDefault();

        public T Single(Expression<Func<T, bool>> predicate, dbEntities context = null) => Get(predicate, context).SingleOrDefault();

        /// <summary>
        /// The row whose primary key (Ide) is key[0], or null when there is none.
        /// </summary>
        public T Find(params object[] key)
        {
            var probe = new T();
            typeof(T).GetProperty("Ide").SetValue(probe, key[0]);

            var sql = $@"SELECT TOP(1) {tbl.allFields()}
                    FROM {tbl.TABLE_ALIAS} WHERE {tbl.PK}";

            using (SqlDataReader dr = db.executeQuery(sql, pkParameters(probe)))
                if (dr.HasRows)
                {
                    dr.Read();
                    buildIndex(dr);
                    return fill(dr);
                }

            return null;
        }

        public T Find(dbEntities context, params object[] key) => Find(key);

        public void Add(T entity) => insert(entity);

        public void Add(T entity, dbEntities context) => insert(entity);

        public void Update(T entity) => update(entity);

        public void Update(T entity, dbEntities context) => update(entity);

        public void Delete(Func<T, bool> predicate)
        {
            foreach (T obj in listAll().Where(predicate))
                db.executeNonQuery("DELETE FROM " + tbl.TABLE_NAME + " WHERE " + tbl.PK, pkParameters(obj));
        }

        public void Delete(Func<T, bool> predicate, dbEntities context) => Delete(predicate);

        /// <summary>
        /// Deletes the rows of table that match the given SQL condition.
        /// </summary>
        public void Delete(string table, string condition) => db.executeNonQuery("DELETE FROM " + table + " WHERE " + condition);

        /// <summary>
        /// Each command is already written when it runs; a unit of work commits the transaction.
        /// </summary>
        public void Commit() { }

        public void Dispose() { }

        /// <summary>
        /// Writes only the given columns of obj to its row (found by the primary key).
        /// </summary>
        protected void updateFields(T obj, params Expression<Func<int>>[] fields)
        {
            var sql = "UPDATE " + tbl.TABLE_NAME + " SET " + string.Join(", ", fields.Select(f => SqlFilter.equalOnlyField(f))) + " WHERE " + tbl.PK;

            db.executeNonQuery(sql, tbl.getParameters(obj).Where(p => sql.Contains(p.ParameterName)).ToArray());
        }

        private SqlParameter[] pkParameters(T obj) => tbl.getParameters(obj).Where(p => tbl.PK.Contains(p.ParameterName)).ToArray();
    }

    /// <summary>
    /// DbFunctions.TruncateTime only runs inside a database query; a predicate evaluated here
    /// gets the date part of its value in its place.
    /// </summary>
    internal class DbFunctionsExpression : ExpressionVisitor
    {
        public static Expression<Func<T, bool>> toLocal<T>(Expression<Func<T, bool>> predicate) =>
            (Expression<Func<T, bool>>)new DbFunctionsExpression().Visit(predicate);

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (node.Method.DeclaringType.FullName == "System.Data.Entity.DbFunctions" && node.Method.Name == "TruncateTime")
            {
                Expression value = Visit(node.Arguments[0]);

                return Expression.Condition(Expression.Property(value, "HasValue"),
                    Expression.Convert(Expression.Property(Expression.Property(value, "Value"), "Date"), typeof(DateTime?)),
                    Expression.Constant(null, typeof(DateTime?)));
            }

            return base.VisitMethodCall(node);
        }
    }
}
