using System;
using System.Collections.Generic;
using System.IO;
using BLL;
using Conversor;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests.Conversor
{
    /// <summary>
    /// The customer conversion as ConversorUI runs it: Facil.ini names the old system's MySQL
    /// database (MariaDB on 127.0.0.1, user facil), a page of its clientes joined to cidades and ufs
    /// is mapped to Cli_For and saved on the SQL Server stand-in.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ClientesConversorTests
    {
        private const string BANCO = "facil_conversor_teste";

        [Fact]
        public void a_page_of_the_old_customers_is_saved_as_cli_for()
        {
            Tests.BLL.Core.CoreLogin.entrar(true);
            long pessoa = Livre.codigo("Cli_For", 700000, 99999), empresa = Livre.codigo("Cli_For", 800000, 99999);
            criarBanco(pessoa, empresa);

            var story = new List<string>();
            ConversorUI.converterClientes(story);

            Assert.Equal("Clientes: 2 de 2 gravados.", story[story.Count - 1]);
            var f = Cli_ForBLL.get(pessoa);
            Assert.Equal(("MARIA DA SILVA", "F", "C", "CURITIBA", "PR", "N"), (f.Nome, f.FisicaJuridica, f.Tipo, f.Cidade, f.UF, f.Tipo_IE));
            var j = Cli_ForBLL.get(empresa);
            Assert.Equal(("MERCADO BOM PRECO LTDA", "BOM PRECO", "J", "I", 1500.50m), (j.Nome, j.Fantasia, j.FisicaJuridica, j.Tipo_IE, j.Limite_Credito));
        }

        [Fact]
        public void a_customer_whose_city_is_unknown_is_converted_without_city()
        {
            Tests.BLL.Core.CoreLogin.entrar(true);
            long pessoa = Livre.codigo("Cli_For", 700000, 99999);
            banco("facil_conversor_sem_cidade", TABELAS + @"INSERT INTO clientes VALUES
                (@pessoa, 0, 'JOSE SEM CIDADE', '', 'RUA XV', '', 'CENTRO', '10', '80020-000', 1, '', '', '', '', '', '', '', NULL, NULL, 0, 0);",
                new MySqlParameter("@pessoa", pessoa));

            var story = new List<string>();
            ConversorUI.converterClientes(story);

            Assert.Equal("Clientes: 1 de 1 gravados.", story[story.Count - 1]);
            var f = Cli_ForBLL.get(pessoa);
            Assert.Equal(("JOSE SEM CIDADE", "", ""), (f.Nome, f.Cidade, f.UF));
        }

        private const string TABELAS = @"CREATE TABLE ufs (Cod_UF INT PRIMARY KEY, ufsUF VARCHAR(2));
                    CREATE TABLE cidades (Cod_Cidade INT PRIMARY KEY, Cod_UF INT, cidCidade VARCHAR(60));
                    CREATE TABLE clientes (cod_cliente INT PRIMARY KEY, Cod_Cidade INT, cliNome_Cliente VARCHAR(60), cliRazao_Social VARCHAR(60),
                        cliRua VARCHAR(60), cliComplem VARCHAR(60), cliBairro VARCHAR(60), cliNumero VARCHAR(10), cliCEP VARCHAR(9),
                        cliFisico TINYINT(1), cliCNPJ_CPF VARCHAR(18), cliIE_RG VARCHAR(20), cliObs TEXT, cliTelefone VARCHAR(40),
                        cliCelular VARCHAR(20), cliFax VARCHAR(20), cliEMail VARCHAR(60), cliDt_Nascimento DATE, cliDt_Cadastro DATE,
                        cliInativo TINYINT(1), cliLimite_Credito DECIMAL(12,2));
                    ";

        /// <summary>The old database with one person and one company, and Facil.ini pointing at it.</summary>
        private static void criarBanco(long pessoa, long empresa) =>
            banco(BANCO, TABELAS + @"INSERT INTO ufs VALUES (41, 'PR');
                    INSERT INTO cidades VALUES (4106902, 41, 'CURITIBA');
                    INSERT INTO clientes VALUES
                        (@pessoa, 4106902, 'MARIA DA SILVA', '', 'RUA XV', '', 'CENTRO', '10', '80020-000', 1, '', '', '', '4133330000', '', '', '', '1980-05-01', '2010-01-02', 0, 0),
                        (@empresa, 4106902, 'BOM PRECO', 'MERCADO BOM PRECO LTDA', 'RUA XV', '', 'CENTRO', '20', '80020-000', 0, '', 'ISENTO', '', '', '', '', '', NULL, NULL, 0, 1500.50);",
                new MySqlParameter("@pessoa", pessoa), new MySqlParameter("@empresa", empresa));

        /// <summary>The old database made anew with the given tables, and Facil.ini pointing at it.</summary>
        internal static void banco(string nome, string sql, params MySqlParameter[] parametros)
        {
            using (var con = new MySqlConnection("SERVER=127.0.0.1;UID=facil;PASSWORD=<password>;"))
            {
                con.Open();
                var cmd = new MySqlCommand($"DROP DATABASE IF EXISTS {nome}; CREATE DATABASE {nome}; USE {nome};" + sql, con);
                cmd.Parameters.AddRange(parametros);
                cmd.ExecuteNonQuery();
            }
            // The path as ConnectionFacilDAL builds it from USERPROFILE.
            Environment.SetEnvironmentVariable("USERPROFILE", Path.Combine(Path.GetTempPath(), "conversor-teste"));
            var ini = Environment.GetEnvironmentVariable("USERPROFILE") + "\\AppData\\Roaming\\FACIL\\Facil.ini";
            Directory.CreateDirectory(Path.GetDirectoryName(ini));
            File.WriteAllText(ini, "[Sistema]\r\nServidor=127.0.0.1\r\nBanco=" + nome + "\r\n");
            // Off Windows, Mono looks for kernel32's stand-in (libkernel32.so) beside Conversor.exe,
            // which the test runner loads from a shadow copy; copied once (not over the loaded one).
            var kernel32 = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libkernel32.so");
            var destino = Path.Combine(Path.GetDirectoryName(typeof(ConversorUI).Assembly.Location), "libkernel32.so");
            if (File.Exists(kernel32) && !File.Exists(destino))
                File.Copy(kernel32, destino);
        }
    }
}
