using System;
using System.Collections.ObjectModel;
using System.Linq;
using BLL;
using BLL.AjusteSped;
using Entity;
using Tests.BLL.Mv;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Sped
{
    /// <summary>
    /// The entry codes' adjustment window (CfopCstFieldConfigUI): the codes of the period listed
    /// (getFields), then "aplicar" (aplicarConfig) replaces each one by the code set beside it.
    /// </summary>
    [Collection("ArqID.txt")]
    public class AjusteSpedTests
    {
        /// <summary>Two entry items with PIS CST 01 and 50, the two codes swapped in one save: each item takes the other's code.</summary>
        [Fact]
        public void swapped_codes_are_each_replaced_by_the_code_set_beside_them()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 40000 + new Random().Next(9999));
            var entrada = MovimentoDados.movimento(MovimentoDados.operacao("COMPRA", "E", Operacao.TIPO.COMPRA), (MovimentoDados.produto("A"), 1m, 1m), (MovimentoDados.produto("B"), 1m, 1m));
            (entrada.Produtos[0].PIS_CST, entrada.Produtos[1].PIS_CST, entrada.Sequencia) = ("01", "50", MovimentoDados.codigo());
            MovimentoBLL.saveTransaction(entrada, validarEstoque: false);
            var (pis, periodo) = (new AjusteSpedPisCstBLL(), new DateRangeVr(DateTime.Today, DateTime.Today));
            Assert.Equal(new[] { "01", "50" }, new AjusteSpedStrategyBLL().getFields(pis, periodo, entrada.Sequencia).Select(i => i.From).OrderBy(i => i));

            new AjusteSpedStrategyBLL().updateFields(pis, new ObservableCollection<FromToCollection> { new FromToCollection("01", "50"), new FromToCollection("50", "01") }, periodo, entrada.Sequencia);

            Assert.Equal(new[] { "50", "01" }, entrada.Produtos.Select(i => Movimento_ProdutoBLL.get(i.Ide).PIS_CST));
        }
    }
}
