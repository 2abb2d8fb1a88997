/*
 * Reads customers from the Facil database with their city and state, and turns each row into a
 * Cli_For entity of type C. count gives the number of rows in Clientes so a caller can plan pages,
 * and listAll returns one page. For each row, listAll works out the person type, the kind of state
 * registration and the optional dates. It then checks the document number with
 * Cli_ForBLL.existeCPF and against the rows already kept in the page before it adds the row.
 */
using BLL;
using Entity;
using Entity.Enumerators;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using Util;
using Util.Extensions;

namespace Conversor.FacilDAL
{
    class ClienteFacilDAL
    {
        /// <summary>
        /// Returns the row count of Clientes, or 0 when the scalar is null. Errors reach the caller
        /// after the connection is closed.
        /// </summary>
        public static int count()
        {
            int count = 0;

            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    MySqlCommand cmd = new MySqlCommand("SELECT COUNT(*) FROM Clientes", con);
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
        /// Returns one page of customers. initialrow is the MySQL LIMIT offset and finalrow is the
        /// number of rows.
        /// </summary>
        public static List<Entity.Cli_For> listAll(int initialrow, int finalrow)
        {
            List<Entity.Cli_For> list = new List<Entity.Cli_For>();
            MySqlDataReader rdr = null;
            using (MySqlConnection con = new MySqlConnection(ConnectionFacilDAL.getCon()))
            {
                try
                {
                    // The left join on ufs keeps any client whose city has no match. After the
                    // LEFT JOIN, cidades.Cod_UF is NULL for those rows, so their UF reads as empty.
                    MySqlCommand cmd = new MySqlCommand(@"SELECT * 
                                        FROM
                                          clientes 
                                          LEFT JOIN `cidades` 
                                            ON `clientes`.`Cod_Cidade` = `cidades`.`Cod_Cidade` 
                                          LEFT JOIN `ufs` 
                                            ON `ufs`.`Cod_UF` = `cidades`.`Cod_UF` 
                                        LIMIT @InitialRow, @EndRow", con);
                    cmd.Parameters.AddWithValue("@InitialRow", initialrow);
                    cmd.Parameters.AddWithValue("@EndRow", finalrow);
                    // The command timeout is the connect timeout of the builder returned by
                    // Entity.Connection.getConnectionBuilder.
                    cmd.CommandTimeout = Entity.Connection.getConnectionBuilder().ConnectTimeout;

                    con.Open();

                    rdr = cmd.ExecuteReader();

                    while (rdr.Read())
                    {
                        Entity.Cli_For obj = new Entity.Cli_For();
                        obj.Codigo = Int32.Parse(rdr["cod_cliente"].ToString());
                        // The company name comes first. If it is empty, the customer name is used
                        // instead, and that name also fills Fantasia.
                        obj.Nome = rdr["cliRazao_Social"].ToString() == string.Empty ? rdr["cliNome_Cliente"].ToString() : rdr["cliRazao_Social"].ToString();
                        obj.Tipo = "C";
                        obj.Fantasia = rdr["cliNome_Cliente"].ToString();
                        obj.Endereco = rdr["cliRua"].ToString();
                        obj.Complemento = rdr["cliComplem"].ToString();
                        obj.Bairro = rdr["cliBairro"].ToString();
                        obj.Cidade = rdr["cidCidade"].ToString();
                        obj.Numero = rdr["cliNumero"].ToString();
                        obj.UF = rdr["ufsUF"].ToString();
                        obj.CEP = rdr["cliCEP"].ToString();
                        // Boolean.Parse accepts only true or false text, so any other value in
                        // cliFisico throws and ends the page.
                        obj.FisicaJuridica = Boolean.Parse(rdr["cliFisico"].ToString()) ? "F" : "J";
                        obj.CNPJ = rdr["cliCNPJ_CPF"].ToString();
                        obj.Inscricao = rdr["cliIE_RG"].ToString();

                        // Only companies get a Tipo_IE. A blank registration gives Indefinida,
                        // ISENTO in any letter case gives Isenta, and anything else gives
                        // Contribuinte. Individuals keep Tipo_IE unset.
                        if (obj.FisicaJuridica.Equals("J"))
                        {
                            if (string.IsNullOrWhiteSpace(obj.Inscricao))
                                obj.Tipo_IE = Entity.Enumerators.DfeEnumerators.TipoIe.Indefinida.toStringDescription();
                            else if (obj.Inscricao.ToUpper().Equals("ISENTO"))
                                obj.Tipo_IE = Entity.Enumerators.DfeEnumerators.TipoIe.Isenta.toStringDescription();
                            else
                                obj.Tipo_IE = Entity.Enumerators.DfeEnumerators.TipoIe.Contribuinte.toStringDescription();
                        }

                        obj.Obs = rdr["cliObs"].ToString();
                        obj.Fone1 = rdr["cliTelefone"].ToString().formatMaxLenght(30);
                        obj.Fone2 = rdr["cliCelular"].ToString();
                        obj.Fax = rdr["cliFax"].ToString();
                        obj.Email = rdr["cliEMail"].ToString();

                        // A date at or before Tool.getDefaultDateTime counts as empty, so
                        // Nascimento and DataCadastro stay unset.
                        DateTime DtNascimento = rdr["cliDt_Nascimento"].ToString().toDateTime();
                        if (DtNascimento > Tool.getDefaultDateTime())
                            obj.Nascimento = DtNascimento;

                        DateTime DtCadastro = rdr["cliDt_Cadastro"].ToString().toDateTime();
                        if (DtCadastro > Tool.getDefaultDateTime())
                            obj.DataCadastro = DtCadastro;

                        obj.Inativo = Boolean.Parse(rdr["cliInativo"].ToString());
                        // A null cliLimite_Credito converts to an empty string, and decimal.Parse
                        // throws on it, which ends the page.
                        obj.Limite_Credito = decimal.Parse(rdr["cliLimite_Credito"].ToString());
                        

                        // A row is skipped only when existeCPF returns a positive number and the
                        // page already holds an entry with the same CNPJ. For example, two rows
                        // with the same CNPJ and a positive existeCPF keep only the first, but if
                        // existeCPF returns 0 both are kept.
                        if (Cli_ForBLL.existeCPF(obj) <= 0 ||
                            list.FindAll(obji => obji.CNPJ == obj.CNPJ).Count <= 0)
                        { }
                        else
                            continue;

                        list.Add(obj);
                    }

                    // The list is returned from inside the try, and the finally block still closes
                    // the reader and connection before the caller gets it.
                    return list;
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
            }
        }
    }
}
