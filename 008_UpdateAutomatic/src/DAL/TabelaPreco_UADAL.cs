/*
 * Reads and writes price lists in Tabela_Precos. get and listCustos go through list, which binds
 * the given parameters and maps each row to a TabelaPreco; set and up go through execute, which
 * binds Ide, Nome and Custo from the given list. Each call opens and closes its own connection,
 * and no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Entity;

namespace UpdateAutomatic.DAL
{
    /// <summary>
    /// The price lists as steps 8 to 11 know them: table Tabela_Precos (Ide, Nome, Custo,
    /// Data_Alteracao).
    /// </summary>
    public class TabelaPreco_UADAL
    {
        /// <summary>
        /// The list of that name; a new one (empty Ide) when there is none.
        /// </summary>
        public static TabelaPreco get(string nome)
        {
            // There is no ORDER BY, so if several lists share a name, the row returned first is
            // used.
            List<TabelaPreco> tabelas = list("SELECT Ide, Nome, Custo FROM Tabela_Precos WHERE Nome = @Nome", new SqlParameter("@Nome", nome));
            return tabelas.Count > 0 ? tabelas[0] : new TabelaPreco();
        }

        /// <summary>
        /// The list is filtered on the Custo bit being set.
        /// </summary>
        public static List<TabelaPreco> listCustos() => list("SELECT Ide, Nome, Custo FROM Tabela_Precos WHERE Custo = 1");

        /// <summary>
        /// Data_Alteracao is taken from the server clock by GETDATE(), not from the entity.
        /// </summary>
        public static void set(TabelaPreco tabela) =>
            execute("INSERT INTO Tabela_Precos (Ide, Nome, Custo, Data_Alteracao) VALUES (@Ide, @Nome, @Custo, GETDATE())", tabela);

        /// <summary>
        /// If no row has that Ide, nothing changes, and the row count is discarded.
        /// </summary>
        public static void up(TabelaPreco tabela) =>
            execute("UPDATE Tabela_Precos SET Nome = @Nome, Custo = @Custo, Data_Alteracao = GETDATE() WHERE Ide = @Ide", tabela);

        private static void execute(string comando, TabelaPreco tabela)
        {
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand(comando, con))
            {
                cmd.Parameters.AddWithValue("@Ide", tabela.Ide);
                cmd.Parameters.AddWithValue("@Nome", tabela.Nome);
                cmd.Parameters.AddWithValue("@Custo", tabela.Custo);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }

        private static List<TabelaPreco> list(string comando, params SqlParameter[] parametros)
        {
            List<TabelaPreco> tabelas = new List<TabelaPreco>();
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand(comando, con))
            {
                // An empty params array adds nothing, so listCustos runs without parameters.
                cmd.Parameters.AddRange(parametros);
                con.Open();
                // Columns are read by position, so the SELECT must list Ide, Nome and Custo in
                // that order. A NULL Nome makes GetString throw.
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                    while (dataReader.Read())
                        tabelas.Add(new TabelaPreco { Ide = dataReader.GetGuid(0), Nome = dataReader.GetString(1), Custo = dataReader.GetBoolean(2) });
            }
            return tabelas;
        }
    }
}
