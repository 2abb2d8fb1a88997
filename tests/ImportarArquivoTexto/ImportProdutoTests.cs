using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using BLL;
using DAL;
using Entity;
using ImportarArquivoTexto;
using Xunit;

namespace Tests.ImportarArquivoTexto
{
    /// <summary>
    /// The product import of Import_ProdutoUI (its worker, what the Importar button starts) on a
    /// database made from Base.sql: a line with the unit "UN", one with a unit the database lacks
    /// (both take UNID, the unit Base.sql holds) and a line too short to read.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ImportProdutoTests
    {
        [Fact]
        public void products_take_the_unid_unit_and_the_short_line_is_listed()
        {
            Tests.DAL.ArqIDLocal.write();
            Login.get.User = new Funcionario { Ide = Guid.NewGuid(), Codigo = 1, Nome = "IMPORTADOR", Permissao_Grupo = new Permissao_Grupo { Ide = Guid.NewGuid(), Nome = "GRUPO IMPORTACAO", Superusuario = true } };
            Login.get.Filial = new Filial { Codigo = 1, Nome = "LOJA" };
            Login.get.IsSyncBridge = false;
            Login.get.ModoBridge = false;
            int codigo = Livre.codigo("ClasseImposto,Produto", 700000, 99999, seguidos: 3);
            new ClasseImpostoDAL().save(new ClasseImposto { Ide = Guid.NewGuid(), Codigo = codigo, Nome = "TRIBUTADO " + codigo });

            string arquivo = Path.GetTempFileName();
            File.WriteAllLines(arquivo, new[] { codigo + ";CANETA;UN;" + codigo + ";;96081000", (codigo + 1) + ";LAPIS;CAIXOTE;" + codigo, (codigo + 2) + ";BORRACHA;UN" });

            var janela = (Import_ProdutoUI)FormatterServices.GetUninitializedObject(typeof(Import_ProdutoUI));
            campo("worker").SetValue(janela, new BackgroundWorker { WorkerReportsProgress = true });
            campo("strDestino").SetValue(janela, arquivo);
            campo("strCaracter").SetValue(janela, ";");
            typeof(Import_ProdutoUI).GetMethod("Worker_DoWork", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(janela, new object[] { null, null });

            Assert.Equal(new List<string> { "Linha 3 não está no formato correto" }, (List<string>)campo("erros").GetValue(janela));
            foreach (var c in new[] { codigo, codigo + 1 })
                Assert.Equal("UNID", ProdutoBLL.get(ProdutoBLL.getIdeProduto(c.ToString())).Unidade.Codigo);
        }

        private static FieldInfo campo(string nome) => typeof(Import_ProdutoUI).GetField(nome, BindingFlags.Instance | BindingFlags.NonPublic);
    }
}
