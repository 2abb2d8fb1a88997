/*
 * Reads the merchandise classification tables of the Facil MySQL database in pages and turns each
 * row into an entity. count returns how many rows a named table holds, so a caller can size its
 * pages, and listAll fetches one page of that same table. In listAll the table name decides which
 * typed list is created, how rows are ordered and which entity each row becomes. Both methods open
 * their own connection from ConnectionFacilDAL.getCon, so they can be called separately and in any
 * order.
 */
using Entity;
using MySql.Data.MySqlClient;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Conversor.FacilDAL
{
    class ClassMercFacilDAL
    {
        /// <summary>
        /// Counts the rows in the table named by tabela. Backticks inside the name are doubled so
        /// the name stays one quoted identifier, e.g. a`b becomes `a``b`. A null scalar gives 0,
        /// and a database error reaches the caller after the connection is closed.
        /// </summary>
        public static int count(string tabela)
        {
            int count = 0;

            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    string sql = "SELECT COUNT(*) FROM `" + tabela.Replace("`", "``") + "`";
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
        /// Returns one page of tabela as a typed list. The four categoria tables become Classe,
        /// Subclasse, Grupo and Familia, built from the columns named by cod and desc.
        /// classificacao_mercadologica becomes entries that hold only the four category codes. For
        /// any other table name iList stays null.
        /// </summary>
        public static IList listAll(int initialrow, int finalrow, string tabela, string cod, string desc)
        {
            IList iList = null;
            #region Lista
            switch (tabela)
            {
                case "categoria1":
                    iList = new List<Entity.Classe>();
                    break;
                case "categoria2":
                    iList = new List<Entity.Subclasse>();
                    break;
                case "categoria3":
                    iList = new List<Entity.Grupo>();
                    break;
                case "categoria4":
                    iList = new List<Entity.Familia>();
                    break;
                case "classificacao_mercadologica":
                    iList = new List<Entity.Classificacao_Mercadologica>();
                    break;
            }
            #endregion

            MySqlDataReader rdr = null;
            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    // The classification table has no single code column, so it is ordered by its
                    // four category codes. Other tables are ordered by the cod column, which keeps
                    // each row on the same page from one call to the next.
                    string ordem = tabela == "classificacao_mercadologica"
                        ? "`Cod_Categ1`,`Cod_Categ2`,`Cod_Categ3`,`Cod_Categ4`"
                        : "`" + cod.Replace("`", "``") + "`";
                    // MySQL reads LIMIT as offset, then row count, so initialrow 200 with finalrow
                    // 100 returns the 201st to 300th rows in this order.
                    string sql = "SELECT * FROM `" + tabela.Replace("`", "``") + "` ORDER BY " + ordem + " LIMIT @InitialRow,@EndRow";
                    MySqlCommand cmd = new MySqlCommand(sql, con);
                    cmd.Parameters.AddWithValue("@InitialRow", initialrow);
                    cmd.Parameters.AddWithValue("@EndRow", finalrow);
                    cmd.Parameters.AddWithValue("@cod", cod);
                    cmd.CommandTimeout = 600;  // 10 minutes
                    con.Open();

                    rdr = cmd.ExecuteReader();

                    // Int32.Parse throws on an empty or non-numeric code, so one bad row ends the
                    // whole page with an exception.
                    while (rdr.Read())
                    {
                        switch (tabela)
                        {
                            #region add to list
                            case "categoria1":
                                iList.Add(new Entity.Classe
                                {
                                    Codigo = Int32.Parse(rdr[cod].ToString()),
                                    Nome = rdr[desc].ToString()
                                });
                                break;
                            case "categoria2":
                                iList.Add(new Entity.Subclasse
                                {
                                    Codigo = Int32.Parse(rdr[cod].ToString()),
                                    Nome = rdr[desc].ToString()
                                });
                                break;
                            case "categoria3":
                                iList.Add(new Entity.Grupo
                                {
                                    Codigo = Int32.Parse(rdr[cod].ToString()),
                                    Nome = rdr[desc].ToString()
                                });
                                break;
                            case "categoria4":
                                iList.Add(new Entity.Familia
                                {
                                    Codigo = Int32.Parse(rdr[cod].ToString()),
                                    Nome = rdr[desc].ToString()
                                });
                                break;
                            case "classificacao_mercadologica":
                                // Only the four codes are filled in, so the nested Classe,
                                // Subclasse, Grupo and Familia carry no names here.
                                iList.Add(new Entity.Classificacao_Mercadologica
                                {
                                    Classe = new Classe()
                                    {
                                        Codigo = Int32.Parse(rdr["Cod_Categ1"].ToString())
                                    },
                                    Subclasse = new Subclasse()
                                    {
                                        Codigo = Int32.Parse(rdr["Cod_Categ2"].ToString())
                                    },
                                    Grupo = new Grupo()
                                    {
                                        Codigo = Int32.Parse(rdr["Cod_Categ3"].ToString())
                                    },
                                    Familia = new Familia()
                                    {
                                        Codigo = Int32.Parse(rdr["Cod_Categ4"].ToString())
                                    }
                                });
                                break;
                                #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    con.Close();
                }
            }
            return iList;
        }
    }
}
