using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BLL;
using DAL;
using DALCore.Databases.SqlRecords;
using Entity;
using ImportarArquivoTexto;
using Xunit;

namespace Tests.ImportarArquivoTexto
{
    /// <summary>
    /// The receivables import of Import_RecebiveisUI (its worker, what the Importar button starts)
    /// on a database made from Base.sql: a paid and an open bill of one customer, with no plan
    /// account (the import takes 10004 and register 1), and a line whose customer code isn't one.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ImportRecebiveisTests
    {
        [Fact]
        public void a_paid_and_an_open_bill_are_saved_with_their_situation_codes()
        {
            Tests.DAL.ArqIDLocal.write();
            Login.get.User = new Funcionario { Ide = Guid.NewGuid(), Codigo = 1, Nome = "IMPORTADOR", Permissao_Grupo = new Permissao_Grupo { Ide = Guid.NewGuid(), Nome = "GRUPO IMPORTACAO", Superusuario = true } };
            Login.get.Filial = new Filial { Codigo = 1, Nome = "LOJA" };
            Login.get.IsSyncBridge = false;
            Login.get.ModoBridge = false;
            var cliente = new Cli_For { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Cli_For", 700000, 99999), Nome = "CLIENTE RECEBIVEIS" };
            new Cli_ForDAL().save(cliente);

            string arquivo = Path.GetTempFileName();
            File.WriteAllLines(arquivo, new[]
            {
                "R;" + cliente.Codigo + ";10/01/2024;100,00;12/01/2024;90,00;VENDA 1;",
                "R;" + cliente.Codigo + ";10/02/2024;50,00;;;VENDA 2;",
                "R;X1;10/03/2024;10,00;;;VENDA 3;",
            });

            var janela = (Import_RecebiveisUI)FormatterServices.GetUninitializedObject(typeof(Import_RecebiveisUI));
            campo("worker").SetValue(janela, new BackgroundWorker { WorkerReportsProgress = true });
            campo("strDestino").SetValue(janela, arquivo);
            campo("strCaracter").SetValue(janela, ";");
            typeof(Import_RecebiveisUI).GetMethod("Worker_DoWork", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, new object[] { null, null });

            Assert.Equal(new List<string> { "Linha 3 não possui Código de Cliente no formato correto" }, (List<string>)campo("erros").GetValue(janela));
            var db = new Financeiro_ContaDAL();
            db.where = SqlFilter.equal(() => db.tbl.Cli_For__Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Cli_For__Ide), SqlDbType.UniqueIdentifier, cliente.Ide) };
            var contas = db.list().OrderBy(i => i.Vencimento).ToList();
            Assert.Equal(new[] { ("Q", 10004, 90m), ("A", 10004, 50m) }, contas.Select(i => (i.Situacao, i.Plano_Conta.Codigo, i.Valor_Final)));
            Assert.All(contas, i => Assert.Equal(1, i.Caixa.Codigo));
        }

        private static FieldInfo campo(string nome) => typeof(Import_RecebiveisUI).GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic);
    }
}
