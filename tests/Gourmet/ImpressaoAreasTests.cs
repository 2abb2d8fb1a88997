using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using BLL;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Util.Extensions;
using Xunit;

namespace Tests.Gourmet
{
    /// <summary>
    /// The kitchen tickets of the Gourmet's print areas COZINHA (the dish) and BAR (the drink),
    /// each with its printer, as the Gourmet's settings list them (AreasImpressao).
    /// </summary>
    [Collection("ArqID.txt")]
    public class ImpressaoAreasTests
    {
        static readonly BindingFlags todos = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        /// <summary>Each area saved with its products, and its printer named as the area.</summary>
        internal static void areas(params (string nome, Produto[] produtos)[] areas)
        {
            Login.get.Gourmet.AreasImpressao = new List<AreaImpressaoSaidaConfig>();
            foreach (var (nome, produtos) in areas)
            {
                var area = new Area_Impressao { Codigo = Livre.codigo("Area_Impressao", 1, 9999), Nome = nome };
                Area_ImpressaoBLL.save(area);
                foreach (var p in produtos)
                {
                    p.Area_Impressao = area;
                    new global::DAL.ProdutoDAL().save(p);
                }
                Login.get.Gourmet.AreasImpressao.Add(new AreaImpressaoSaidaConfig { AreaImpressao__Ide = area.Ide, AreaImpressao__Nome = nome, PrinterName = nome });
            }
        }

        /// <summary>Mono's print jobs, each noted with its printer and the lines TicketBLL enumerates on it (its banners).</summary>
        class Trabalhos : Hashtable
        {
            public readonly List<(string impressora, List<Linha> linhas)> lista = new List<(string, List<Linha>)>();

            public override void Add(object key, object value)
            {
                var linhas = new List<Linha>();
                typeof(TicketBLL).GetField("listLinhas", todos).SetValue(null, linhas);
                lista.Add((((PrinterSettings)value.GetType().GetField("settings").GetValue(value)).PrinterName, linhas));
                base.Add(key, value);
            }
        }

        /// <summary>
        /// The tickets printed by passo, as (printer, banners): the areas' printers made known to
        /// Mono's printing (it has none here), TicketBLL in its enumerating mode.
        /// </summary>
        internal static List<(string impressora, string banners)> tickets(Action passo)
        {
            var servico = typeof(PrintDocument).Assembly.GetType("System.Drawing.Printing.PrintingServicesUnix");
            var impressora = typeof(PrintDocument).Assembly.GetType("System.Drawing.Printing.SysPrn+Printer");
            var instaladas = (Hashtable)servico.GetField("installed_printers", todos).GetValue(null);
            foreach (var area in Login.get.Gourmet.AreasImpressao)
            {
                var p = Activator.CreateInstance(impressora, todos, null, new object[] { "", "", "", "" }, null);
                impressora.GetField("Settings").SetValue(p, new PrinterSettings());
                instaladas[area.PrinterName] = p;
            }
            var docs = servico.GetField("doc_info", todos);
            var antes = docs.GetValue(null);
            var trabalhos = new Trabalhos();
            docs.SetValue(null, trabalhos);
            var modo = typeof(TicketBLL).GetField("Mode", todos);
            modo.SetValue(null, Enum.Parse(modo.FieldType, "ENUMERATOR"));
            try { passo(); }
            finally
            {
                modo.SetValue(null, Enum.Parse(modo.FieldType, "IMPRESSAO"));
                docs.SetValue(null, antes);
                Login.get.Gourmet.AreasImpressao.ForEach(i => instaladas.Remove(i.PrinterName));
            }
            return trabalhos.lista.Select(i => (i.impressora, string.Join("|", i.linhas.Select(j => j.Conteudo).Where(j => j.StartsWith("***"))))).ToList();
        }

        static GourmetLoja gourmet()
        {
            var loja = new GourmetLoja();
            areas(("COZINHA", new[] { loja.Prato }), ("BAR", new[] { loja.Bebida }));
            return loja;
        }

        /// <summary>
        /// A table of PRATO x2 and BEBIDA sent to the areas; "Reimprimir Mesa Cozinha"
        /// (VendaRapidaUIOpcoesMesaView.btnImprimirItensMesa_Click: the table read again, then
        /// reprinted) sends each area its sent line again as a reprint, and closing the table
        /// unposted (Venda_RapidaUI.fechaMesaNaoEfetivada) sends each area its line as cancelled.
        /// </summary>
        [Fact]
        public void the_tables_reprint_and_its_unposted_close_send_each_area_its_sent_lines()
        {
            var loja = gourmet();
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 2, qtdeBebida: 1);
            Assert.Equal(new[] { ("COZINHA", ""), ("BAR", "") }, tickets(() => MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(mov, Login.get.Gourmet.AreasImpressao, false, true)));

            mov = MovimentoBLL.getAndValidMovimento(mov.Ide, true);
            var reimpressos = tickets(() => MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(mov, Login.get.Gourmet.AreasImpressao, false, true, true));
            var cancelados = tickets(() => Movimento_MesaBLL.fechaMesaNaoEfetivadaTransaction(mov, Login.get.User, Login.get.Gourmet.AreasImpressao));

            Assert.Equal(new[] { ("COZINHA", "*** REIMPRESSÃO ***"), ("BAR", "*** REIMPRESSÃO ***") }, reimpressos);
            Assert.Equal(new[] { ("COZINHA", "*** CANCELAMENTO DE ITEM ***|*** REIMPRESSÃO ***"), ("BAR", "*** CANCELAMENTO DE ITEM ***|*** REIMPRESSÃO ***") }, cancelados);
        }

        /// <summary>
        /// Under "Ao incluir o item" a COMBO kit of ARROZ and FEIJAO launched on a table prints
        /// nothing until its item screen closes with its parts chosen
        /// (principal.beforeCloseItemValidQuantidadeMinimaAdicionaisParaLancarKit), then prints once.
        /// </summary>
        [Fact]
        public void a_kit_under_ao_incluir_o_item_prints_when_its_parts_are_chosen()
        {
            var loja = gourmet();
            Login.get.Gourmet.ImprimeItemAuto = TipoImpressaoAutomaticaItem.AoIncluirItem.toInt();
            var arroz = loja.produto("ARROZ", 5.00m);
            var feijao = loja.produto("FEIJAO", 5.00m);
            var combo = loja.kit("COMBO", arroz, feijao);
            combo.Area_Impressao = loja.Prato.Area_Impressao;
            new global::DAL.ProdutoDAL().save(combo);

            Movimento mov = null;
            var noLancamento = tickets(() => mov = loja.mesaDeKits(combo, 1, arroz, feijao));
            var aoEscolher = tickets(() => MovimentoBLL.verificaNecessidadeDeImpressaoAposSelecaoDeItem(mov, mov.ProdutosOnlyEntradaSaida[0]));

            Assert.Empty(noLancamento);
            Assert.Equal(new[] { ("COZINHA", "") }, aoEscolher);
        }

        /// <summary>
        /// A table sent with the KDS on: its dish's KDS line set ready on the kitchen monitor
        /// (MovimentoProdutoKdsBLL.setPronto) saves again and reads ready.
        /// </summary>
        [Fact]
        public void a_kds_line_saves_again_and_reads_ready()
        {
            var loja = gourmet();
            Login.get.Gourmet.ModoKds = true;
            var mov = loja.abrirMesa(loja.mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            tickets(() => MovimentoBLL.imprimeMovimentoNasAreasDeImpressaoAndLancaKds(mov, Login.get.Gourmet.AreasImpressao, false, true));
            var prato = mov.ProdutosOnlyEntradaSaida.Single(i => i.Produto.Ide.Equals(loja.Prato.Ide));

            MovimentoProdutoKdsBLL.setPronto(MovimentoProdutoKdsBLL.get(prato.Ide));

            Assert.Equal(1, MovimentoProdutoKdsBLL.get(prato.Ide, false).StatusProduto);
        }
    }
}
