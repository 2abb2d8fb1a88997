// Stand-in for a SQL Server instance: listens on 127.0.0.1 for System.Data.SqlClient (TDS) and
// keeps each SQL Server database as a PostgreSQL database of the same name in lower case.
//   SqlServer --port 14330 --user sa --password P --pg "Host=127.0.0.1;Port=5432;Username=postgres" [--database MibeVio] [--verbose]
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServerStandIn;

public sealed class Server
{
    public string User = "sa", Password = "", Pg = "Host=127.0.0.1;Username=postgres";
    public bool Verbose;
    /// <summary>Databases made anew (CREATE, DROP, RESTORE): their types are read again.</summary>
    public static readonly System.Collections.Concurrent.ConcurrentDictionary<string, bool> Recreated = new();
    readonly string setupSql = new StreamReader(typeof(Server).Assembly.GetManifestResourceStream("setup.sql")).ReadToEnd();

    public static string PgName(string database) =>
        database.Trim('[', ']').Equals("master", StringComparison.OrdinalIgnoreCase) ? "postgres" : database.Trim('[', ']').ToLowerInvariant();

    public string ConnectionString(string pgDatabase)
    {
        var b = new NpgsqlConnectionStringBuilder(Pg) { Database = pgDatabase, MaxPoolSize = 150, IncludeErrorDetail = true };
        string tz = TimeZoneInfo.Local.Id;
        if (tz.Contains('/') || tz == "UTC") b.Timezone = tz;
        return b.ConnectionString;
    }

    /// <summary>BIT columns are boolean, and SQL Server assigns 0 and 1 to them (and their values to
    /// int columns), also as decimals (a DR that passes a bit as SqlDbType.Decimal). A restored
    /// dump needs this before its tables are made.</summary>
    /// <summary>The catalog's own casts made implicit on assignment (a dump doesn't carry them).</summary>
    public const string CatalogCasts =
        "UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'integer'::regtype AND casttarget = 'boolean'::regtype;" +
        "UPDATE pg_cast SET castcontext = 'a' WHERE castsource = 'boolean'::regtype AND casttarget = 'integer'::regtype;";

    public const string Casts = CatalogCasts +
        "CREATE OR REPLACE FUNCTION tsql_numeric_bit(numeric) RETURNS boolean LANGUAGE sql IMMUTABLE AS 'SELECT $1 <> 0';" +
        "DO $$ BEGIN CREATE CAST (numeric AS boolean) WITH FUNCTION tsql_numeric_bit(numeric) AS ASSIGNMENT; EXCEPTION WHEN duplicate_object THEN NULL; END $$;";

    /// <summary>Creates setup.sql's functions, operators and views in one database.</summary>
    public void Setup(string pgDatabase, bool castsOnly = false)
    {
        using var c = new NpgsqlConnection(ConnectionString(pgDatabase) + ";Pooling=false");
        c.Open();
        new NpgsqlCommand(castsOnly ? CatalogCasts : Casts + setupSql, c).ExecuteNonQuery();
    }

    static void Main(string[] args)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var srv = new Server();
        int port = 14330;
        string database = null;
        for (int i = 0; i < args.Length; i++)
            switch (args[i])
            {
                case "--port": port = int.Parse(args[++i]); break;
                case "--user": srv.User = args[++i]; break;
                case "--password": srv.Password = args[++i]; break;
                case "--pg": srv.Pg = args[++i]; break;
                case "--database": database = args[++i]; break;
                case "--verbose": srv.Verbose = true; break;
            }
        using (var admin = new NpgsqlConnection(srv.ConnectionString("postgres")))
        {
            admin.Open();
            var dbs = new List<string>();
            using (var rd = new NpgsqlCommand("SELECT datname FROM pg_database WHERE datallowconn AND datname <> 'template0'", admin).ExecuteReader())
                while (rd.Read()) dbs.Add(rd.GetString(0));
            if (database != null && !dbs.Contains(PgName(database)))
            {
                srv.Setup("template1");
                new NpgsqlCommand($"CREATE DATABASE {TSql.Name(PgName(database))}", admin).ExecuteNonQuery();
            }
            foreach (var db in dbs) srv.Setup(db);
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1,{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(() => { using (client) new Session(srv, client).Run(); }) { IsBackground = true }.Start();
        }
    }
}
