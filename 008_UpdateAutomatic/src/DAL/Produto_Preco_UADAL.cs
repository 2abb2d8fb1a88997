/*
 * Reads and writes one row of Produtos_Preco at a time. get looks a price up by product and list;
 * set inserts and up updates by Ide, both through execute. Each call opens its own connection, so
 * calls share no state, and the caller chooses between set and up.
 */
using System;
using System.Data.SqlClient;
using Entity;

namespace UpdateAutomatic.DAL
{
    /// <summary>
    /// The prices of each product in each list as step 8 makes them: table Produtos_Preco (Ide,
    /// Produto, Tabela, Preco, Margem, Data_Alteracao).
    /// </summary>
    public class Produto_Preco_UADAL
    {
        /// <summary>
        /// The product's price in the list; a new one (empty Ide, dated 1900-01-01) when there is
        /// none.
        /// </summary>
        public static ProdutoPreco get(string produto, Guid tabela)
        {
            // Returned as constructed when no row matches, so Produto__Codigo and TabelaPreco.Ide
            // stay unset as well, and the caller must fill them before set.
            ProdutoPreco produtoPreco = new ProdutoPreco();
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand("SELECT Ide, Preco, Margem, Data_Alteracao FROM Produtos_Preco WHERE Produto = @Produto AND Tabela = @Tabela", con))
            {
                cmd.Parameters.AddWithValue("@Produto", produto);
                cmd.Parameters.AddWithValue("@Tabela", tabela);
                con.Open();
                // Only the first matching row is read. The ordinals follow the SELECT list (0 Ide,
                // 1 Preco, 2 Margem, 3 Data_Alteracao), and a NULL in any of them throws.
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                    if (dataReader.Read())
                    {
                        produtoPreco.Ide = dataReader.GetGuid(0);
                        produtoPreco.Produto__Codigo = produto;
                        produtoPreco.TabelaPreco.Ide = tabela;
                        produtoPreco.Preco = dataReader.GetDecimal(1);
                        produtoPreco.Margem = dataReader.GetDecimal(2);
                        produtoPreco.DataAlteracao = dataReader.GetDateTime(3);
                    }
            }
            return produtoPreco;
        }

        public static void set(ProdutoPreco produtoPreco) =>
            execute(@"INSERT INTO Produtos_Preco (Ide, Produto, Tabela, Preco, Margem, Data_Alteracao)
                        VALUES (@Ide, @Produto, @Tabela, @Preco, @Margem, @Data_Alteracao)", produtoPreco);

        /// <summary>
        /// Matches on Ide alone and rewrites every other column; an Ide with no row changes nothing
        /// and raises no error.
        /// </summary>
        public static void up(ProdutoPreco produtoPreco) =>
            execute(@"UPDATE Produtos_Preco SET Produto = @Produto, Tabela = @Tabela, Preco = @Preco, Margem = @Margem, Data_Alteracao = @Data_Alteracao
                        WHERE Ide = @Ide", produtoPreco);

        private static void execute(string comando, ProdutoPreco produtoPreco)
        {
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand(comando, con))
            {
                // Both statements get all six parameters. AddWithValue infers each type from the
                // value, so a Guid goes as uniqueidentifier and a decimal as decimal.
                cmd.Parameters.AddWithValue("@Ide", produtoPreco.Ide);
                cmd.Parameters.AddWithValue("@Produto", produtoPreco.Produto__Codigo);
                cmd.Parameters.AddWithValue("@Tabela", produtoPreco.TabelaPreco.Ide);
                cmd.Parameters.AddWithValue("@Preco", produtoPreco.Preco);
                cmd.Parameters.AddWithValue("@Margem", produtoPreco.Margem);
                cmd.Parameters.AddWithValue("@Data_Alteracao", produtoPreco.DataAlteracao);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
