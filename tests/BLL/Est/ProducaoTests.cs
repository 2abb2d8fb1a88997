using System;
using BLL;
using Entity;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Est
{
    /// <summary>
    /// A production order (Ordem_ProducaoUI): saved with its inputs, then posted, the finished
    /// product comes into stock and the inputs go out.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ProducaoTests
    {
        static Produto produto(string nome, decimal estoque)
        {
            var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
            var atual = Estoque_AtualBLL.get(Login.get.Filial.Codigo, p);
            atual.Qtde = estoque;
            Estoque_AtualBLL.save(atual);
            return p;
        }

        static decimal estoque(Produto p) => Estoque_AtualBLL.get(Login.get.Filial.Codigo, p).Qtde;

        [Fact]
        public void a_posted_production_moves_the_product_and_its_inputs()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            var bolo = produto("BOLO", 0m);
            var farinha = produto("FARINHA", 20m);
            var ovo = produto("OVO", 30m);

            // addInsumo for each input, saveForm, then efetivaForm.
            var producao = new Producao();
            foreach (var (insumo, qtde) in new[] { (farinha, 2m), (ovo, 3m) })
                producao.AddInsumo(new ProducaoProduto { Produto = insumo, Qtde = qtde, Tipo = ProducaoProduto.TIPO.PRODUCAO_INSUMO.toStringDescription(), Linha = producao.getNextLinhaInsumo() });
            void setSaveProperties(Producao.STATUS status)
            {
                producao.StatusProducao = producao.Status = status.toInt();
                producao.DataProducao = DateTime.Now.Date;
                producao.Qtde = producao.QtdeEstimada = producao.QtdeProduzida = 3m;
                producao.Produto = bolo;
                producao.Tipo = Producao.TIPO.ORDEM_PRODUCAO.toInt();
                producao.Filial__Codigo = Login.get.Filial.Codigo;
            }
            setSaveProperties(Producao.STATUS.PREFABRICACAO);
            ProducaoBLL.saveTransaction(producao);
            setSaveProperties(Producao.STATUS.CONCLUIDA);
            ProducaoBLL.efetivarTransaction(producao);

            Assert.Equal((3m, 18m, 27m), (estoque(bolo), estoque(farinha), estoque(ovo)));
        }
    }
}
