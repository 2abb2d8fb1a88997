using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using Entity;

namespace UpdateAutomatic.DAL
{
    /// <summary>
    /// The products of the old table Produtos (Codigo, the price columns Custo1 and Preco1 to
    /// Preco6, Margem, the unit code in Unidade), as the early steps move them on.
    /// </summary>
    public class Produto_UADAL
    {
        /// <summary>
        /// The products with a value above zero in the price column of that name (Custo1,
        /// Preco1…Preco6), with that value in the property of the same name, and Margem.
        /// </summary>
        public static List<Produto> listByTabela(string tabela)
        {
            List<Produto> produtos = new List<Produto>();
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand("SELECT Codigo, Margem, [" + tabela + "] FROM Produtos WHERE [" + tabela + "] > 0", con))
            {
                con.Open();
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                    while (dataReader.Read())
                    {
                        Produto produto = new Produto { Codigo = dataReader.GetString(0), Margem = Convert.ToDecimal(dataReader[1]) };
                        typeof(Produto).GetProperty(tabela).SetValue(produto, Convert.ToDecimal(dataReader[2]));
                        produtos.Add(produto);
                    }
            }
            return produtos;
        }

        /// <summary>
        /// The products whose sale unit is that Ide, with the old unit code in Unidade.Codigo.
        /// </summary>
        public static List<Produto> getByUnidadeIdeForUpdateAutomatic(Guid unidade)
        {
            List<Produto> produtos = new List<Produto>();
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand("SELECT Codigo, Unidade FROM Produtos WHERE Unidade_Venda__Ide = @Unidade", con))
            {
                cmd.Parameters.AddWithValue("@Unidade", unidade);
                con.Open();
                using (SqlDataReader dataReader = cmd.ExecuteReader())
                    while (dataReader.Read())
                        produtos.Add(new Produto { Codigo = dataReader.GetString(0), Unidade = new UnidadeMedida { Codigo = dataReader[1].ToString() } });
            }
            return produtos;
        }

        /// <summary>
        /// Stores the product's unit as its sale unit.
        /// </summary>
        public static void upUnidade(Produto produto)
        {
            using (SqlConnection con = new SqlConnection(Connection.getCon()))
            using (SqlCommand cmd = new SqlCommand("UPDATE Produtos SET Unidade_Venda__Ide = @Unidade WHERE Codigo = @Codigo", con))
            {
                cmd.Parameters.AddWithValue("@Unidade", produto.Unidade.Ide);
                cmd.Parameters.AddWithValue("@Codigo", produto.Codigo);
                con.Open();
                cmd.ExecuteNonQuery();
            }
        }
    }
}
