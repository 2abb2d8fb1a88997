/*
 * Declares the repository contract for entity type T: queries, lookup by key, add, update, delete,
 * commit and dispose. Most of these have an overload or optional parameter that takes a dbEntities
 * context.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
namespace DAL.Interfaces {
    public interface IRepository<T> where T : class {

        IQueryable<T> GetAll(dbEntities context = null);

        IQueryable<T> Get(Expression<Func<T, bool>> predicate, dbEntities context = null);

        T Find(params object[] key);

        T First(Expression<Func<T, bool>> predicate, dbEntities context = null);

        T Single(Expression<Func<T, bool>> predicate, dbEntities context = null);

        void Add(T entity);

        void Update(T entity);

        /// <summary>
        /// Unlike the query methods, delete takes a compiled Func rather than an Expression
        /// predicate.
        /// </summary>
        void Delete(Func<T, bool> predicate);

        void Commit();

        void Dispose();

        T Find(dbEntities context, params object[] key);

        void Add(T entity, dbEntities context);

        void Update(T entity, dbEntities context);

        void Delete(Func<T, bool> predicate, dbEntities context);
    }
}
