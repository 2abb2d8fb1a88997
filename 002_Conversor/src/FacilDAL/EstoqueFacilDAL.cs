/*
 * Reads current stock levels, in pages, for the store whose lojNum_Filial is 0, as Estoque_Atual
 * entities. count and listAll share the same joins and store filter, and both can leave out
 * inactive sub-items. listAll can also keep only items created, repriced or changed in the last
 * ultimosDias days, a filter that count does not apply. VerificaCampoDecimal turns the empty text
 * of null numeric columns into zero.
 */
using Entity;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;

namespace Conversor.FacilDAL
{
    class EstoqueFacilDAL
    {
        /// <summary>
        /// Counts stock rows for filial 0. With incluirInativos false, sub-items whose subInativo
        /// is not 0 are left out.
        /// </summary>
        public static int count(bool incluirInativos = true)
        {
            int count = 0;

            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    string sql = @"SELECT COUNT(*) FROM Estoque 
                                   INNER JOIN Lojas ON Estoque.Cod_Loja = Lojas.Cod_Loja
                                   LEFT JOIN Sub_Itens ON Estoque.Cod_Sub_Item = Sub_Itens.Cod_Sub_Item             
                                   WHERE lojNum_Filial = 0 ";
                    if (!incluirInativos)
                        sql += " AND subInativo = 0";

                    MySqlCommand cmd = new MySqlCommand(sql, con);
                    con.Open();

                    object result = cmd.ExecuteScalar();
                    if (result != null)
                        count = int.Parse(result.ToString());
                    else
                        count = 0;
                }
                catch
                {
                    throw;
                }
                finally
                {
                    con.Close();
                }
                return count;
            }
        }

        /// <summary>
        /// DBNull converts to an empty string, so a null column gives 0. Any other text goes to
        /// decimal.Parse, which throws if the text is not a number.
        /// </summary>
        public static decimal VerificaCampoDecimal(string campo)
        {
            if (campo == string.Empty)
                return decimal.Zero;
            else
                return decimal.Parse(campo);
        }

        public static List<Entity.Estoque_Atual> listAll(int initialrow, int finalrow, int ultimosDias = 0, bool importInativos = true)
        {
            List<Entity.Estoque_Atual> list = new List<Entity.Estoque_Atual>();
            // Declared outside the loop so the catch block can name the product being read.
            Entity.Estoque_Atual obj = new Entity.Estoque_Atual();
            MySqlDataReader rdr = null;
            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    // With ultimosDias 30, the cutoff is today minus 30 days in yyyy-MM-dd form,
                    // and a row passes when any of the three dates is on or after it. A value of 0
                    // or less adds no date filter.
                    var dtSub = ultimosDias > 0 ? " AND(`sub_itens`.`subDt_Cadastro` >= '" + DateTime.Now.AddDays(-ultimosDias).ToString("yyyy-MM-dd") + @"'
                            OR `sub_itens`.`subDt_Reajuste` >= '" + DateTime.Now.AddDays(-ultimosDias).ToString("yyyy-MM-dd") + @"'
                            OR `sub_itens`.`subDt_Alteracao` >= '" + DateTime.Now.AddDays(-ultimosDias).ToString("yyyy-MM-dd") + "') " : string.Empty;

                    string inativos = !importInativos ? " AND subInativo = 0 " : string.Empty;

                    MySqlCommand cmd = new MySqlCommand(@"SELECT Estoque.* FROM Estoque 
                                   INNER JOIN Lojas ON Estoque.Cod_Loja = Lojas.Cod_Loja
                                   LEFT JOIN Sub_Itens ON Estoque.Cod_Sub_Item = Sub_Itens.Cod_Sub_Item             
                                   WHERE lojNum_Filial = 0 " + dtSub +" "+ inativos + @"
                                   ORDER BY  Estoque.Cod_Sub_Item, Estoque.Cod_Loja
                                   LIMIT @InitialRow, @EndRow", con);
                    cmd.Parameters.AddWithValue("@InitialRow", initialrow);
                    cmd.Parameters.AddWithValue("@EndRow", finalrow);
                    cmd.CommandTimeout = 600;  // 10 minutes

                    con.Open();

                    rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        obj = new Estoque_Atual();
                        obj.Produto = rdr["Cod_Sub_Item"].ToString();
                        obj.Qtde = VerificaCampoDecimal(rdr["estEstoque_Atual"].ToString());
                        obj.Estoque_Minimo = VerificaCampoDecimal(rdr["estEstoque_Min"].ToString());
                        obj.Estoque_Ideal = VerificaCampoDecimal(rdr["estEstoque_Ideal"].ToString());
                        list.Add(obj);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is thrown again as a new Exception that names the product of the
                    // row being read, or an empty product if no row had been read, with the
                    // message from getExceptionMessage.
                    throw new Exception("Estoque " + obj.Produto + " erro: " + ex.getExceptionMessage());
                }
                finally
                {
                    con.Close();
                }
            }
            return list;
        }
    }
}
