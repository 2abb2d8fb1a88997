using System.Data.Common;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.Interfaces
{
    /// <summary>
    /// Classe Interface responsável por gerenciar classe Database core de comandos SQL.
    /// </summary>
	public abstract class IDbSqlCore
	{
        #region Vars
        /// <summary>
        /// Connection string that the concrete subclasses are expected to use when they build
        /// connections. This abstract class defines the SQL Server contract for the data layer:
        /// creating connections and commands, and the three ways of running text. Non-query returns
        /// nothing. Query hands back a live SqlDataReader. Scalar returns the first value as an
        /// object. The overloads that take plain text and an optional SqlParameter array let
        /// callers pass values as parameters instead of splicing them into the SQL. A reader
        /// returned by executeQuery depends on its connection staying open until the caller
        /// finishes reading, so the caller must consume and dispose it. Every member is abstract,
        /// so connection lifetime, transactions and error handling are decided entirely by the
        /// implementing class.
        /// </summary>
        public string connectionString;
        #endregion

        #region SqlConnection
        /// <summary>
        /// Método utilizado para criar uma conexão de banco de dados.
        /// </summary>
        /// <returns>Conexão do banco de dados.</returns>
        public abstract SqlConnection createConnection();
        #endregion

        #region SqlCommand
        /// <summary>
        /// Método utilizado para criar um comando SQL.
        /// </summary>
        /// <returns>Comando SQL.</returns>
        public abstract SqlCommand createCommand();
        #endregion

        #region createOpenConnection
        /// <summary>
        /// Cria uma conexão aberta.
        /// </summary>
        /// <returns>Conexão aberta.</returns>
        public abstract SqlConnection createOpenConnection();
        #endregion

        #region createCommand
        /// <summary>
        /// Cria um comando.
        /// </summary>
        /// <param name="commandText">O texto resultado do comando.</param>
        /// <returns>Comando criado.</returns>
        public abstract SqlCommand createCommand(string commandText);
        #endregion

        #region createCommand
        /// <summary>
        /// Método utilizado para criar um comando.
        /// </summary>
        /// <param name="commandText">Texto do comando SQL.</param>
        /// <param name="param">Vetor de parâmetros.</param>
        /// <returns>Comando criado.</returns>
        public abstract SqlCommand createCommand(string commandText, SqlParameter[] param = null);
        #endregion

        #region ExecuteNonQuery
        /// <summary>
        /// Método utilizado para executar um comando não sql.
        /// </summary>
        /// <param name="cmd">Comando SQL.</param>
        public abstract void executeNonQuery(SqlCommand cmd);

        /// <summary>
        /// Método utilizado para executar um comando não sql.
        /// </summary>
        /// <param name="commandText">Texto de comando.</param>
        /// <param name="param">Vetor de paramentros.</param>
        public abstract void executeNonQuery(string commandText, SqlParameter[] param);

        /// <summary>
        /// Método utilizado para executar um comando não sql.
        /// </summary>
        /// <param name="commandText">Texto de comando.</param>
        public abstract void executeNonQuery(string commandText);
        #endregion

        #region ExecuteQuery
        /// <summary>
        /// Método utilizado para uma consulta.
        /// </summary>
        /// <param name="cmd">Comando SQL.</param>
        /// <returns>Reader de informação do resultado de uma consulta.</returns>
        public abstract SqlDataReader executeQuery(SqlCommand cmd);      

        /// <summary>
        /// Método utilizado para uma consulta.
        /// </summary>
        /// <param name="commandText">Texto de comando.</param>
        /// <param name="param">Vetor de paramentros.</param>
        /// <returns>Reader de informação do resultado de uma consulta.</returns>
        public abstract SqlDataReader executeQuery(string commandText, SqlParameter[] param = null);
        #endregion

        #region ExecuteScalar
        /// <summary>
        /// Método responsável por realizar uma busca SQL Scalar.
        /// </summary>
        /// <param name="cmd">Comando.</param>
        /// <returns>Conteúdo criado.</returns>
        public abstract object executeScalar(SqlCommand cmd);

        /// <summary>
        /// Método responsável por realizar uma busca SQL Scalar.
        /// </summary>
        /// <param name="commandText">Texto de comando.</param>
        /// <param name="param">Vetor de paramentros.</param>
        /// <returns>Conteúdo criado.</returns>
        public abstract object executeScalar(string commandText, SqlParameter[] param);

        /// <summary>
        /// Método responsável por realizar uma busca SQL Scalar.
        /// </summary>
        /// <param name="commandText">Texto de comando.</param>
        public abstract object executeScalar(string commandText);
        #endregion
    }
}
