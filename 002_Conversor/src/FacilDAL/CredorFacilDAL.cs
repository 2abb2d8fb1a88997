/*
 * Reads creditors from the Facil database with their city and state, and turns each row into a
 * Cli_For entity, paged the same way as the customer reader. count returns the row count of
 * Credores, and listAll returns one page of it. Each row gets a type from the kind of creditor, a
 * kind of state registration and the site added to the notes. It then passes the same CNPJ check
 * as customers before it is kept.
 */
using BLL;
using Entity;
using Entity.Enumerators;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace Conversor.FacilDAL
{
    class CredorFacilDAL
    {
        /// <summary>
        /// Returns the number of rows in Credores, or 0 when the scalar is null. Errors reach the
        /// caller after the connection is closed.
        /// </summary>
        public static int count()
        {
            int count = 0;

            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM Credores", con);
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
        /// Returns one page of creditors. The second LIMIT value is a row count, so initialrow 0
        /// with finalrow 500 gives the first 500 joined rows.
        /// </summary>
        public static List<Entity.Cli_For> listAll(int initialrow, int finalrow)
        {
            List<Entity.Cli_For> list = new List<Entity.Cli_For>();
            MySqlDataReader rdr = null;
            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    // crdTipo_Credor is cast to text as tipo so the switch below can compare it
                    // with string literals.
                    MySqlCommand cmd = new MySqlCommand(@"SELECT * , CAST(`crdTipo_Credor` AS CHAR) AS tipo
                                        FROM
                                          credores 
                                          LEFT JOIN `cidades` 
                                            ON `credores`.`Cod_Cidade` = `cidades`.`Cod_Cidade` 
                                          LEFT JOIN `ufs` 
                                            ON `ufs`.`Cod_UF` = `cidades`.`Cod_UF` 
                                        LIMIT @InitialRow, @EndRow", con);
                    cmd.Parameters.AddWithValue("@InitialRow", initialrow);
                    cmd.Parameters.AddWithValue("@EndRow", finalrow);

                    con.Open();

                    rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        Entity.Cli_For obj = new Entity.Cli_For();
                        obj.Nome = rdr["crdRazao_Social"].ToString() == string.Empty ? rdr["crdNome_Credor"].ToString() : rdr["crdRazao_Social"].ToString();
                        
                        // Only "2" gives T. "0", "1" and any other value give F.
                        switch (rdr["tipo"].ToString())
                        {
                            case "0":
                                obj.Tipo = "F";
                                break;
                            case "1":
                                obj.Tipo = "F";
                                break;
                            case "2":
                                obj.Tipo = "T";
                                break;
                            default:
                                obj.Tipo = "F";
                                break;
                        }

                        obj.Fantasia = rdr["crdNome_Credor"].ToString();
                        obj.Endereco = rdr["crdRua"].ToString();
                        obj.Complemento = rdr["crdComplemento"].ToString();
                        obj.Bairro = rdr["crdBairro"].ToString();
                        obj.Cidade = rdr["cidCidade"].ToString();
                        obj.UF = rdr["ufsUF"].ToString();
                        obj.CEP = rdr["crdCEP"].ToString();
                        // Boolean.Parse throws on anything but true or false text, which ends the
                        // whole page.
                        obj.FisicaJuridica = Boolean.Parse(rdr["crdFisico"].ToString()) ? "F" : "J";
                        obj.CNPJ = rdr["crdCNPJ_CPF"].ToString();
                        obj.Inscricao = rdr["crdInsc_Estadual"].ToString();
                        obj.Obs = rdr["crdObs"].ToString();
                        obj.Fone1 = rdr["crdTelefone1"].ToString().formatMaxLenght(30);
                        obj.Fone2 = rdr["crdTelefone2"].ToString().formatMaxLenght(30);
                        obj.Fax = rdr["crdFax"].ToString().formatMaxLenght(30);
                        obj.Email = rdr["crdEMail"].ToString();
                        obj.Contato = rdr["crdContato"].ToString();
                        obj.Numero = rdr["crdNumero"].ToString();
                        // The site is added after a line break even when it is empty, so Obs
                        // always ends with a newline followed by the site text.
                        obj.Obs += "\n" + rdr["crdSite"].ToString();

                        // Unlike the customer reader, Tipo_IE is set for every creditor, person or
                        // company. A blank registration gives Indefinida, ISENTO in any letter
                        // case gives Isenta, and anything else gives Contribuinte.
                        if (string.IsNullOrWhiteSpace(obj.Inscricao))
                            obj.Tipo_IE = Entity.Enumerators.DfeEnumerators.TipoIe.Indefinida.toStringDescription();
                        else if (obj.Inscricao.ToUpper().Equals("ISENTO"))
                            obj.Tipo_IE = Entity.Enumerators.DfeEnumerators.TipoIe.Isenta.toStringDescription();
                        else
                            obj.Tipo_IE = Entity.Enumerators.DfeEnumerators.TipoIe.Contribuinte.toStringDescription();

                        // The row is dropped only when existeCPF is positive and an entry with the
                        // same CNPJ is already in this page. Rows on different pages are not
                        // compared with each other.
                        if (Cli_ForBLL.existeCPF(obj) <= 0 ||
                            list.FindAll(obji => obji.CNPJ == obj.CNPJ).Count <= 0)
                        { }
                        else
                            continue;

                        list.Add(obj);
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    if (rdr != null)
                        rdr.Close();
                    con.Close();
                }
                return list;
            }
        }
    }
}
