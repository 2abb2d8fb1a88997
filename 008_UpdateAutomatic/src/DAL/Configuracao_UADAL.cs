using System.Data.SqlClient;
using Entity;

namespace UpdateAutomatic.DAL
{
    /// <summary>
    /// Rows of Configuracao, keyed by Filial, Tela and Config, with the columns every version of
    /// the table has.
    /// </summary>
    public class Configuracao_UADAL
    {
        /// <summary>
        /// Valor of the row; empty when there is none.
        /// </summary>
        public static string getValor(int filial, string config, string tela)
        {
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand("SELECT Valor FROM Configuracao WHERE Filial = @Filial AND Tela = @Tela AND Config = @Config", con))
            {
                cmd.Parameters.AddWithValue("@Filial", filial);
                cmd.Parameters.AddWithValue("@Tela", tela);
                cmd.Parameters.AddWithValue("@Config", config);
                con.Open();
                return (cmd.ExecuteScalar() ?? string.Empty).ToString();
            }
        }

        /// <summary>
        /// The AutoUpdate row that MibeVio reads to start the update by itself ("True"/"False").
        /// </summary>
        public static void setAutoUpdate(bool value)
        {
            Configuracao configuracao = new Configuracao { Filial = 0, Tela = "GERAL", Config = "AutoUpdate", Valor = value.ToString() };
            if (val(configuracao))
                set(configuracao);
            else
                up(configuracao);
        }

        /// <summary>
        /// True when the row is not there yet.
        /// </summary>
        public static bool val(Configuracao configuracao) =>
            execute("SELECT COUNT(*) FROM Configuracao WHERE Filial = @Filial AND Tela = @Tela AND Config = @Config", configuracao, true) == 0;

        public static void set(Configuracao configuracao) =>
            execute("INSERT INTO Configuracao (Filial, Tela, Config, Valor) VALUES (@Filial, @Tela, @Config, @Valor)", configuracao);

        public static void up(Configuracao configuracao) =>
            execute("UPDATE Configuracao SET Valor = @Valor WHERE Filial = @Filial AND Tela = @Tela AND Config = @Config", configuracao);

        private static int execute(string comando, Configuracao configuracao, bool scalar = false)
        {
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand(comando, con))
            {
                cmd.Parameters.AddWithValue("@Filial", configuracao.Filial);
                cmd.Parameters.AddWithValue("@Tela", configuracao.Tela);
                cmd.Parameters.AddWithValue("@Config", configuracao.Config);
                cmd.Parameters.AddWithValue("@Valor", configuracao.Valor);
                con.Open();
                return scalar ? (int)cmd.ExecuteScalar() : cmd.ExecuteNonQuery();
            }
        }
    }
}
