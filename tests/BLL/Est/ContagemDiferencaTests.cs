using System;
using System.Linq;
using BLL;
using BLL.Reports;
using Entity;
using Entity.Reports;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// The count differences report of an open count (Contagem_EstoqueUI's "Imprimir diferença",
    /// positive and negative): a short product, an equal one and a surplus.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ContagemDiferencaTests
    {
        [Fact]
        public void the_differences_report_lists_the_short_and_the_surplus_products()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO" };
            var contagem = MovimentoBLL.newContagem(Movimento.TIPO_CONTAGEM.ATUALIZAR.toString());
            Produto contar(string nome, decimal estoque, decimal contado)
            {
                var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
                var atual = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
                atual.Qtde = estoque;
                Estoque_AtualBLL.save(atual);
                MovimentoBLL.addInventoryItem(contagem, p, contado, Movimento.TIPO_ATUALIZACAO_ITEM.ATUALIZAR, tabela);
                return p;
            }
            var falta = contar("FALTA", 10m, 7m);
            contar("IGUAL", 5m, 5m);
            var sobra = contar("SOBRA", 2m, 4m);

            Guid[] listados(RelEntradas.TipoDiferencaContagem tipo) =>
                RelEntradasBLL.getContagemComDiferenca(contagem, tabela, tipo).Select(i => i.Produto.Ide).OrderBy(i => i == sobra.Ide).ToArray();
            Assert.Equal(new[] { falta.Ide, sobra.Ide }, listados(RelEntradas.TipoDiferencaContagem.Normal));
            Assert.Equal(new[] { sobra.Ide }, listados(RelEntradas.TipoDiferencaContagem.Positiva));
            Assert.Equal(new[] { falta.Ide }, listados(RelEntradas.TipoDiferencaContagem.Negativa));
        }
    }
}
