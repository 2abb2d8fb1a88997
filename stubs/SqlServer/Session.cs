// Stand-in for one SQL Server connection: logs the client in, runs its T-SQL batches, RPC calls
// (sp_executesql) and transaction requests on a PostgreSQL connection, and writes the TDS replies.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServerStandIn;

public sealed class Session
{
    readonly Server srv;
    readonly TdsPipe pipe;
    readonly TdsWriter w = new();
    NpgsqlConnection pg;
    string db = "master";
    /// <summary>The PostgreSQL database that db names: its own, or the file attached at login.</summary>
    string pgdb = "postgres";
    int tran;
    long tranId;
    bool rpc;
    volatile bool cancelled;
    NpgsqlCommand current;
    Dictionary<string, (object v, NpgsqlDbType t)> prm = new(StringComparer.OrdinalIgnoreCase);

    public Session(Server srv, TcpClient c) { this.srv = srv; pipe = new TdsPipe(c.GetStream()); }

    public void Run()
    {
        try
        {
            var m = pipe.Read();
            if (m?.type != Pkt.PreLogin) return;
            pipe.Send(PreLogin(), true);
            m = pipe.Read();
            if (m?.type != Pkt.Login7 || !Login(m.Value.data)) return;
            var queue = new BlockingCollection<(byte type, byte status, byte[] data)>();
            new Thread(() =>
            {
                try
                {
                    for (var r = pipe.Read(); r != null; r = pipe.Read())
                    {
                        if (r.Value.type == Pkt.Attention) { cancelled = true; if (srv.Verbose) Console.Error.WriteLine("attention " + (current != null)); try { current?.Cancel(); } catch (Exception e) { Console.Error.WriteLine(e.Message); } }
                        queue.Add(r.Value);
                    }
                }
                catch (Exception e) when (e is IOException or ObjectDisposedException) { }
                finally { queue.CompleteAdding(); }
            }) { IsBackground = true }.Start();
            foreach (var r in queue.GetConsumingEnumerable())
            {
                // Both reset bits, RESETCONNECTION (0x08) and RESETCONNECTIONSKIPTRAN (0x10), only
                // roll back this session's open transaction here. SQL Server also resets session
                // state such as SET options and temporary tables, and with 0x10 it keeps the open
                // transaction.
                if ((r.status & 0x18) != 0) Reset();
                switch (r.type)
                {
                    case Pkt.Batch:
                        var rd = new TdsReader(r.data);
                        rd.SkipHeaders();
                        Execute(Encoding.Unicode.GetString(r.data, rd.Pos, r.data.Length - rd.Pos), false);
                        break;
                    case Pkt.Rpc: Rpc(r.data); break;
                    case Pkt.TransMgr: TransMgr(r.data); break;
                    case Pkt.Attention:
                        cancelled = false;
                        Reply(w.Done(0xFD, TdsWriter.Attn, 0, 0));
                        break;
                }
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally
        {
            try { if (tran > 0) Pg("ROLLBACK"); } catch { }
            pg?.Dispose();
        }
    }

    void Reply(TdsWriter tokens) => pipe.Send(tokens.Take(), true);

    // ---------------------------------------------------------------- login
    static byte[] PreLogin()
    {
        // VERSION 13.0.2000, ENCRYPTION not supported, INSTOPT ok, THREADID, MARS off.
        var opts = new (byte token, byte[] data)[] { (0, new byte[] { 13, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, Array.Empty<byte>()), (4, new byte[] { 0 }) };
        var ms = new MemoryStream();
        int off = opts.Length * 5 + 1;
        foreach (var o in opts) { ms.WriteByte(o.token); ms.WriteByte((byte)(off >> 8)); ms.WriteByte((byte)off); ms.WriteByte(0); ms.WriteByte((byte)o.data.Length); off += o.data.Length; }
        ms.WriteByte(0xFF);
        foreach (var o in opts) ms.Write(o.data);
        return ms.ToArray();
    }

    bool Login(byte[] d)
    {
        var r = new TdsReader(d, 8);
        int packet = (int)r.U32();
        string Field(int at)
        {
            var f = new TdsReader(d, at);
            int off = f.U16(), len = f.U16();
            return Encoding.Unicode.GetString(d, off, len * 2);
        }
        string user = Field(40), database = Field(68), attach = Field(82);
        var pr = new TdsReader(d, 44);
        int poff = pr.U16(), plen = pr.U16();
        var pw = new byte[plen * 2];
        for (int i = 0; i < pw.Length; i++) { int b = d[poff + i] ^ 0xA5; pw[i] = (byte)((b << 4 | b >> 4) & 0xFF); }
        string password = Encoding.Unicode.GetString(pw);
        // Only the single user and password given to Server can log in, whereas SQL Server checks
        // the login against its own list of logins.
        if (user != srv.User || password != srv.Password)
        {
            Reply(w.Message(true, 18456, $"Login failed for user '{user}'.", 14).Done(0xFD, TdsWriter.Error, 0, 0));
            return false;
        }
        // An empty database name in the login falls back to master. SQL Server would use the
        // login's default database instead.
        if (database.Length == 0) database = "master";
        try { Open(database, attach); }
        catch (PostgresException e) when (e.SqlState == "3D000")
        {
            Reply(w.Message(true, 4060, $"Cannot open database \"{database}\" requested by the login. The login failed.", 11)
                   .Message(true, 18456, $"Login failed for user '{user}'.", 14).Done(0xFD, TdsWriter.Error, 0, 0));
            return false;
        }
        pipe.PacketSize = Math.Clamp(packet, 512, 32767);
        w.EnvChange(1, database, "master").Message(false, 5701, $"Changed database context to '{database}'.", 0)
         .EnvChange(7, TdsWriter.Collation, Array.Empty<byte>()).EnvChange(2, "us_english", "")
         .EnvChange(4, pipe.PacketSize.ToString(), pipe.PacketSize.ToString()).LoginAck().Done(0xFD, 0, 0, 0);
        var reply = w.Take();
        int size = pipe.PacketSize;
        pipe.PacketSize = 4096;
        pipe.Send(reply, true);
        pipe.PacketSize = size;
        return true;
    }

    /// <summary>A database attached from a file (AttachDBFilename) is kept as the PostgreSQL database
    /// named after the file, and the connection sees it under the name it logged in with.</summary>
    void Open(string database, string attach = null) =>
        Connect(database, string.IsNullOrEmpty(attach) ? Server.PgName(database) : Server.PgName(Path.GetFileNameWithoutExtension(attach.Replace('\\', '/'))));

    void Connect(string database, string pgDatabase)
    {
        var c = new NpgsqlConnection(srv.ConnectionString(pgDatabase));
        c.Open();
        if (Server.Recreated.TryRemove(pgDatabase, out _)) c.ReloadTypes();
        pg?.Dispose();
        pg = c;
        db = database;
        pgdb = pgDatabase;
    }

    void Reset()
    {
        if (tran > 0) { try { Pg("ROLLBACK"); } catch { } }
        tran = 0;
    }

    // ---------------------------------------------------------------- requests
    void Rpc(byte[] d)
    {
        var r = new TdsReader(d);
        r.SkipHeaders();
        int nameLen = r.U16();
        string proc = nameLen == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "?") : r.Chars(nameLen);
        r.U16();
        var ps = new List<(string name, object v, NpgsqlDbType t)>();
        try
        {
            while (!r.End)
            {
                string name = r.BVarChar();
                r.U8();
                var (v, t) = r.Value();
                ps.Add((name, v, t));
            }
        }
        catch (Exception e) { Execute(null, true, e as SqlError ?? new SqlError(8016, "The incoming TDS RPC protocol stream is incorrect: " + e.Message)); return; }
        // Only sp_executesql is run, matched by name or by RPC procedure ID 10. Every other
        // procedure gives error 2812, even when SQL Server has it.
        if (!proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase) || ps.Count == 0 || ps[0].v is not string sql)
        {
            Execute(null, true, new SqlError(2812, $"Could not find stored procedure '{proc}'."));
            return;
        }
        // The second sp_executesql argument, the parameter definition string, is skipped.
        // Parameter types come only from the TDS values, where SQL Server would declare them from
        // that string.
        prm = ps.Skip(2).ToDictionary(p => p.name, p => (p.v, p.t), StringComparer.OrdinalIgnoreCase);
        Execute(sql, true);
        prm = new(StringComparer.OrdinalIgnoreCase);
    }

    void TransMgr(byte[] d)
    {
        var r = new TdsReader(d);
        r.SkipHeaders();
        int type = r.U16();
        try
        {
            switch (type)
            {
                case 5: // begin
                    if (tran++ == 0) Pg("BEGIN");
                    w.EnvChange(8, BitConverter.GetBytes(++tranId), Array.Empty<byte>());
                    break;
                case 7: // commit
                case 8: // rollback
                    if (tran > 0) Pg(type == 7 ? "COMMIT" : "ROLLBACK");
                    tran = 0;
                    w.EnvChange(type == 7 ? 9 : 10, Array.Empty<byte>(), BitConverter.GetBytes(tranId));
                    break;
            }
        }
        catch (PostgresException e) { Err(Map(e)); }
        Reply(w.Done(0xFD, 0, 0, 0));
    }

    void Execute(string sql, bool isRpc, SqlError error = null)
    {
        rpc = isRpc;
        int startTran = tran;
        try
        {
            if (error != null) throw error;
            foreach (var n in TSql.Parse(TSql.Lex(sql)))
            {
                if (cancelled) break;
                Exec(n);
            }
        }
        catch (Exception e) when (e is not IOException)
        {
            if (e is not SqlError) Console.Error.WriteLine(e);
            Err(e as SqlError ?? new SqlError(50000, "SQL Server stand-in: " + e.Message));
            // A batch cut short leaves no transaction of its own open.
            if (tran > startTran) { if (startTran == 0) { try { Pg("ROLLBACK"); } catch { } } tran = startTran; }
        }
        if (rpc) w.U8(0x79).U32(0).Done(0xFE, 0, 0, 0);
        else w.Done(0xFD, 0, 0, 0);
        Reply(w);
    }

    void Exec(TSql.Node n)
    {
        switch (n)
        {
            case TSql.Block b:
                foreach (var x in b.Body) { if (cancelled) return; Exec(x); }
                break;
            case TSql.If f:
                var c = Query(TSql.Lex("SELECT CASE WHEN").Concat(f.Cond).Concat(TSql.Lex("THEN 1 ELSE 0 END")).ToList());
                if (c is int i) { if (i == 1) Exec(f.Then); else if (f.Else != null) Exec(f.Else); }
                break;
            case TSql.Stmt s:
                // Every failing statement lets the batch go on to the next one. In SQL Server,
                // some errors, such as deadlock 1205, end the whole batch.
                try { Statement(s.T); }
                catch (SqlError e) { Err(e); Done(TdsWriter.Error, 0, 0); }
                break;
        }
    }

    void Err(SqlError e) => w.Message(true, e.Number, e.Message, e.Class);

    void Done(int status, int cmd, long rows) => w.Done(rpc ? 0xFF : 0xFD, TdsWriter.More | status, cmd, rows);

    // ---------------------------------------------------------------- statements
    void Statement(List<Tok> t)
    {
        var x = t[0];
        string second = t.Count > 1 ? t[1].S.ToUpperInvariant() : "";
        if (x.Is("BEGIN")) { if (tran++ == 0) Pg("BEGIN"); return; }
        if (x.Is("COMMIT"))
        {
            if (tran == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--tran == 0) Pg("COMMIT");
            return;
        }
        // Any ROLLBACK undoes the whole transaction, even one naming a savepoint. SQL Server would
        // roll back only to the named savepoint.
        if (x.Is("ROLLBACK"))
        {
            if (tran == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            Pg("ROLLBACK");
            tran = 0;
            return;
        }
        // SET options, PRINT, SAVE TRANSACTION, DBCC and ALTER DATABASE are accepted and do
        // nothing. SQL Server applies them, and PRINT sends an informational message.
        if (x.Is("SET", "PRINT", "GO", "SAVE", "DBCC") || (x.Is("ALTER") && second == "DATABASE")) return;
        if (x.Is("DECLARE")) throw new SqlError(50000, "DECLARE is not supported by the SQL Server stand-in.");
        if (x.Is("USE"))
        {
            // A database that does not exist fails here with error 50000, raised from Execute,
            // where SQL Server reports error 911.
            Open(t[1].S);
            w.EnvChange(1, db, "").Message(false, 5701, $"Changed database context to '{db}'.", 0);
            return;
        }
        if (x.Is("EXEC", "EXECUTE")) { Procedure(t); return; }
        if (x.Is("BACKUP", "RESTORE") && second == "DATABASE") { BackupRestore(x.Is("BACKUP"), t); return; }
        if (x.Is("CREATE", "DROP") && second == "DATABASE")
        {
            using var admin = new NpgsqlConnection(srv.ConnectionString("postgres"));
            admin.Open();
            string name = TSql.Name(Server.PgName(t[2].S));
            // DROP of a missing database succeeds silently, and a database in use is dropped
            // anyway. SQL Server raises error 3701 or 3702 in those cases.
            new NpgsqlCommand(x.Is("CREATE") ? $"CREATE DATABASE {name}" : $"DROP DATABASE IF EXISTS {name} WITH (FORCE)", admin).ExecuteNonQuery();
            // The pooled connections to a dropped database are dead; new ones are made.
            NpgsqlConnection.ClearAllPools();
            Server.Recreated[Server.PgName(t[2].S)] = true;
            return;
        }
        var args = new List<(object, NpgsqlDbType)>();
        var names = new List<string>();
        string sql = TSql.ToPg(t, v =>
        {
            int k = names.FindIndex(n => n.Equals(v, StringComparison.OrdinalIgnoreCase));
            if (k >= 0) return "$" + (k + 1);
            if (!prm.TryGetValue(v, out var p)) throw new SqlError(137, $"Must declare the scalar variable \"{v}\".", 15);
            names.Add(v);
            args.Add(p);
            return "$" + names.Count;
        });
        if (sql != null) Run(sql, args, x.S.ToUpperInvariant() switch { "SELECT" => 0xC1, "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, "WITH" => 0xC1, "MERGE" => 0x117, _ => 0 });
    }

    /// <summary>Runs an IF condition; the result, or null after an error.</summary>
    object Query(List<Tok> select)
    {
        var args = new List<(object, NpgsqlDbType)>();
        var names = new List<string>();
        string sql = TSql.ToPg(select, v =>
        {
            if (!prm.TryGetValue(v, out var p)) throw new SqlError(137, $"Must declare the scalar variable \"{v}\".", 15);
            names.Add(v);
            args.Add(p);
            return "$" + names.Count;
        });
        return Run(sql, args, 0, silent: true);
    }

    void Pg(string sql)
    {
        using var cmd = new NpgsqlCommand(sql, pg);
        cmd.ExecuteNonQuery();
    }

    /// <summary>Runs one PostgreSQL statement and writes its rows and DONE. Inside a transaction a
    /// failing statement is undone alone (a savepoint), as SQL Server does.</summary>
    object Run(string sql, List<(object v, NpgsqlDbType t)> args, int cmdType, bool silent = false)
    {
        if (pg.State != System.Data.ConnectionState.Open) Connect(db, pgdb);
        bool savepoint = tran > 0;
        try
        {
            if (savepoint) Pg("SAVEPOINT tsql_statement");
            using var cmd = new NpgsqlCommand(sql, pg);
            foreach (var (v, t) in args) cmd.Parameters.Add(new NpgsqlParameter { Value = v, NpgsqlDbType = t });
            current = cmd;
            long count;
            object first = null;
            using (var rd = cmd.ExecuteReader())
            {
                if (rd.FieldCount > 0)
                {
                    var rows = new List<object[]>();
                    while (rd.Read())
                    {
                        var row = new object[rd.FieldCount];
                        for (int i = 0; i < row.Length; i++) row[i] = Get(rd, i);
                        rows.Add(row);
                    }
                    if (silent) first = rows.Count > 0 ? rows[0][0] : null;
                    else Rows(rd, rows);
                    count = rows.Count;
                }
                else count = rd.RecordsAffected;
            }
            if (savepoint) Pg("RELEASE SAVEPOINT tsql_statement");
            if (!silent) Done(cmdType != 0 ? TdsWriter.Count : 0, cmdType, Math.Max(count, 0));
            return first;
        }
        catch (PostgresException e)
        {
            if (savepoint) { try { Pg("ROLLBACK TO SAVEPOINT tsql_statement"); Pg("RELEASE SAVEPOINT tsql_statement"); } catch { } }
            // A string parameter whose type the statement doesn't tell (@p IS NULL) goes as text.
            if (e.SqlState == "42P18" && args.Any(a => a.t == NpgsqlDbType.Unknown))
                return Run(sql, args.Select(a => (a.v, a.t == NpgsqlDbType.Unknown ? NpgsqlDbType.Text : a.t)).ToList(), cmdType, silent);
            if (srv.Verbose) Console.Error.WriteLine($"{e.SqlState} {e.MessageText}\n  {sql}");
            Err(Map(e));
            Done(TdsWriter.Error, cmdType, 0);
            return null;
        }
        catch (Exception e) when (e is not IOException && e is not SqlError)
        {
            Console.Error.WriteLine(e);
            Err(new SqlError(50000, "SQL Server stand-in: " + e.Message));
            Done(TdsWriter.Error, cmdType, 0);
            return null;
        }
        finally { current = null; }
    }

    static object Get(NpgsqlDataReader rd, int i)
    {
        if (rd.IsDBNull(i)) return null;
        try { return rd.GetValue(i); }
        catch (InvalidCastException) { return rd.GetFieldValue<string>(i); }
        catch (OverflowException) { return rd.GetFieldValue<string>(i); }
    }

    static SqlError Map(PostgresException e)
    {
        string c = e.ConstraintName ?? "", table = e.TableName ?? "";
        if (TSql.Spelling.TryGetValue(table, out var spelled)) table = spelled;
        switch (e.SqlState)
        {
            case "23505":
                bool key = c.StartsWith("pk", StringComparison.OrdinalIgnoreCase) || c.StartsWith("uq", StringComparison.OrdinalIgnoreCase) || c.EndsWith("_key") || c.EndsWith("_pkey");
                return key
                    ? new SqlError(2627, $"Violation of {(c.StartsWith("pk", StringComparison.OrdinalIgnoreCase) || c.EndsWith("_pkey") ? "PRIMARY KEY" : "UNIQUE KEY")} constraint '{c}'. Cannot insert duplicate key in object 'dbo.{table}'. {e.Detail}", 14)
                    : new SqlError(2601, $"Cannot insert duplicate key row in object 'dbo.{table}' with unique index '{c}'. {e.Detail}", 14);
            case "23503": return new SqlError(547, $"The statement conflicted with the FOREIGN KEY constraint \"{c}\". The conflict occurred in table \"dbo.{table}\". {e.Detail}");
            case "23514": return new SqlError(547, $"The statement conflicted with the CHECK constraint \"{c}\". The conflict occurred in table \"dbo.{table}\".");
            case "23502": return new SqlError(515, $"Cannot insert the value NULL into column '{e.ColumnName}', table '{table}'; column does not allow nulls. {e.MessageText}");
            case "22001": return new SqlError(8152, "String or binary data would be truncated.");
            case "22003": return new SqlError(8115, "Arithmetic overflow error. " + e.MessageText);
            case "22012": return new SqlError(8134, "Divide by zero error encountered.");
            case "22P02": case "22007": case "22008": return new SqlError(245, "Conversion failed: " + e.MessageText);
            case "42P01": return new SqlError(208, "Invalid object name: " + e.MessageText);
            case "42703": return new SqlError(207, "Invalid column name: " + e.MessageText);
            case "42P07": return new SqlError(2714, "There is already an object with that name in the database: " + e.MessageText);
            case "42701": return new SqlError(2705, "Column names in each table must be unique: " + e.MessageText);
            case "42601": return new SqlError(102, "Incorrect syntax: " + e.MessageText, 15);
            // SQL Server rolls back the whole transaction of a deadlock victim. Run only rolls
            // back to its statement savepoint and leaves the transaction open.
            case "40P01": return new SqlError(1205, "Transaction was deadlocked and has been chosen as the deadlock victim.", 13);
            case "57014": return new SqlError(3621, "The statement has been terminated.", 0);
            // PostgreSQL states without a mapping go to the client as error 50000 carrying
            // PostgreSQL's own message text.
            default: return new SqlError(50000, e.MessageText);
        }
    }

    // ---------------------------------------------------------------- result sets
    void Rows(NpgsqlDataReader rd, List<object[]> rows)
    {
        int n = rd.FieldCount;
        var kinds = new char[n];
        var scales = new int[n];
        for (int i = 0; i < n; i++)
        {
            string pgType = rd.GetDataTypeName(i);
            var type = rd.GetFieldType(i);
            kinds[i] = type == typeof(int) ? 'i' : type == typeof(long) ? 'l' : type == typeof(short) ? 's' : type == typeof(bool) ? 'b'
                : type == typeof(double) ? 'd' : type == typeof(float) ? 'f' : type == typeof(Guid) ? 'g' : type == typeof(byte[]) ? 'B'
                : type == typeof(TimeOnly) || (type == typeof(TimeSpan) && pgType.StartsWith("time")) ? 't'
                : type == typeof(DateOnly) || (type == typeof(DateTime) && pgType == "date") ? 'D' : type == typeof(DateTime) ? 'T'
                : type == typeof(decimal) && rows.All(r => r[i] is null or decimal) ? 'm' : 'S';
            if (kinds[i] == 'm')
            {
                var m = System.Text.RegularExpressions.Regex.Match(pgType, @"\((\d+),(\d+)\)");
                scales[i] = m.Success ? int.Parse(m.Groups[2].Value) : Math.Min(20, rows.Select(r => r[i] is decimal v ? v.Scale : 0).DefaultIfEmpty(0).Max());
            }
        }
        w.U8(0x81).U16(n);
        for (int i = 0; i < n; i++)
        {
            // Every column is described with user type 0 and the nullable flag set, whatever the
            // table actually declares.
            w.U32(0).U16(1);
            switch (kinds[i])
            {
                case 'i': w.U8(0x26).U8(4); break;
                case 'l': w.U8(0x26).U8(8); break;
                case 's': w.U8(0x26).U8(2); break;
                case 'b': w.U8(0x68).U8(1); break;
                case 'd': w.U8(0x6D).U8(8); break;
                case 'f': w.U8(0x6D).U8(4); break;
                case 'g': w.U8(0x24).U8(16); break;
                case 't': w.U8(0x29).U8(7); break;
                case 'D': w.U8(0x28); break;
                case 'T': w.U8(0x6F).U8(8); break;
                case 'B': w.U8(0xA5).U16(0xFFFF); break;
                // Decimal columns always go as precision 38, with the scale taken from the
                // column's numeric type or from the values themselves.
                case 'm': w.U8(0x6A).U8(17).U8(38).U8(scales[i]); break;
                // Text and every other unmatched type, including a decimal column holding
                // non-decimal values, are sent as nvarchar(max) in the collation from TdsWriter.
                default: w.U8(0xE7).U16(0xFFFF).Raw(TdsWriter.Collation); break;
            }
            string name = rd.GetName(i);
            if (name == "?column?") name = "";
            w.BVarChar(TSql.Spelled(name));
        }
        foreach (var row in rows)
        {
            w.U8(0xD1);
            for (int i = 0; i < n; i++) Value(kinds[i], scales[i], row[i]);
            if (w.Length > 65536) pipe.Send(w.Take(), false);
        }
    }

    void Value(char kind, int scale, object v)
    {
        if (v is DateTime { Kind: DateTimeKind.Utc } utc) v = utc.ToLocalTime();
        switch (kind)
        {
            case 'S':
            case 'B':
                if (v == null) { w.U64(-1); return; }
                var bytes = kind == 'B' ? (byte[])v : Encoding.Unicode.GetBytes(v is string s ? s : Convert.ToString(v, CultureInfo.InvariantCulture));
                w.U64(bytes.Length);
                if (bytes.Length > 0) w.U32(bytes.Length).Raw(bytes);
                w.U32(0);
                return;
        }
        if (v == null) { w.U8(0); return; }
        switch (kind)
        {
            case 'i': w.U8(4).U32((int)v); break;
            case 'l': w.U8(8).U64((long)v); break;
            case 's': w.U8(2).U16((short)v); break;
            case 'b': w.U8(1).U8((bool)v ? 1 : 0); break;
            case 'd': w.U8(8).U64(BitConverter.DoubleToInt64Bits((double)v)); break;
            case 'f': w.U8(4).U32(BitConverter.SingleToInt32Bits((float)v)); break;
            case 'g': w.U8(16).Raw(((Guid)v).ToByteArray()); break;
            case 't': w.U8(5); for (long ticks = v is TimeOnly to ? to.Ticks : ((TimeSpan)v).Ticks, k = 0; k < 5; k++) w.U8((int)(ticks >> (int)(8 * k))); break;
            case 'D': { int days = v is DateOnly d0 ? d0.DayNumber : (int)(((DateTime)v).Date - DateTime.MinValue).TotalDays; w.U8(3).U8(days).U8(days >> 8).U8(days >> 16); break; }
            case 'T':
                {
                    var dt = (DateTime)v;
                    int days = (int)(dt.Date - new DateTime(1900, 1, 1)).TotalDays;
                    long t300 = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (t300 >= 300L * 86400) { days++; t300 = 0; }
                    w.U8(8).U32(days).U32(t300);
                    break;
                }
            case 'm':
                {
                    var d = Math.Round((decimal)v, scale);
                    var bits = decimal.GetBits(d);
                    var mag = (new BigInteger((uint)bits[2]) << 64) | (new BigInteger((uint)bits[1]) << 32) | (uint)bits[0];
                    mag *= BigInteger.Pow(10, scale - ((bits[3] >> 16) & 0xFF));
                    var b = new byte[16];
                    mag.ToByteArray(isUnsigned: true).CopyTo(b, 0);
                    w.U8(17).U8(d < 0 ? 0 : 1).Raw(b);
                    break;
                }
        }
    }

    // ---------------------------------------------------------------- EXEC, backup and restore
    void Procedure(List<Tok> t)
    {
        if (t.Count > 1 && t[1].K == K.LP)
        {
            // EXEC ('…' + '…'): runs the string as a batch of its own.
            var sb = new StringBuilder();
            // Only string literals and known parameters are joined together. An unknown variable
            // is dropped silently, where SQL Server would raise error 137.
            foreach (var x in t.Skip(2).Take(TSql.Close(t, 1) - 2))
                if (x.K == K.Str) sb.Append(x.S);
                else if (x.K == K.Var && prm.TryGetValue(x.S, out var p)) sb.Append(p.v);
            foreach (var n in TSql.Parse(TSql.Lex(sb.ToString()))) Exec(n);
            return;
        }
        int i = 1;
        if (t.Count > 3 && t[2].K == K.Dot) i = 3;
        string proc = t[i].S;
        var args = t.Skip(i + 1).Where(x => x.K is K.Str or K.Num or K.Var).Select(x => x.K == K.Var && prm.TryGetValue(x.S, out var p) ? p.v?.ToString() : x.S).ToList();
        if (!proc.Equals("sp_rename", StringComparison.OrdinalIgnoreCase) || args.Count < 2)
            throw new SqlError(2812, $"Could not find stored procedure '{proc}'.");
        var parts = args[0].Replace("[", "").Replace("]", "").Split('.').Select(TSql.Name).ToArray();
        // With no type argument, a two-part name such as dbo.T is taken as table dbo and column T.
        // SQL Server would rename table T in that case.
        string to = TSql.Name(args[1]), kind = args.Count > 2 ? args[2].ToUpperInvariant() : (parts.Length > 1 ? "COLUMN" : "OBJECT");
        string sql = kind switch
        {
            "COLUMN" => $"ALTER TABLE {parts[^2]} RENAME COLUMN {parts[^1]} TO {to}",
            "INDEX" => $"ALTER INDEX {parts[^1]} RENAME TO {to}",
            _ => $"ALTER TABLE {parts[^1]} RENAME TO {to}"
        };
        Run(sql, new(), 0);
    }

    void BackupRestore(bool backup, List<Tok> t)
    {
        string name = t[2].S;
        int disk = t.FindIndex(x => x.Is("DISK"));
        string file = disk > 0 && disk + 2 < t.Count ? (t[disk + 2].K == K.Var && prm.TryGetValue(t[disk + 2].S, out var p) ? p.v?.ToString() : t[disk + 2].S) : null;
        if (file == null) throw new SqlError(102, "Incorrect syntax: DISK = '…' expected.", 15);
        string pgdb = name.Trim('[', ']').Equals(db, StringComparison.OrdinalIgnoreCase) ? this.pgdb : Server.PgName(name);
        var cs = new NpgsqlConnectionStringBuilder(srv.ConnectionString(pgdb));
        string conn = $"-h {cs.Host} -p {cs.Port} -U {cs.Username}";
        if (backup)
        {
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(file))))
                throw new SqlError(3201, $"Cannot open backup device '{file}'. Operating system error 3(The system cannot find the path specified.).");
            // The backup file is a pg_dump custom archive rather than a SQL Server .bak file, and
            // RESTORE reads only such archives.
            Tool("pg_dump", $"{conn} -Fc -f \"{file}\" {pgdb}", 3013, "BACKUP DATABASE is terminating abnormally.");
            w.Message(false, 3014, "BACKUP DATABASE successfully processed.", 0);
            return;
        }
        if (!File.Exists(file)) throw new SqlError(3201, $"Cannot open backup device '{file}'. Operating system error 2(The system cannot find the file specified.).");
        // The media is read before the database is touched: a file that is no backup leaves it as it was.
        Tool("pg_restore", $"-l -f /dev/null \"{file}\"", 3241, $"The media family on device '{file}' is incorrectly formed. SQL Server cannot process this media family. RESTORE DATABASE is terminating abnormally.");
        bool mine = this.pgdb == pgdb;
        if (mine) { if (tran > 0) tran = 0; pg.Dispose(); pg = null; }
        NpgsqlConnection.ClearAllPools();
        using (var admin = new NpgsqlConnection(srv.ConnectionString("postgres")))
        {
            admin.Open();
            // The database is dropped even while other sessions use it, and no WITH REPLACE is
            // needed. SQL Server would refuse with error 3101 or 3154.
            new NpgsqlCommand($"DROP DATABASE IF EXISTS {TSql.Name(pgdb)} WITH (FORCE)", admin).ExecuteNonQuery();
            new NpgsqlCommand($"CREATE DATABASE {TSql.Name(pgdb)} TEMPLATE template0", admin).ExecuteNonQuery();
        }
        Server.Recreated[pgdb] = true;
        srv.Setup(pgdb, castsOnly: true);
        Tool("pg_restore", $"{conn} --no-owner -d {pgdb} \"{file}\"", 3013, "RESTORE DATABASE is terminating abnormally.");
        srv.Setup(pgdb);
        if (mine) Connect(db, pgdb);
        w.Message(false, 3014, "RESTORE DATABASE successfully processed.", 0);
    }

    static void Tool(string exe, string args, int number, string message)
    {
        var p = Process.Start(new ProcessStartInfo(exe, args) { RedirectStandardError = true, UseShellExecute = false });
        string err = p.StandardError.ReadToEnd();
        p.WaitForExit();
        if (p.ExitCode != 0) throw new SqlError(number, message + " " + err.Trim());
    }
}
