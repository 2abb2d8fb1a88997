/*
 * The test builds two posted sales, of 12.00 and 30.00, each linked to the same new table through
 * its Movimento_Mesa. It then runs the consumption-by-table report for today. The table's row must
 * show the table number, a total of 42.00 and a count (Giro) of 2.
 */
using System;
using BLL;
using BLL.Reports.ComercialRelatorioBLL.VendaPorProdutoRelatorioBLL;
using DAL;
using Entity;
using Entity.Parameter.RelatorioParameter.ComercialParameter.VendaPorProdutoParameter;
using Util.Collections;
using Util.Extensions;
using Xunit;

namespace Tests.BLL.Com
{
    /// <summary>
    /// The consumption by table/tab report (VendaProdutoRelatorioUI): the day's posted sales of a
    /// table, summed, with their count.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ConsumoMesaTests
    {
        [Fact]
        public void the_posted_sales_of_a_table_are_summed_in_the_consumption_report()
        {
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            // The table number comes from Livre.codigo in the 10000–89999 range, so each run gets
            // a table of its own.
            var mesa = new Mesa { Ide = Guid.NewGuid(), Numero = Livre.codigo("Mesa.Numero", 10000, 89999), Tipo = Mesa.TIPO_MESA.MESA.toInt() };
            new MesaDAL().save(mesa);
            var venda = Tests.BLL.Mv.MovimentoDados.operacao("VENDA", "S", Operacao.TIPO.VENDA);
            foreach (var valor in new[] { 12m, 30m })
            {
                var m = Tests.BLL.Mv.MovimentoDados.movimento(venda, (Tests.BLL.Mv.MovimentoDados.produto("PRATO"), 1m, valor));
                // Valor_Final is set before calcTotais so the sale's totals follow the line value.
                m.Produtos[0].Valor_Final = valor;
                m.calcTotais();
                m.Movimento_Mesa = new Movimento_Mesa { Ide = Guid.NewGuid(), Mesa = mesa, Data_Abertura = DateTime.Now };
                // The Movimento_Mesa is saved on its own before the sale that refers to it.
                new Movimento_MesaDAL().save(m.Movimento_Mesa);
                // The sale is marked posted, with a date, because the report sums only posted
                // sales.
                m.Efetivado = true;
                m.Efetivado_Data = DateTime.Now;
                // Stock validation is off because no stock was recorded for the product.
                MovimentoBLL.saveTransaction(m, validarEstoque: false);
            }

            var linhas = ConsumoPorMesaComandaRelatorioBLL.list(new ConsumoPorMesaComandaRelatorioParameter(Login.get.Filial, new DateRangeVr(DateTime.Today, DateTime.Today)));
            // The row is filtered by table Ide because other sales of the same day may add rows of
            // their own.
            var linha = Assert.Single(linhas, i => i.Mesa__Ide == mesa.Ide);
            // 12 + 30 gives ConsumoTotal 42, and the two sales give Giro 2.
            Assert.Equal((mesa.Numero, 42m, 2), (linha.Mesa__Numero, linha.ConsumoTotal, linha.Giro));
        }
    }
}
