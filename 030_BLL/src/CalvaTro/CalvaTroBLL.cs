using Entity.Configs;
using System;
using System.Data.SqlClient;
using Util.Exceptions;

namespace BLL.CalvaTro
{
    /// <summary>
    /// The club integrator's database the Bridge reads: its run log and the connection checks of
    /// the settings screen.
    /// </summary>
    public class CalvaTroBLL
    {
        public static string logHistory = string.Empty;
        public static string errorHistory = string.Empty;
        public static int step = 0;

        static string getConnectionString(BridgeConfigCalvaTro config) => new SqlConnectionStringBuilder
        {
            DataSource = config.Host,
            InitialCatalog = config.Database,
            UserID = config.User,
            Password = config.Password
        }.ConnectionString;

        /// <summary>
        /// Opens and closes a connection with the given settings; a failure is told to the user.
        /// </summary>
        public static void verificaConexao(BridgeConfigCalvaTro config)
        {
            try
            {
                using (var cn = new SqlConnection(getConnectionString(config)))
                    cn.Open();
            }
            catch (Exception ex)
            {
                throw new ExceptionFP($"Não foi possível conectar ao banco de dados do CalvaTro: {ex.Message}");
            }
        }

        /// <summary>
        /// The four connection fields must be filled before the connection is tried.
        /// </summary>
        public static void validConexao(BridgeConfigCalvaTro config)
        {
            if (!config.isValid())
                throw new ExceptionFP("Preencha o host, o banco de dados, o usuário e a senha do CalvaTro.");
            verificaConexao(config);
        }
    }
}
