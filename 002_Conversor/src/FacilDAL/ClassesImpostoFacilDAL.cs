/*
 * Reads tax situations from the situacao_tributaria table of the Facil database and turns them
 * into ClasseImposto entities. count gives the total row count so a caller can page through the
 * table, and listAll returns one page. Each entry is named from the text of its stbCST_ICMS code.
 * Each method opens and closes its own connection from ConnectionFacilDAL.getCon.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;

namespace Conversor.FacilDAL
{
    class ClassesImpostoFacilDAL
    {
        /// <summary>
        /// Returns the number of rows in situacao_tributaria, or 0 when the scalar is null. Errors
        /// reach the caller after the connection is closed.
        /// </summary>
        internal static int count()
        {
            int count = 0;

            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM situacao_tributaria", con);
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
        /// Returns one page of tax situations. Codigo comes from Cod_Situacao_Tributaria, and Nome
        /// is chosen from the text of stbCST_ICMS.
        /// </summary>
        internal static List<Entity.ClasseImposto> listAll(int InitialRow, int EndRow)
        {
            List<Entity.ClasseImposto> list = new List<Entity.ClasseImposto>();

            MySqlDataReader rdr = null;
            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    // No ORDER BY is given, so the split of rows across pages follows whatever
                    // order MySQL returns. EndRow is read as a row count, so InitialRow 0 with
                    // EndRow 50 gives the first 50 rows.
                    MySqlCommand cmd = new MySqlCommand(@"SELECT * FROM `situacao_tributaria` 
                                        LIMIT @InitialRow, @EndRow", con);
                    cmd.Parameters.AddWithValue("@InitialRow", InitialRow);
                    cmd.Parameters.AddWithValue("@EndRow", EndRow);

                    con.Open();

                    rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        Entity.ClasseImposto obj = new Entity.ClasseImposto();
                        obj.Codigo = Int32.Parse(rdr["Cod_Situacao_Tributaria"].ToString());

                        // The match is on the exact column text, so "0" matches but "00" or " 10"
                        // do not. Several codes share one label, e.g. 101 and 201 both give
                        // "Tributada pelo SN c/ crédito".
                        switch (rdr["stbCST_ICMS"].ToString())
                        {
                            case "10":
                                obj.Nome = "Tributada por ST";
                                break;
                            case "20":
                                obj.Nome = "Com redução de base de cálculo";
                                break;
                            case "30":
                                obj.Nome = "Isenta/não tributada com ST";
                                break;
                            case "40":
                                obj.Nome = "Isenta";
                                break;
                            case "41":
                                obj.Nome = "Não tributada";
                                break;
                            case "50":
                                obj.Nome = "Suspenção";
                                break;
                            case "51":
                                obj.Nome = "Diferimento";
                                break;
                            case "60":
                                obj.Nome = "ICMS já cobrado por ST";
                                break;
                            case "70":
                                obj.Nome = "Redução de base e ST";
                                break;
                            case "90":
                                obj.Nome = "Outras";
                                break;
                            case "0":
                                obj.Nome = "Tributada integralmente";
                                break;
                            // CSOSN
                            case "100":
                                obj.Nome = "Tributada pelo SN c/ crédito";
                                break;
                            case "101":
                                obj.Nome = "Tributada pelo SN c/ crédito";
                                break;
                            case "102":
                                obj.Nome = "Tributada pelo SN s/ crédito";
                                break;
                            case "103":
                                obj.Nome = "Isenção do ICMS no SN";
                                break;
                            case "201":
                                obj.Nome = "Tributada pelo SN c/ crédito";
                                break;
                            case "202":
                                obj.Nome = "Tributada pelo SN s/ crédito";
                                break;
                            case "203":
                                obj.Nome = "Isenção do ICMS no SN";
                                break;
                            case "300":
                                obj.Nome = "Imune";
                                break;
                            case "400":
                                obj.Nome = "Não tributada pelo SN";
                                break;
                            case "500":
                                obj.Nome = "ICMS já cobrado por ST";
                                break;
                            case "900":
                                obj.Nome = "Outros";
                                break;
                            // A code with no case leaves Nome unset, and the entity is still added
                            // with only its Codigo.
                            default:
                                break;
                        }
                        list.Add(obj);
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // The reader is closed before the connection. rdr is still null if the failure
                    // happened before ExecuteReader.
                    if (rdr != null)
                        rdr.Close();
                    con.Close();
                }
                return list;
            }
        }
    }
}
