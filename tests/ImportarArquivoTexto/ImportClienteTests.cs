/*
 * Runs the customer import on a window built without its constructor. The worker, the file path
 * and the separator go into private fields. Worker_DoWork is then called directly with a null
 * sender and null arguments. The errors field and Cli_ForBLL lookups then show which rows were
 * saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using BLL;
using Entity;
using ImportarArquivoTexto;
using Xunit;

namespace Tests.ImportarArquivoTexto
{
    /// <summary>
    /// The customer import of Import_ClienteUI (its worker, what the Importar button starts) on
    /// the SQL Server stand-in: a CSV with one good row and one row without a name.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ImportClienteTests
    {
        [Fact]
        public void the_good_row_is_saved_and_the_row_without_a_name_is_listed()
        {
            Tests.DAL.ArqIDLocal.write();
            Login.get.User = new Funcionario { Ide = Guid.NewGuid(), Codigo = 1, Nome = "IMPORTADOR", Permissao_Grupo = new Permissao_Grupo { Ide = Guid.NewGuid(), Nome = "GRUPO IMPORTACAO", Superusuario = true } };
            Login.get.Filial = new Filial { Codigo = 1, Nome = "LOJA" };
            Login.get.IsSyncBridge = false;
            Login.get.ModoBridge = false;

            // Draws two consecutive codes that are both free in Cli_For. The first falls in 700000
            // to 799998, so with 712345 the second row gets 712346.
            long codigo = Livre.codigo("Cli_For", 700000, 99999, seguidos: 2);
            string arquivo = Path.GetTempFileName();
            // The file has no header line. The second row leaves the name empty and has ten cells,
            // where the first has eleven.
            File.WriteAllLines(arquivo, new[]
            {
                codigo + ";MARIA DA SILVA;123.456.789-09;;RUA DAS FLORES;10;;CENTRO;CAMPINAS;SP;13010-000",
                (codigo + 1) + ";;987.654.321-00;;RUA B;20;;CENTRO;CAMPINAS;SP",
            });

            var janela = (Import_ClienteUI)FormatterServices.GetUninitializedObject(typeof(Import_ClienteUI));
            // ReportProgress on a BackgroundWorker throws unless WorkerReportsProgress is true.
            campo("worker").SetValue(janela, new BackgroundWorker { WorkerReportsProgress = true });
            campo("strDestino").SetValue(janela, arquivo);
            campo("strCaracter").SetValue(janela, ";");
            typeof(Import_ClienteUI).GetMethod("Worker_DoWork", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, new object[] { null, null });

            // The nameless row is the second data row, and it is the only error.
            Assert.Equal(new List<string> { "Linha 2: Nome é obrigatório." }, (List<string>)campo("erros").GetValue(janela));
            Cli_For salvo = Cli_ForBLL.get(codigo);
            Assert.Equal("MARIA DA SILVA", salvo.Nome);
            Assert.Equal("CAMPINAS", salvo.Cidade);
            Assert.Equal("13010-000", salvo.CEP);
            Assert.NotEqual(Guid.Empty, salvo.Ide);
            // A code with no saved row comes back with an empty Ide, which shows the second row
            // was not saved.
            Assert.Equal(Guid.Empty, Cli_ForBLL.get(codigo + 1).Ide);
        }

        private static FieldInfo campo(string nome) => typeof(Import_ClienteUI).GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic);
    }
}
