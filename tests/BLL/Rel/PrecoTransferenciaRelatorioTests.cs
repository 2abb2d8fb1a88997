/*
 * Checks the price and transfer report kinds by building each kind's parameter, running it through
 * the report window's result dispatch with VendasPostadas.relatorio, and projecting the returned
 * rows with VendasPostadas.linhas. The price test saves a new price table holding two products:
 * one changed today, with a promotional price valid from yesterday to tomorrow, and one changed
 * forty days ago with no promotional price. The transfer test logs in on a fresh branch, stocks a
 * product there and saves and posts a transfer of three units to the next branch. Both tests then
 * ask for today and for a day without data, which must come back empty.
 */
using System;
using System.Linq;
using BLL;
using BLL.Configs;
using DAL;
using Entity;
using Entity.Parameters.Reports.Estoque;
using Entity.Reports;
using MibeVio.Estoque.Relatorios.ProdutoUIs;
using MibeVio.Estoque.Relatorios.TranferenciaUIs;
using Util.Collections;
using Xunit;

namespace Tests.BLL.Rel
{
    /// <summary>
    /// The price and transfer report windows the Relatórios tree opens (ProdutoPrecoRelatorioUI,
    /// RelTransferenciaUI): each kind built by the window's dispatch (MakeFactory) from the
    /// parameter its "Gerar" builds, on today's data and on a day without any.
    /// </summary>
    [Collection("ArqID.txt")]
    public class PrecoTransferenciaRelatorioTests
    {
        /// <summary>
        /// Every price kind gets a one-day range through parametro, which sets Data on the object
        /// it is given and returns that same object, so the concrete parameter type goes on to rel
        /// unchanged.
        /// </summary>
        [Fact]
        public void the_price_kinds_list_the_table_prices_changes_and_promotions_of_the_period()
        {
            // The table name takes six hex digits of a new Guid, so each run saves a table with
            // its own name.
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true);
            var tabela = new TabelaPreco { Ide = Guid.NewGuid(), Nome = "VAREJO " + Guid.NewGuid().ToString("N").Substring(0, 6) };
            new TabelaPrecoDAL().save(tabela);
            // preco creates the product and saves one price row for it in the table, with the
            // given price, change date and promotional price; the promotion always runs from
            // yesterday to tomorrow, which covers today but not five days ahead.
            Produto preco(string nome, decimal valor, DateTime alteracao, decimal encarte = 0)
            {
                var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
                new ProdutoPrecoDAL().save(new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = p.Ide, Produto__Codigo = p.Codigo, TabelaPreco = tabela, Preco = valor, DataAlteracao = alteracao,
                    PrecoEncarte = encarte, EncarteInicio = DateTime.Today.AddDays(-1), EncarteFim = DateTime.Today.AddDays(1) });
                return p;
            }
            // CAFE changes now and has a promotional price of 8, so it belongs in the changes and
            // in the promotions; BOLO's change is forty days old and its promotional price is 0,
            // so it belongs only in the full price list.
            var cafe = preco("CAFE", 10m, DateTime.Now, 8m);
            var bolo = preco("BOLO", 30m, DateTime.Today.AddDays(-40));
            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<ProdutoPrecoRelatorioUI>;
            // The constraint lets one helper serve all three kinds while each call keeps its
            // concrete parameter type, which is what tells the kinds apart.
            T parametro<T>(T p, DateTime dia) where T : ProdutoPrecoRelatorioParameter { p.Data = new DateRangeVr(dia, dia); return p; }

            // Only CAFE's change falls on today; BOLO's DataAlteracao is forty days back and
            // outside the one-day range.
            Assert.Equal(new[] { (cafe.Codigo, 10m) }, VendasPostadas.linhas(rel(parametro(new AlteracaoPrecoProdutoRelatorioParameter(tabela), DateTime.Today)), (ProdutoPreco i) => (i.Produto__Codigo, i.Preco)));
            Assert.Equal(new[] { ("CAFE", 10m, 8m) }, VendasPostadas.linhas(rel(parametro(new ProdutoPromocaoRelatorioParameter(tabela), DateTime.Today)), (ProdutoPromocaoRelatorio i) => (i.Produto__Nome, i.Preco, i.PrecoPromocao)));
            // Both products are expected in the full list, ordered by product code; the expected
            // pairs are sorted by the code each name maps to, because the generated codes decide
            // which product comes first.
            Assert.Equal(new[] { ("CAFE", 10m), ("BOLO", 30m) }.OrderBy(i => i.Item1 == "CAFE" ? cafe.Codigo : bolo.Codigo),
                VendasPostadas.linhas(rel(parametro(new PrecoProdutoRelatorioParameter(tabela), DateTime.Today)), (PrecoProdutoRelatorio i) => (i.Produto__Nome, i.Preco)));
            // Five days ahead lies past EncarteFim (tomorrow), so no promotion is active and the
            // list is empty.
            Assert.Empty(rel(parametro(new ProdutoPromocaoRelatorioParameter(tabela), DateTime.Today.AddDays(5))));
        }

        [Fact]
        public void the_transfer_kinds_list_the_posted_transfers_of_the_period()
        {
            // The branch is 40000 plus twice a value from 0 to 4998, so it is always even and the
            // destination, one higher, always odd; for example, 10 gives origin 40020 and
            // destination 40021.
            Tests.BLL.Core.CoreLogin.entrar(superusuario: true, filial: 40000 + 2 * new Random().Next(4999));
            Login.get.Machine_Name = Environment.MachineName;
            Login.get.Machine_Mac = "00:11:22:33:44:55";
            Login.get.AppVersion = "1.0.0";
            // Both branches and the user are saved, so the transfer's origin, destination and
            // employee exist in the database.
            var origem = Login.get.copyFilial;
            var destino = new Filial { Codigo = origem.Codigo + 1, Nome = "LOJA DESTINO" };
            new FilialDAL().save(origem);
            new FilialDAL().save(destino);
            new FuncionarioDAL().save(Login.get.User);
            // produto gives the product 10 units of current stock at the origin, enough for the 3
            // transferred, then reloads it with getAllCodigoForMovimento in the form the transfer
            // item takes.
            Produto produto(string nome)
            {
                var p = Tests.BLL.Mv.MovimentoDados.produto(nome);
                var atual = Estoque_AtualBLL.get(origem.Codigo, p);
                atual.Qtde = 10m;
                Estoque_AtualBLL.save(atual);
                return ProdutoBLL.getAllCodigoForMovimento(p.Codigo);
            }
            var cafe = produto("CAFE");
            // The transfer is dated now, built with the saved transfer settings, then saved and
            // posted (efetivarTransaction), since the reports list posted transfers.
            var config = Transferencia_ConfigBLL.get();
            var transferencia = new Transferencia { Origem = origem, Destino = destino, Data = DateTime.Now, Funcionario__Ide = Login.get.User.Ide };
            TransferenciaBLL.addItem(transferencia, cafe, config, 3m, 0m);
            TransferenciaBLL.saveTransaction(transferencia, true);
            TransferenciaBLL.efetivarTransaction(transferencia);

            var rel = (Func<object, System.Collections.IList>)VendasPostadas.relatorio<RelTransferenciaUI>;
            var hoje = new DateRangeVr(DateTime.Today, DateTime.Today);
            // Summary by branch: a single line for the origin–destination pair, counting 1
            // transfer.
            Assert.Equal(new[] { (origem.Codigo, destino.Codigo, 1) }, VendasPostadas.linhas(rel(new RelTransferenciaFilialResumidoParameter(Login.get.copyFilial, hoje)),
                (RelTransferenciasPorFilialResumido i) => (i.Filial_Origem, i.Filial_Destino, i.QtdeTransferencias)));
            // Product statement: CAFE with the 3 units moved.
            Assert.Equal(new[] { (cafe.Codigo, 3m) }, VendasPostadas.linhas(rel(new RelTransferenciaExtratoProdutoParameter(Login.get.copyFilial, hoje)), (RelTransferenciaExtratoProdutos i) => (i.Produto__Codigo, i.Qtde)));
            // The detailed kind gives exactly one line for the single transfer.
            Assert.Single(rel(new RelTransferenciaDetalhadaParameter(Login.get.copyFilial, hoje)));
            var ontem = new DateRangeVr(DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1));
            // Yesterday holds no transfer, because the transfer's Data is now.
            Assert.Empty(rel(new RelTransferenciaFilialResumidoParameter(Login.get.copyFilial, ontem)));
            Assert.Empty(rel(new RelTransferenciaExtratoProdutoParameter(Login.get.copyFilial, ontem)));
        }
    }
}
