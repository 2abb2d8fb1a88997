using System.IO;
using Entity;
using Xunit;

// The tests that read or write ArqID.txt share that one file beside Entity.dll, so they don't run
// side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests.DAL
{
    /// <summary>
    /// Points the program's connection (ArqID.txt, as the program keeps it) at the SQL Server
    /// stand-in that stubs/SqlServer/start.sh starts.
    /// </summary>
    static class ArqIDLocal
    {
        public static void write()
        {
            var arquivo = Path.Combine(Path.GetDirectoryName(typeof(Connection).Assembly.Location), "ArqID.txt");
            File.WriteAllText(arquivo, "{\"Nome\":\"Default\",\"DataSource\":\"127.0.0.1," + (System.Environment.GetEnvironmentVariable("SQLSERVER_PORT") ?? "14330") + "\",\"User\":\"sa\",\"Password\":\"Erp#Local1\",\"Timeout\":30,\"Filial__Codigo\":1,\"Selected\":true}");
            Connection.Instance.changeToLocal();
        }
    }
}
