using System.Data.SqlClient;
using Entity.Enumerators;
using Util.Extensions;

namespace Entity
{
    /// <summary>
    /// The database connection of the running program. Its connection string comes from the
    /// ArqID file of the current kind of connection: ArqID.txt for the local database,
    /// ArqIDServidor.txt for the Bridge server's. The kind is chosen on Instance and stays until
    /// it is changed.
    /// </summary>
    public class Connection
    {
        public static Connection Instance { get; } = new Connection();

        private TipoConnection tipoConnection = TipoConnection.LOCAL;

        private Connection()
        {
        }

        public TipoConnection getTipoConnection() => tipoConnection;

        public void changeToLocal() => tipoConnection = TipoConnection.LOCAL;

        public void changeToBridge() => tipoConnection = TipoConnection.BRIDGE;

        public static bool isLocal() => Instance.getTipoConnection().Equals(TipoConnection.LOCAL);

        public static bool isBridge() => Instance.getTipoConnection().Equals(TipoConnection.BRIDGE);

        /// <summary>
        /// The MibeVio catalog on the data source of the ArqID file, with its user, password and
        /// timeout (the login's custom timeout, when set, wins).
        /// </summary>
        public static SqlConnectionStringBuilder getConnectionBuilder()
        {
            var arqID = ArqID.readArqID();
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = arqID.DataSource,
                InitialCatalog = "MibeVio",
                UserID = arqID.User,
                Password = arqID.Password,
                ConnectTimeout = Login.get.CustomConnectionTimeOut.isGreaterThanZero() ? Login.get.CustomConnectionTimeOut : arqID.Timeout
            };
            if (arqID.AttachFile.isNotEmpty())
                builder.AttachDBFilename = arqID.AttachFile;
            return builder;
        }

        public static string getCon() => getConnectionBuilder().ToString();

        /// <summary>
        /// Reads the ArqID file of the current connection; throws when it is missing or invalid.
        /// </summary>
        public static void verifyArqID() => ArqID.readArqID();
    }
}
