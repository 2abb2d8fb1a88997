// Stand-in for `sqlcmd -i FILE` (run by start.sh with Mono's csharp): sends a T-SQL file as one
// batch through System.Data.SqlClient, unless the database already holds the table CHECK names.
using System.Data.SqlClient;
var c = new SqlConnection(Environment.GetEnvironmentVariable("CONN"));
c.Open();
if (new SqlCommand("SELECT OBJECT_ID('" + Environment.GetEnvironmentVariable("CHECK") + "')", c).ExecuteScalar() is DBNull) {
    var cmd = new SqlCommand(System.IO.File.ReadAllText(Environment.GetEnvironmentVariable("FILE")), c);
    cmd.CommandTimeout = 600;
    cmd.ExecuteNonQuery();
    Console.WriteLine("Applied " + Environment.GetEnvironmentVariable("FILE"));
}
