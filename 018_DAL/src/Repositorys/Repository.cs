using DAL.Interfaces;
using DALCore.Databases;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text.RegularExpressions;

namespace DAL.Repositorys
{
    /// <summary>
    /// Generic repository of T over the record (DataRecord of T) that maps T's table: the DAL's
    /// record of the entity's name, else the first one the DAL or DALCore declares. Queries read
    /// the table and apply the predicate to its rows; writes go to the database at once, inside
    /// the transaction that DbHelper holds on this thread (a UnitOfWork's), so Commit has nothing
    /// left to send.
    /// </summary>
    public class Repository<T> : IRepository<T> where T : class, new()
    {
        private interface ITable
        {
            List<T> listAll();
            void insert(T obj);
            void update(T obj);
            void delete(T obj);
            string PK { get; }
            void execute(string sql);
        }

        private class Table<K> : DbRepository<T, K>, ITable where K : DataRecord<T>, new()
        {
            public string PK => tbl.PK;

            public void delete(T obj)
            {
                where = tbl.PK;
                param = new List<SqlParameter>(tbl.getParameters(obj));
                del();
            }

            public void execute(string sql) => db.executeNonQuery(sql);
        }

        private static readonly Type recordType = findRecord();

        private static Type findRecord()
        {
            var assemblies = new[] { typeof(Repository<T>).Assembly, typeof(DataRecord<T>).Assembly };
            var records = assemblies.SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && typeof(DataRecord<T>).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                .ToList();

            return records.FirstOrDefault(t => t.Name == typeof(T).Name + "DR")
                ?? records.FirstOrDefault(t => t.Name == typeof(T).Name + "CoreDR")
                ?? records.FirstOrDefault()
                ?? throw new InvalidOperationException("Nenhum registro mapeia " + typeof(T).Name);
        }

        private static ITable table() => (ITable)Activator.CreateInstance(typeof(Table<>).MakeGenericType(typeof(T), recordType));

        public IQueryable<T> GetAll(dbEntities context = null) => table().listAll().AsQueryable();

        public IQueryable<T> Get(Expression<Func<T, bool>> predicate, dbEntities context = null) => GetAll(context).Where(predicate);

        public T Find(params object[] key) => Find((dbEntities)null, key);

        /// <summary>
        /// Looks the row up by the record's primary key (the fields that PK compares), in key order.
        /// </summary>
        public T Find(dbEntities context, params object[] key)
        {
            var t = table();
            var fields = Regex.Matches(t.PK, @"(\w+)\s*=\s*@").Cast<Match>().Select(m => typeof(T).GetProperty(m.Groups[1].Value)).ToList();

            return t.listAll().FirstOrDefault(o => fields.Select((p, i) => Equals(p.GetValue(o), key[i])).All(b => b));
        }

        public T First(Expression<Func<T, bool>> predicate, dbEntities context = null) => Get(predicate, context).FirstOrDefault();

        public T Single(Expression<Func<T, bool>> predicate, dbEntities context = null) => Get(predicate, context).Single();

        public void Add(T entity) => table().insert(entity);

        public void Update(T entity) => table().update(entity);

        public void Delete(Func<T, bool> predicate) => Delete(predicate, null);

        public void Add(T entity, dbEntities context) => Add(entity);

        public void Update(T entity, dbEntities context) => Update(entity);

        public void Delete(Func<T, bool> predicate, dbEntities context)
        {
            var t = table();
            foreach (var o in t.listAll().Where(predicate))
                t.delete(o);
        }

        /// <summary>
        /// Deletes the rows of the table that the condition selects, as written by the caller.
        /// </summary>
        public void Delete(string tabela, string condicao) => table().execute("DELETE FROM " + tabela + " WHERE " + condicao);

        public void Commit() { }

        public void Dispose() { }
    }
}
