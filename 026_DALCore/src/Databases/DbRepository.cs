/*
 * Builds SQL Server statements by splicing caller-set clause strings and table metadata from a
 * record descriptor into the text. It runs them through the inherited db helper and maps each
 * result row to an entity or to a caller-supplied shape. A caller first sets the public clause
 * properties and adds SqlParameters to param, then calls one method; that state stays on the
 * instance for every later call until changed. Row mapping has two phases: buildIndex or
 * buildIndexJoin runs once per reader, then fill or fillJoin runs once per row, either on the
 * shared tbl descriptor or through delegates passed in. Writes take their column lists and their
 * parameters from tbl and from the entity passed in.
 */
using DALCore.Databases.SqlRecords;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;
using DALCore.Interfaces;
using Util.Extensions;
using Util.CustomClasses;


namespace DALCore.Databases
{
    /// <summary>
    /// T is the entity type handed back to callers and K the record descriptor that supplies table
    /// name, alias, key condition, column lists and row reading into T. Both need a parameterless
    /// constructor because the class creates them with new().
    /// </summary>
    public abstract class DbRepository<T, K> : DataWorker, IRepositoryCore<T, K>
                            where T : class, new()
                            where K : DataRecord<T>, new()
    {
        /// <summary>
        /// Column list placed after SELECT. Query falls back to * when it is empty, but every other
        /// method that reads it inserts it as is, so those methods need it filled.
        /// </summary>
        public string select { set; get; } = string.Empty;

        /// <summary>
        /// Complete FROM text, including the base table and its JOIN clauses, because the join
        /// methods write FROM {join} with nothing added. Query uses tbl.TABLE_ALIAS when it is
        /// empty.
        /// </summary>
        public string join { set; get; } = string.Empty;

        /// <summary>
        /// Condition text without the WHERE keyword. Only Query drops the clause when it is empty;
        /// the other methods that use it write WHERE {where}, or HAVING {where} in two scalar
        /// methods, unconditionally, so they need a non-empty condition.
        /// </summary>
        public string where { set; get; } = string.Empty;

        /// <summary>
        /// Group filter used by Query and the listJoinGroupHaving methods; those methods always
        /// write GROUP BY first, so groupby must be set with it.
        /// </summary>
        public string having { set; get; } = string.Empty;

        /// <summary>
        /// Grouping list; with GROUP BY, every non-aggregated column in the select text must appear
        /// here for the server to accept the query.
        /// </summary>
        public string groupby { set; get; } = string.Empty;

        /// <summary>
        /// Ordering text. The pagination methods always write ORDER BY {orderby} directly before
        /// the paging clause from SqlFunction.getPagination.
        /// </summary>
        public string orderby { set; get; } = string.Empty;

        /// <summary>
        /// Expression used by the single-column and scalar readers as the selected column, and by
        /// the updateField methods as the whole SET list.
        /// </summary>
        public string field { set; get; } = string.Empty;

        /// <summary>
        /// Rows to skip and rows to return, both handed to SqlFunction.getPagination by the
        /// pagination methods; unless changed, 0 and 50 are passed.
        /// </summary>
        public int skip { set; get; } = 0;

        public int take { set; get; } = 50;

        /// <summary>
        /// Parameters sent with most reads and with the updateField, del and getUpdateTableValues
        /// calls. Nothing in this class clears the list, so parameters added for one call are sent
        /// again on the next. insert, update, save and saveLastModified send tbl.getParameters(obj)
        /// instead, and the listAll and getLastAll methods send none.
        /// </summary>
        public List<SqlParameter> param { set; get; } = new List<SqlParameter>();

        /// <summary>
        /// Record descriptor shared by all methods. fill, fillJoin, buildIndex and buildIndexJoin
        /// replace it when given a non-null descriptor, and the replacement stays for every later
        /// call. It is virtual so a subclass can supply its own.
        /// </summary>
        public virtual K tbl { set; get; } = new K();

        /// <summary>
        /// Assembles a SELECT from the clause properties, adding each optional clause only when its
        /// text is non-empty. It passes the text with param to QueryCheck.ParameterReplace and
        /// returns that result. Example: with where set to a condition and everything else empty,
        /// the text is SELECT * FROM &lt;TABLE_ALIAS&gt; WHERE &lt;condition&gt; before that call.
        /// No other method in this class reads this property.
        /// </summary>
        public string Query
        {
            get
            {
                // The appends follow SQL clause order: SELECT, FROM, WHERE, GROUP BY, HAVING,
                // ORDER BY. Moving one of them would produce a statement the server rejects.
                StringBuilder sb = new StringBuilder();

                // SELECT 
                if (select.Length > 0) sb.AppendLine(" SELECT " + select + " "); else sb.AppendLine(" SELECT * ");

                // JOIN
                if (join.Length > 0) sb.AppendLine(" FROM " + join + " "); else sb.AppendLine(" FROM " + tbl.TABLE_ALIAS + " ");

                // WHERE
                if (where.Length > 0) sb.AppendLine(" WHERE " + where + " ");

                // GROUP BY
                if (groupby.Length > 0) sb.AppendLine(" GROUP BY " + groupby + " ");

                // HAVING
                if (having.Length > 0) sb.AppendLine(" HAVING " + having + " ");

                // ORDER BY
                if (orderby.Length > 0) sb.AppendLine(" ORDER BY " + orderby + " ");

                // Each clause line ends with a line break from AppendLine, so the returned text
                // spans several lines.
                return QueryCheck.ParameterReplace(sb.ToString(), param);
            }
        }

        /// <summary>
        /// Maps the current reader row to a T through tbl. Every caller in this class runs
        /// buildIndex on the same descriptor and reader first, and a new descriptor passed as index
        /// needs that same preparation.
        /// </summary>
        public T fill(SqlDataReader dr, K index = null)
        {
            // This assigns the property rather than a local, so the replacement descriptor stays
            // in use after this call returns.
            if (index != null) tbl = index;

            return tbl.fill(dr);
        }

        /// <summary>
        /// Join counterpart of fill, paired with buildIndexJoin in the same way. Which pair a
        /// method uses decides how tbl reads the columns of the select.
        /// </summary>
        public T fillJoin(SqlDataReader dr, K index = null)
        {
            if (index != null) tbl = index;

            return tbl.fillJoin(dr);
        }

        /// <summary>
        /// Lets tbl record the reader's column layout once, before rows are mapped. alias is passed
        /// through to tbl, and a non-null record first becomes the new tbl. List methods call this
        /// before the first Read and single-row methods after it; both work because the reader's
        /// columns are known as soon as it opens.
        /// </summary>
        public void buildIndex(SqlDataReader dr, string alias = null, K record = null)
        {
            if (record != null) tbl = record;

            tbl.buildIndex(dr, alias);
        }

        /// <summary>
        /// Join counterpart of buildIndex, with the same replacement rule for record.
        /// </summary>
        public void buildIndexJoin(SqlDataReader dr, string alias = null, K record = null)
        {
            if (record != null) tbl = record;

            tbl.buildIndexJoin(dr, alias);
        }

        /// <summary>
        /// Inserts obj using the column list and value placeholders supplied by tbl, with the
        /// values built from obj by tbl.getParameters. Placeholders and parameters both come from
        /// tbl, so they must stay in step there. Database errors reach the caller unchanged.
        /// </summary>
        public void insert(T obj)
        {
            try
            {
                var sql = "INSERT INTO " + tbl.TABLE_NAME + " (" + tbl.allInsert() + ") \r\n" +
                        @"                        VALUES (" + tbl.allInsertValues() + ")";

                // param is not sent; only the parameters built from obj are.
                db.executeNonQuery(sql, tbl.getParameters(obj));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sets every column in tbl.allUpdateValues on the rows matched by tbl.PK, which is used as
        /// the whole WHERE condition. The key values it refers to must be among the parameters
        /// getParameters builds from obj.
        /// </summary>
        public void update(T obj)
        {
            try
            {
                var sql = "UPDATE " + tbl.TABLE_NAME + " \r\n" +
                        "                        SET " + tbl.allUpdateValues() + "\r\n" +
                        "                        WHERE (" + tbl.PK + ")";

                db.executeNonQuery(sql, tbl.getParameters(obj));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Runs an UPDATE on tbl.TABLE_NAME with field as the SET list, where as the condition and
        /// param as the values. Only the table name comes from tbl, so the caller writes every
        /// assignment.
        /// </summary>
        public void updateField()
        {
            try
            {
                var sql = $@"UPDATE {tbl.TABLE_NAME} SET {field}
                        WHERE {where}";

                db.executeNonQuery(sql, param.ToArray());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Upserts obj in one batch: inside a transaction the server checks for a row matching
        /// tbl.PK and runs the UPDATE if one exists, otherwise the INSERT. The existence test reads
        /// TABLE_ALIAS while the writes target TABLE_NAME, so the PK text must resolve in both. One
        /// parameter set from getParameters serves all three statements.
        /// </summary>
        public void save(T obj)
        {
            var sql = $@"BEGIN TRAN
                            IF EXISTS (SELECT * FROM {tbl.TABLE_ALIAS} WHERE {tbl.PK})
                            BEGIN
                                UPDATE {tbl.TABLE_NAME} 
                                SET {tbl.allUpdateValues()}
                                WHERE ({tbl.PK})
                            END
                            ELSE
                            BEGIN
                                INSERT INTO {tbl.TABLE_NAME} ({tbl.allInsert()}) 
                                VALUES ({tbl.allInsertValues()})
                            END
                            COMMIT TRAN";

            // Parameters come from obj only; param is not sent.
            db.executeNonQuery(sql, tbl.getParameters(obj));
        }

        /// <summary>
        /// Same upsert as save, but the UPDATE also requires tbl.DataAlteracaoForSave to hold. The
        /// existence test checks only tbl.PK, so when the row exists but the extra condition is
        /// false, the UPDATE matches no row and the INSERT branch is skipped. Nothing is written
        /// and no error is raised here.
        /// </summary>
        public void saveLastModified(T obj)
        {
            var sql = $@"BEGIN TRAN
                            IF EXISTS (SELECT * FROM {tbl.TABLE_ALIAS} WHERE {tbl.PK})
                            BEGIN
                                UPDATE {tbl.TABLE_NAME} 
                                SET {tbl.allUpdateValues()}
                                WHERE {tbl.PK} AND {tbl.DataAlteracaoForSave}
                            END
                            ELSE
                            BEGIN
                                INSERT INTO {tbl.TABLE_NAME} ({tbl.allInsert()}) 
                                VALUES ({tbl.allInsertValues()})
                            END
                            COMMIT TRAN";

            db.executeNonQuery(sql, tbl.getParameters(obj));
        }

        /// <summary>
        /// Reads one column of any table as strings. The table and field arguments hide the
        /// properties of the same names, yet param is still sent with a query that has no WHERE.
        /// </summary>
        public List<string> getUpdateTableValues(string table, string field)
        {
            var list = new List<string>();

            var sql = "select " + field + " from " + table;

            // Each value goes through the toString reader extension on column 0. An empty result
            // gives an empty list.
            using (var dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                    while (dr.Read())
                        list.Add(dr.toString(0));

            return list;
        }

        /// <summary>
        /// Same UPDATE text as updateField, but run through db.executeScalar and converted with
        /// toInt. A plain UPDATE returns no rows, so a value comes back only when the field text
        /// adds a result set, such as an OUTPUT clause placed after the assignments.
        /// </summary>
        public int updateFieldOutput()
        {
            try
            {
                var sql = $@"UPDATE {tbl.TABLE_NAME} SET {field}
                        WHERE {where}";

                return db.executeScalar(sql, param.ToArray()).toInt();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// UPDATE with a FROM clause: rows of tbl.TABLE_NAME are updated using the rows join
        /// produces, and both field and where may refer to any table named in join.
        /// </summary>
        public void updateFieldFromJoin()
        {
            try
            {
                var sql = $@"UPDATE {tbl.TABLE_NAME} 
                                SET {field}
                                FROM {join}
                                WHERE {where}";

                db.executeNonQuery(sql, param.ToArray());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes the rows of tbl.TABLE_NAME that match where, using param as the values. An empty
        /// where leaves the statement ending in WHERE, which the server rejects.
        /// </summary>
        public void del()
        {
            try
            {
                var sql = "DELETE FROM " + tbl.TABLE_NAME + " WHERE " + where;

                db.executeNonQuery(sql, param.ToArray());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes every row with no condition and sends no parameters.
        /// </summary>
        public void delAll()
        {
            try
            {
                var sql = "DELETE FROM " + tbl.TABLE_NAME;

                db.executeNonQuery(sql);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// In SQL Server, TRUNCATE TABLE resets an identity column's seed and is refused for a
        /// table referenced by a foreign key, while delAll's DELETE does neither.
        /// </summary>
        public void truncate()
        {
            try
            {
                var sql = "TRUNCATE TABLE " + tbl.TABLE_NAME;

                db.executeNonQuery(sql);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the first row matching where, read with tbl's full column list and mapped
        /// through buildIndex and fill. Without ORDER BY, the server may return any matching row.
        /// When nothing matches, the freshly built T is returned rather than null, so a miss looks
        /// like an entity with default values.
        /// </summary>
        public T get()
        {
            T obj = new T();

            try
            {
                var sql = $@"SELECT TOP(1) {tbl.allFields()}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        // Moves onto the single row; HasRows already showed that it exists.
                        dr.Read();

                        buildIndex(dr);

                        obj = fill(dr);
                    }
            }
            catch
            {
                throw;
            }

            return obj;
        }

        /// <summary>
        /// Single-row read into any type: select gives the columns and the two delegates do the
        /// mapping, so tbl supplies only the alias. The parameters named buildIndex and fill hide
        /// the instance methods, so the calls below run the delegates. The same holds in every
        /// generic overload below.
        /// </summary>
        public U get<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            U obj = new U();            

            var sql = $@"SELECT TOP(1) {select}
                    FROM {tbl.TABLE_ALIAS}
                    WHERE {where}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    dr.Read();

                    buildIndex(dr);

                    obj = fill(dr);
                }

            return obj;
        }

        /// <summary>
        /// Like get, but ORDER BY decides which matching row TOP(1) takes; for example, an orderby
        /// ending in DESC returns the row with the largest value.
        /// </summary>
        public T getOrderBy()
        {
            T obj = new T();

            try
            {
                var sql = $@"SELECT TOP(1) {tbl.allFields()}
                    FROM {tbl.TABLE_ALIAS} WHERE {where} ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        dr.Read();

                        buildIndex(dr);

                        obj = fill(dr);
                    }
            }
            catch
            {
                throw;
            }

            return obj;
        }

        /// <summary>
        /// Single row from the join, with select as the column list and the join pair of index and
        /// fill. An empty result returns a new T.
        /// </summary>
        public T getJoin()
        {
            T obj = new T();

            try
            {
                var sql = $@"SELECT TOP(1) {select}
                    FROM {join}
                    WHERE {where}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        dr.Read();

                        buildIndexJoin(dr);

                        obj = fillJoin(dr);
                    }
            }
            catch
            {
                throw;
            }

            return obj;
        }

        /// <summary>
        /// Same query as getJoin, mapped by the caller's delegates instead of tbl.
        /// </summary>
        public U getJoin<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            U obj = new U();            

            var sql = $@"SELECT TOP(1) {select}
                    FROM {join}
                    WHERE {where}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    dr.Read();

                    buildIndex(dr);

                    obj = fill(dr);
                }

            return obj;
        }

        /// <summary>
        /// Like getJoin, with orderby choosing which joined row comes first.
        /// </summary>
        public T getJoinOrderBy()
        {
            T obj = new T();

            try
            {
                var sql = $@"SELECT TOP(1) {select}
                    FROM {join}
                    WHERE {where}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        dr.Read();

                        buildIndexJoin(dr);

                        obj = fillJoin(dr);
                    }
            }
            catch
            {
                throw;
            }

            return obj;
        }

        /// <summary>
        /// Same query as getJoinOrderBy, mapped by the caller's delegates.
        /// </summary>
        public U getJoinOrderBy<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            U obj = new U();            

            var sql = $@"SELECT TOP(1) {select}
                    FROM {join}
                    WHERE {where}
                    ORDER BY {orderby}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    dr.Read();

                    buildIndex(dr);

                    obj = fill(dr);
                }

            return obj;
        }

        /// <summary>
        /// Reads every row of the table with tbl's full column list. The index is built once before
        /// the loop because the column layout is the same for all rows. No parameters are sent, and
        /// an empty table gives an empty list.
        /// </summary>
        public List<T> listAll()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {tbl.allFields()}
                    FROM {tbl.TABLE_ALIAS}";

                using (SqlDataReader dr = db.executeQuery(sql))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// listAll sorted by orderby. It also sends no parameters, so orderby can't contain
        /// placeholders.
        /// </summary>
        public List<T> listAllOrderBy()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {tbl.allFields()}
                    FROM {tbl.TABLE_ALIAS}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Filtered read of tbl's full column list; an empty list comes back when nothing matches.
        /// </summary>
        public List<T> list()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {tbl.allFields()}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Filtered read where select gives the columns and the delegates map them; tbl's mapping
        /// is not used.
        /// </summary>
        public List<U> list<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();            

            var sql = $@"SELECT {select}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    buildIndex(dr);

                    while (dr.Read())
                        list.Add(fill(dr));
                }

            return list;
        }

        /// <summary>
        /// Pages through a key column and one value column of any table, sorted by the value
        /// column, and pairs each value with its runtime type name. The take and skip arguments
        /// hide the properties of the same names, while param is still sent.
        /// </summary>
        public List<GenericDataForUpdateTableWeb> getListGenericValuesUpdateTable(string table, string field, string pk, int take, int skip)
        {
            var list = new List<GenericDataForUpdateTableWeb>();

            var sql = $@"select {pk},{field} 
                            from {table} 
                            Order by {field}
                            {SqlFunction.getPagination(skip, take)}";

            using (var dr = db.executeQuery(sql, param.ToArray()))
            {
                if (dr.HasRows)
                    while (dr.Read())
                    {
                        // A NULL arrives as DBNull, which is not byte[], so it takes the second
                        // branch with DataType "DBNull". A binary value gives DataType "Byte[]"
                        // and Base64 text as its value. Any other value is kept as the boxed
                        // reader value.
                        if(dr.GetValue(1) is byte[])
                            list.Add(new GenericDataForUpdateTableWeb
                            {
                               Pk = dr.GetValue(0),
                               DataType = dr.GetValue(1).GetType().Name,
                               Value = Convert.ToBase64String((byte[])dr.GetValue(1))
                            });
                        else
                            list.Add(new GenericDataForUpdateTableWeb
                            {
                                Pk = dr.GetValue(0),
                                DataType = dr.GetValue(1).GetType().Name,
                                Value = dr.GetValue(1)
                            });
                    }                    
            }                

            return list;
        }

        /// <summary>
        /// Groups tbl's full column list by groupby, so every non-aggregated column from allFields
        /// has to appear in groupby.
        /// </summary>
        public List<T> listGroupBy()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {tbl.allFields()}
                    FROM {tbl.TABLE_ALIAS} WHERE {where} GROUP BY {groupby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Grouped read with select as the columns and the caller's delegates as the mapping.
        /// </summary>
        public List<U> listGroupBy<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();

            var sql = $@"SELECT {select}
                    FROM {tbl.TABLE_ALIAS} WHERE {where} GROUP BY {groupby}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    buildIndex(dr);

                    while (dr.Read())
                        list.Add(fill(dr));
                }

            return list;
        }

        /// <summary>
        /// Filtered, sorted read mapped by the caller's delegates.
        /// </summary>
        public List<U> listOrderBy<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();

            try
            {
                var sql = $@"SELECT {select}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Filtered read of tbl's full column list sorted by orderby.
        /// </summary>
        public List<T> listOrderBy()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {tbl.allFields()}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// One page of filtered rows. The skip and take values in effect at the time of the call go
        /// to SqlFunction.getPagination, whose clause follows ORDER BY, so orderby must be set.
        /// </summary>
        public List<U> listOrderByPagination<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();

            try
            {
                var sql = $@"SELECT {select}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}
                    ORDER BY {orderby}
                    {SqlFunction.getPagination(skip, take)}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Same page query over tbl's full column list, mapped through tbl.
        /// </summary>
        public List<T> listOrderByPagination()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {tbl.allFields()}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}
                    ORDER BY {orderby}
                    {SqlFunction.getPagination(skip, take)}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Builds the same statement as listOrderByPagination&lt;U&gt; and maps rows the same way.
        /// </summary>
        public List<U> listOrderByPaginationWithParameterSelect<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();

            try
            {
                var sql = $@"SELECT {select}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}
                    ORDER BY {orderby}
                    {SqlFunction.getPagination(skip, take)}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }



        /// <summary>
        /// Every row produced by join, with select as the columns. No parameters are sent, so
        /// neither text may contain placeholders.
        /// </summary>
        public List<T> listAllJoin()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}";

                using (SqlDataReader dr = db.executeQuery(sql))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// listAllJoin sorted by orderby; it likewise sends no parameters.
        /// </summary>
        public List<T> listAllJoinOrderBy()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Filtered rows of the join mapped through buildIndexJoin and fillJoin.
        /// </summary>
        public List<T> listJoin()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}
                    WHERE {where}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Filtered rows of the join mapped by the caller's delegates.
        /// </summary>
        public List<U> listJoin<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();            

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}
                    WHERE {where}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Filtered and sorted rows of the join mapped through the join pair.
        /// </summary>
        public List<T> listJoinOrderBy()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}
                    WHERE {where}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Filtered and sorted rows of the join mapped by the caller's delegates.
        /// </summary>
        public List<U> listJoinOrderBy<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();            

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}
                    WHERE {where}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// DISTINCT removes duplicate rows of the select list. With SELECT DISTINCT, SQL Server
        /// requires every ORDER BY item to appear in select.
        /// </summary>
        public List<U> listJoinOrderByDistinct<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();

            try
            {
                var sql = $@"SELECT DISTINCT {select} 
                    FROM {join}
                    WHERE {where}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// One page of the joined, sorted rows, mapped through the join pair.
        /// </summary>
        public List<T> listJoinOrderByPagination()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}
                    WHERE {where}
                    ORDER BY {orderby}
                    {SqlFunction.getPagination(skip, take)}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// One page of the joined, sorted rows, mapped by the caller's delegates.
        /// </summary>
        public List<U> listJoinOrderByPagination<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();            

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}
                    WHERE {where}
                    ORDER BY {orderby}
                    {SqlFunction.getPagination(skip, take)}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Paged DISTINCT read; duplicates are removed before paging, so each page counts distinct
        /// rows.
        /// </summary>
        public List<U> listJoinOrderByPaginationDistinct<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();

            try
            {
                var sql = $@"SELECT DISTINCT {select} 
                    FROM {join}
                    WHERE {where}
                    ORDER BY {orderby}
                    {SqlFunction.getPagination(skip, take)}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Uses select as the columns but maps with tbl.buildIndex and tbl.fill directly, which
        /// matches the wrapper methods called with no descriptor. select must therefore give
        /// columns that tbl's non-join mapping can read.
        /// </summary>
        public List<T> listGroupByOrderBy()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select}
                                FROM {tbl.TABLE_ALIAS} 
                                WHERE {where} 
                                GROUP BY {groupby}
                                ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        tbl.buildIndex(dr);

                        while (dr.Read())
                            list.Add(tbl.fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Grouped, sorted read of the table mapped by the caller's delegates.
        /// </summary>
        public List<U> listGroupByOrderBy<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();

            var sql = $@"SELECT {select}
                                FROM {tbl.TABLE_ALIAS} 
                                WHERE {where} 
                                GROUP BY {groupby}
                                ORDER BY {orderby}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    buildIndex(dr);

                    while (dr.Read())
                        list.Add(fill(dr));
                }

            return list;
        }

        /// <summary>
        /// Grouped, sorted page of the table; the paging clause follows ORDER BY, so both groupby
        /// and orderby must be set.
        /// </summary>
        public List<U> listGroupOrderByPagination<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            try
            {
                var list = new List<U>();

                var sql = $@"SELECT {select}
                                FROM {tbl.TABLE_ALIAS} 
                                WHERE {where} 
                                GROUP BY {groupby}
                                ORDER BY {orderby}
                                {SqlFunction.getPagination(skip, take)}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }

                return list;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Grouped, sorted page of the join mapped through buildIndexJoin and fillJoin.
        /// </summary>
        public List<T> listJoinGroupOrderByPaginationFillJoin()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}
                    WHERE {where}
                    GROUP BY {groupby}
                    ORDER BY {orderby}
                    {SqlFunction.getPagination(skip, take)}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Runs the same statement as listJoinGroupOrderByPaginationFillJoin but maps with the
        /// non-join pair, buildIndex and fill. The only difference between the two methods is how
        /// tbl reads the columns.
        /// </summary>
        public List<T> listJoinGroupOrderByPaginationFill()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select} 
                    FROM {join}
                    WHERE {where}
                    GROUP BY {groupby}
                    ORDER BY {orderby}
                    {SqlFunction.getPagination(skip, take)}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Same statement as the two methods above, mapped by the caller's delegates.
        /// </summary>
        public List<U> listJoinGroupOrderByPaginationFill<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();            

            var sql = $@"SELECT {select} 
                    FROM {join}
                    WHERE {where}
                    GROUP BY {groupby}
                    ORDER BY {orderby}
                    {SqlFunction.getPagination(skip, take)}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    buildIndex(dr);

                    while (dr.Read())
                        list.Add(fill(dr));
                }

            return list;
        }

        /// <summary>
        /// Grouped rows of the join mapped through the join pair.
        /// </summary>
        public List<T> listJoinGroupBy()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select}
                    FROM {join} 
                    WHERE {where} 
                    GROUP BY {groupby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Distinct rows of the join, in no set order, mapped by the caller's delegates.
        /// </summary>
        public List<U> listJoinDistinct<U>(Action<SqlDataReader> buildIndex, Func<SqlDataReader, U> fill) where U : new()
        {
            var list = new List<U>();

            try
            {
                var sql = $@"SELECT DISTINCT {select}
                    FROM {join} 
                    WHERE {where}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndex(dr);

                        while (dr.Read())
                            list.Add(fill(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// The parameters named buildIndexJoin and fillJoin hide the instance methods, so the
        /// caller's delegates do the mapping.
        /// </summary>
        public List<U> listJoinGroupBy<U>(Action<SqlDataReader> buildIndexJoin, Func<SqlDataReader, U> fillJoin) where U : new()
        {
            var list = new List<U>();

            var sql = $@"SELECT {select}
                    FROM {join} 
                    WHERE {where} 
                    GROUP BY {groupby}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    buildIndexJoin(dr);

                    while (dr.Read())
                        list.Add(fillJoin(dr));
                }

            return list;
        }

        /// <summary>
        /// Grouped and sorted rows of the join mapped through the join pair.
        /// </summary>
        public List<T> listJoinGroupOrderBy()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select}
                    FROM {join} 
                    WHERE {where} 
                    GROUP BY {groupby}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Grouped and sorted rows of the join mapped by the caller's delegates.
        /// </summary>
        public List<U> listJoinGroupOrderBy<U>(Action<SqlDataReader> buildIndexJoin, Func<SqlDataReader, U> fillJoin) where U : new()
        {
            var list = new List<U>();            

            var sql = $@"SELECT {select}
                    FROM {join} 
                    WHERE {where} 
                    GROUP BY {groupby}
                    ORDER BY {orderby}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    buildIndexJoin(dr);

                    while (dr.Read())
                        list.Add(fillJoin(dr));
                }

            return list;
        }

        /// <summary>
        /// where filters rows before grouping and having filters the groups after it, so only
        /// having may test aggregates such as COUNT or SUM.
        /// </summary>
        public List<T> listJoinGroupHaving()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select}
                    FROM {join} 
                    WHERE {where} 
                    GROUP BY {groupby}
                    HAVING {having}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// listJoinGroupHaving with orderby applied to the remaining groups.
        /// </summary>
        public List<T> listJoinGroupHavingOrderBy()
        {
            var list = new List<T>();

            try
            {
                var sql = $@"SELECT {select}
                    FROM {join} 
                    WHERE {where} 
                    GROUP BY {groupby}
                    HAVING {having}
                    ORDER BY {orderby}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                    {
                        buildIndexJoin(dr);

                        while (dr.Read())
                            list.Add(fillJoin(dr));
                    }
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Same statement as listJoinGroupHavingOrderBy, mapped by the caller's delegates.
        /// </summary>
        public List<T0> listJoinGroupHavingOrderBy<T0>(Action<SqlDataReader> buildIndexJoin, Func<SqlDataReader, T0> fillJoin) where T0 : new()
        {
            var list = new List<T0>();

            var sql = $@"SELECT {select}
                    FROM {join} 
                    WHERE {where} 
                    GROUP BY {groupby}
                    HAVING {having}
                    ORDER BY {orderby}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                {
                    buildIndexJoin(dr);

                    while (dr.Read())
                        list.Add(fillJoin(dr));
                }

            return list;
        }

        /// <summary>
        /// Reads column 0 of the field expression for each matching row and converts it with the
        /// toGuid reader extension. field should yield one Guid-valued column.
        /// </summary>
        public List<Guid> listField()
        {
            var list = new List<Guid>();

            try
            {
                var sql = $@"SELECT {field}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                        while (dr.Read())
                            list.Add(dr.toGuid(0));

            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// DISTINCT applies to the whole select list even in parentheses, so each value appears
        /// once only while field names a single column.
        /// </summary>
        public List<Guid> listFieldDistinct()
        {
            var list = new List<Guid>();

            try
            {
                var sql = $@"SELECT DISTINCT({field})
                    FROM {tbl.TABLE_ALIAS} WHERE {where}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                        while (dr.Read())
                            list.Add(dr.toGuid(0));

            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// Reads column 0 of field as text for each matching row; exceptions reach the caller.
        /// </summary>
        public List<string> listStringField()
        {
            var list = new List<string>();

            var sql = $@"SELECT {field}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                    while (dr.Read())
                        list.Add(dr.toString(0));

            return list;
        }

        /// <summary>
        /// Returns the same list as listField.
        /// </summary>
        public List<Guid> listGuidField()
        {
            var list = new List<Guid>();

            var sql = $@"SELECT {field}
                    FROM {tbl.TABLE_ALIAS} WHERE {where}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                    while (dr.Read())
                        list.Add(dr.toGuid(0));

            return list;
        }

        /// <summary>
        /// Reads only column 0 of select, converted with toDateTime, so any other select columns
        /// are ignored. The page comes from skip and take after grouping and sorting.
        /// </summary>
        public List<DateTime> listDateTimeFieldGroupOrderByPagination()
        {
            var list = new List<DateTime>();

            var sql = $@"SELECT {select}
                            FROM {tbl.TABLE_ALIAS}
                            WHERE {where}
                            GROUP BY {groupby}
                            ORDER BY {orderby}
                            {SqlFunction.getPagination(skip, take)}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                    while (dr.Read())
                        list.Add(dr.toDateTime(0));

            return list;
        }

        /// <summary>
        /// Grouped, sorted dates from column 0 of the joined select, with no paging.
        /// </summary>
        public List<DateTime> listDateTimeFieldJoinGroupOrderBy()
        {
            var list = new List<DateTime>();

            var sql = $@"SELECT {select}
                            FROM {join}
                            WHERE {where}
                            GROUP BY {groupby}
                            ORDER BY {orderby}";

            using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                if (dr.HasRows)
                    while (dr.Read())
                        list.Add(dr.toDateTime(0));

            return list;
        }

        /// <summary>
        /// Guid values from column 0 of field over the join, filtered by where.
        /// </summary>
        public List<Guid> listJoinField()
        {
            var list = new List<Guid>();

            try
            {
                var sql = $@"SELECT {field}
                    FROM {join} WHERE {where}";

                using (SqlDataReader dr = db.executeQuery(sql, param.ToArray()))
                    if (dr.HasRows)
                        while (dr.Read())
                            list.Add(dr.toGuid(0));
            }
            catch
            {
                throw;
            }

            return list;
        }

        /// <summary>
        /// COUNT(*) always yields exactly one row, so TOP 1 does not shorten the work: the server
        /// counts every match, and any count above zero gives true. Example: 3 matches give cont 3
        /// and true.
        /// </summary>
        public bool exists()
        {
            try
            {
                var sql = $@"SELECT TOP 1 COUNT(*) FROM {tbl.TABLE_ALIAS} WHERE {where}";

                var cont = int.Parse(db.executeScalar(sql, param.ToArray()).ToString());

                return cont.Equals(0) ? false : true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same test as exists over the join.
        /// </summary>
        public bool existsJoin()
        {
            try
            {
                var sql = $@"SELECT TOP 1 COUNT(*) FROM {join} WHERE {where}";

                var cont = int.Parse(db.executeScalar(sql, param.ToArray()).ToString());

                return cont.Equals(0) ? false : true;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Inverse of exists: true only when the count is 0.
        /// </summary>
        public bool notExists()
        {
            try
            {
                var sql = $@"SELECT TOP 1 COUNT(*) FROM {tbl.TABLE_ALIAS}  WHERE {where}";

                var cont = int.Parse(db.executeScalar(sql, param.ToArray()).ToString());

                return cont.Equals(0) ? true : false;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Inverse of existsJoin: true only when no joined row matches.
        /// </summary>
        public bool notExistsJoin()
        {
            try
            {
                var sql = $@"SELECT TOP 1 COUNT(*) FROM {join} WHERE {where}";

                var cont = int.Parse(db.executeScalar(sql, param.ToArray()).ToString());

                return cont.Equals(0) ? true : false;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Smallest value of field among matching rows, or 0 when nothing matches, because MIN over
        /// no rows is NULL and ISNULL replaces it. int.Parse needs integer text, so a decimal value
        /// such as 2.50 throws FormatException, and a real 0 looks the same as no match.
        /// </summary>
        public int getFirst()
        {
            try
            {
                var sql = $@"SELECT ISNULL(MIN({field}), 0) FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return int.Parse(db.executeScalar(sql, param.ToArray()).ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Largest value of field among matching rows, with the same 0 fallback and integer parsing
        /// as getFirst.
        /// </summary>
        public int getLast()
        {
            try
            {
                var sql = $@"SELECT ISNULL(MAX({field}), 0) FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return int.Parse(db.executeScalar(sql, param.ToArray()).ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same as getLast but converted with toLong, for values above int's 2,147,483,647.
        /// </summary>
        public long getLastLong()
        {
            try
            {
                var sql = $@"SELECT ISNULL(MAX({field}), 0) FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return db.executeScalar(sql, param.ToArray()).ToString().toLong();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Largest value of field across the whole table; there is no WHERE and no parameters are
        /// sent.
        /// </summary>
        public int getLastAll()
        {
            try
            {
                var sql = $@"SELECT ISNULL(MAX({field}), 0) FROM {tbl.TABLE_ALIAS}";

                return int.Parse(db.executeScalar(sql).ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Latest value of field among matching rows, or the fixed fallback date in the SQL when
        /// nothing matches. The value passes through ToString and DateTime.Parse, both using the
        /// current culture.
        /// </summary>
        public DateTime getLastDateTime()
        {
            try
            {
                var sql = $@"SELECT ISNULL(MAX({field}), CONVERT(datetime, '1900-1-1', 120)) FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return DateTime.Parse(db.executeScalar(sql, param.ToArray()).ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Same as getLastDateTime over the join.
        /// </summary>
        public DateTime getLastDateTimeJoin()
        {
            try
            {
                var sql = $@"SELECT ISNULL(MAX({field}), CONVERT(datetime, '1900-1-1', 120)) FROM {join} WHERE {where}";

                return DateTime.Parse(db.executeScalar(sql, param.ToArray()).ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Number of matching rows in the table, parsed from the scalar's text.
        /// </summary>
        public int count()
        {
            try
            {
                var sql = $@"SELECT COUNT(*) FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return int.Parse(db.executeScalar(sql, param.ToArray()).ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Number of matching rows produced by the join.
        /// </summary>
        public int countJoin()
        {
            try
            {
                var sql = $@"SELECT COUNT(*) FROM {join} WHERE {where}";

                return int.Parse(db.executeScalar(sql, param.ToArray()).ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Counts groups, not rows, by wrapping the grouped select in a derived table aliased SUB.
        /// SQL Server requires that alias and a name for every select column. Example: rows whose
        /// groupby values are A, A and B give 2.
        /// </summary>
        public int countJoinGroupBy()
        {
            try
            {
                var sql = $@"SELECT COUNT(*) FROM (SELECT {select} FROM {join} WHERE {where} GROUP BY {groupby}) AS SUB";

                return int.Parse(db.executeScalar(sql, param.ToArray()).ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Number of distinct non-NULL values of field across the join, since COUNT(DISTINCT) skips
        /// NULLs.
        /// </summary>
        public int countDistinctJoin()
        {
            try
            {
                var sql = $@"SELECT COUNT(DISTINCT({field})) 
                                FROM {join} 
                                WHERE {where}";

                return int.Parse(db.executeScalar(sql, param.ToArray()).ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// With GROUP BY, the query returns one count per group and only the first is read, so the
        /// result is the size of one group. countJoinGroupBy counts the groups. Any exception,
        /// including a failed parse, returns 0 instead of reaching the caller.
        /// </summary>
        public int countGroupBy()
        {
            try
            {
                var sql = $@"SELECT COUNT(*) FROM {tbl.TABLE_ALIAS} WHERE {where} GROUP BY {groupby} ";

                return int.Parse(db.executeScalar(sql, param.ToArray()).ToString());
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The grouped count sits in a scalar subquery. No group gives NULL, which ISNULL turns
        /// into 0; one group gives its row count; more than one group makes SQL Server raise an
        /// error, which reaches the caller.
        /// </summary>
        public int countGroupBy2()
        {
            try
            {
                var sql = $@"SELECT ISNULL ((SELECT COUNT(*) FROM {tbl.TABLE_ALIAS} WHERE {where} GROUP BY {groupby}), 0)";

                return int.Parse(db.executeScalar(sql, param.ToArray()).ToString()); 
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// First value from the join query parsed as decimal in the current culture; a null scalar
        /// becomes "0" and so 0.
        /// </summary>
        public decimal execScalarJoin()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {join} WHERE {where}";

                return decimal.Parse((db.executeScalar(sql, param.ToArray()) ?? "0").ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// where is written after HAVING here, so it filters groups and may use aggregates. Without
        /// ORDER BY, the server decides which group's value is read.
        /// </summary>
        public decimal execScalarJoinAndGroupBy()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {join} GROUP BY {groupby} HAVING {where}";

                return decimal.Parse((db.executeScalar(sql, param.ToArray()) ?? "0").ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// orderby decides which remaining group's value comes first and is returned.
        /// </summary>
        public decimal execScalarJoinAndGroupByOrderBy()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {join} GROUP BY {groupby} HAVING {where} ORDER BY {orderby}";

                return decimal.Parse((db.executeScalar(sql, param.ToArray()) ?? "0").ToString());
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns the first value as text; a null scalar becomes an empty string.
        /// </summary>
        public string execScalar()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return (db.executeScalar(sql, param.ToArray()) ?? "").ToString();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the first value's text with toBool; a null scalar is passed on as an empty
        /// string.
        /// </summary>
        public bool execScalarBool()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return (db.executeScalar(sql, param.ToArray()) ?? "").ToString().toBool();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the first value's text with toGuid; a null scalar is passed on as an empty
        /// string.
        /// </summary>
        public Guid execScalarGuid()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return ((db.executeScalar(sql, param.ToArray()) ?? "").ToString()).toGuid();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the first value's text with toDecimal; a null scalar is passed on as an empty
        /// string.
        /// </summary>
        public decimal execScalarDecimal()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return ((db.executeScalar(sql, param.ToArray()) ?? "").ToString()).toDecimal();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// execScalarDecimal over the join.
        /// </summary>
        public decimal execScalarDecimalJoin()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {join} WHERE {where}";

                return ((db.executeScalar(sql, param.ToArray()) ?? "").ToString()).toDecimal();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the first value from the join with toInt.
        /// </summary>
        public int execScalarIntJoin()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {join} WHERE {where}";

                return ((db.executeScalar(sql, param.ToArray()) ?? "").ToString()).toInt();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the first value from the join with toGuid.
        /// </summary>
        public Guid execScalarGuidJoin()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {join} WHERE {where}";

                return ((db.executeScalar(sql, param.ToArray()) ?? "").ToString()).toGuid();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the first value from the join with toLong.
        /// </summary>
        public long execScalarLongJoin()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {join} WHERE {where}";

                return ((db.executeScalar(sql, param.ToArray()) ?? "").ToString()).toLong();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the first value from the table with toInt.
        /// </summary>
        public int execScalarInt()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return ((db.executeScalar(sql, param.ToArray()) ?? "").ToString()).toInt();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Converts the first value with toDateTime. When several rows match, which row is first is
        /// up to the server.
        /// </summary>
        public DateTime execScalarDateTime()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {tbl.TABLE_ALIAS} WHERE {where}";

                return ((db.executeScalar(sql, param.ToArray()) ?? "").ToString()).toDateTime();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// orderby decides which matching row's value is first and is returned.
        /// </summary>
        public DateTime execScalarDateTimeOrderBy()
        {
            try
            {
                var sql = $@"SELECT {field} FROM {tbl.TABLE_ALIAS} WHERE {where} ORDER BY {orderby}";

                return ((db.executeScalar(sql, param.ToArray()) ?? "").ToString()).toDateTime();
            }
            catch
            {
                throw;
            }
        }
    }
}
