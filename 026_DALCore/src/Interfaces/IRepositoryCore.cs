/*
 * Contract for a repository of T backed by the DataRecord K, covering inserts, updates, deletes,
 * single and list reads with ordering, joins and pagination, existence checks, the last value as
 * int, long or DateTime, and a count.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DALCore.Databases;

namespace DALCore.Interfaces
{
    public interface IRepositoryCore<T, K>
        where T : class
        where K : DataRecord<T>
    {
        /// <summary>
        /// Turns the reader's current row into a T, optionally through a K prepared by buildIndex
        /// or buildIndexJoin.
        /// </summary>
        T fill(SqlDataReader dr, K index = null);
        T fillJoin(SqlDataReader dr, K index = null);
        void buildIndex(SqlDataReader dr, string alias = null, K record = null);
        void buildIndexJoin(SqlDataReader dr, string alias = null, K record = null);

        void insert(T obj);
        void update(T obj);
        void updateField();
        void del();
        void delAll();
        T get();
        T getOrderBy();
        T getJoin();
        List<T> listAll();
        List<T> list();
        List<T> listOrderBy();
        List<T> listAllJoin();
        List<T> listJoinOrderBy();
        List<T> listJoinOrderByPagination();
        bool exists();
        bool notExists();
        int getLast();
        long getLastLong();
        DateTime getLastDateTime();
        int count();
    }
}
