using System;
using System.Collections.Generic;
using System.Linq;
using BLL;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Util.Extensions;
using Xunit;
using IMPRESSAO = Entity.Enumerators.TipoImpressaoAutomaticaMovimento;

namespace Tests.Gourmet
{
    /// <summary>
    /// The names the Gourmet's branches test stand for the values their settings
    /// combos (Gourmet_ConfigUI: fillByEnum, no blank item), tables, saves and lists hold.
    /// </summary>
    [Collection("ArqID.txt")]
    public class ConfiguracaoValoresTests
    {
        /// <summary>The settings combo as Gourmet_ConfigUI fills it (fillByEnum(false, false, false)): each item's text and value.</summary>
        static Dictionary<string, int> combo<T>() where T : struct, IConvertible
        {
            var itens = EnumExtends<T>.getRangeItemComboBoxByEnum(false, false);
            Assert.DoesNotContain(itens, i => string.IsNullOrEmpty(i.Text));
            return itens.ToDictionary(i => i.Text, i => int.Parse(i.Value));
        }

        /// <summary>"Solicitar valor" is what CadastrarClienteUI asks the fee for (VALOR), as principal does (DigitarValor).</summary>
        [Fact]
        public void a_new_customers_delivery_asks_the_fee_under_solicitar_valor()
        {
            Assert.Equal(Gourmet_Config.COBRANCA_TAXA_ENTREGA.VALOR.toInt(), combo<Gourmet_Config.COBRANCA_TAXA_ENTREGA>()["Solicitar valor"]);
        }

        /// <summary>"Retornar para tela de novo pedido" is the receipt's branch that opens the new-order search.</summary>
        [Fact]
        public void the_new_order_setting_reaches_the_receipts_new_order_branch()
        {
            Assert.Equal(Gourmet_Config.APOS_EFETIVAR.RESERVA_ORIGINAL.toInt(), combo<Gourmet_Config.APOS_EFETIVAR>()["Retornar para tela de novo pedido"]);
        }

        /// <summary>
        /// A category's product tiles (Venda_RapidaUI.viewFamilia... -> listByProduto) carry the dish's name and price;
        /// as a combo's parts (carregaCombinacoesOrKit: kits and combos hidden) the plain dish is listed once.
        /// </summary>
        [Fact]
        public void a_categorys_product_tile_shows_its_name_and_price()
        {
            var loja = new GourmetLoja();
            Login.get.Gourmet.Exibe_Preco_Produtos_Nos_Tiles = true;
            var classificacao = new Classificacao_Mercadologica { Classe = new Classe { Codigo = Livre.codigo("Classes", 100000, 800000), Nome = "LANCHES" } };
            Classificacao_MercadologicaBLL.save(ref classificacao);
            var lanche = new Produto { Ide = Guid.NewGuid(), Codigo = Livre.codigo("Produto", 7000000, 999999).ToString(), Nome = "X-BURGER", Classificacao_Mercadologica = classificacao,
                Foto__RelacionadoIde = Guid.NewGuid(), Unidade = new UnidadeMedida { Ide = Guid.NewGuid() }, ClasseImposto = new ClasseImposto { Ide = Guid.NewGuid() } };
            lanche.Precos = new List<ProdutoPreco> { new ProdutoPreco { Ide = Guid.NewGuid(), Produto__Ide = lanche.Ide, Produto__Codigo = lanche.Codigo, TabelaPreco = loja.Tabela, Preco = 18.00m } };
            ProdutoBLL.saveTransaction(lanche);
            var foto = new Foto { Ide = Guid.NewGuid(), RelacionadoIde = lanche.Foto__RelacionadoIde, Tabela__Ide = lanche.Ide, Tabela = (int)TipoTabela.PRODUTO, Principal = true };
            foto.setImagem(new byte[] { 1, 2, 3 });
            FotoBLL.save(foto);

            var tile = Assert.Single(Classificacao_MercadologicaBLL.listByProduto(classificacao.Ide, loja.Tabela.Ide));

            Assert.Equal(("X-BURGER", true, 18.00m), (tile.Nome, tile.showPreco, tile.produtoPreco__Preco));
            Assert.Equal("X-BURGER", Assert.Single(Classificacao_MercadologicaBLL.listByProduto(classificacao.Ide, loja.Tabela.Ide, true)).Nome);
        }

        /// <summary>
        /// Each automatic print setting after a receipt (RecebimentoUI.callFinalizacaoMovimento's
        /// lists: ticket, NFC-e, then CF-e when no NFC-e) prints and sends what it names; the delivery
        /// monitor's pair is the NFC-e and CF-e settings principal.sendDfeFromMovimentos tests.
        /// </summary>
        [Fact]
        public void each_automatic_print_setting_prints_and_sends_what_it_names()
        {
            int[] ticket = { IMPRESSAO.NFCE_69.toInt(), IMPRESSAO.NFCE_SAT_NFCE_69.toInt(), IMPRESSAO.MAXI_PRINT_NFCE_MAXI_69.toInt() };
            int[] nfce = { IMPRESSAO.CFE_SAT_59.toInt(), IMPRESSAO.NFCE_SAT_NFCE_69.toInt() };
            int[] cfe = { IMPRESSAO.MAXI_PRINT_NFCE_MAXI_65.toInt(), IMPRESSAO.MAXI_PRINT_NFCE_MAXI_69.toInt() };

            var feito = combo<IMPRESSAO>().ToDictionary(i => i.Key, i => (ticket.Contains(i.Value), nfce.Contains(i.Value), !nfce.Contains(i.Value) && cfe.Contains(i.Value)));

            Assert.Equal(new Dictionary<string, (bool, bool, bool)>
            {
                ["Não imprimir"] = (false, false, false), ["Ticket"] = (true, false, false), ["NFCe"] = (false, true, false),
                ["CFe"] = (false, false, true), ["Ticket + NFCe"] = (true, true, false), ["Ticket + CFe"] = (true, false, true)
            }, feito);
            Assert.Equal((IMPRESSAO.Nfce, IMPRESSAO.Cfe), (IMPRESSAO.APOS_CONFIRMAR_PDV, IMPRESSAO.APOS_INTEGRAR));
        }

        /// <summary>The receipt's kitchen/KDS step runs for "Ao fechar pedido ou sair da mesa", the option that prints on closing (verificaNecessidadeDeImpressaoAoSairDaMesa).</summary>
        [Fact]
        public void the_receipts_kitchen_step_runs_for_printing_on_closing()
        {
            Assert.Equal(TipoImpressaoAutomaticaItem.IMPRIME_COZINHA_BALCAO_LANCA_KDS_61.toInt(), combo<TipoImpressaoAutomaticaItem>()["Ao fechar pedido ou sair da mesa"]);
        }

        /// <summary>
        /// The default table type combo (fillFrom_TIPO_MESA, no ENTREGADOR) offers no blank item.
        /// </summary>
        [Fact]
        public void the_table_type_combo_has_no_blank_item() =>
            Assert.All(Enum.GetValues(typeof(Mesa.TIPO_MESA)).Cast<Mesa.TIPO_MESA>().Where(i => i != Mesa.TIPO_MESA.ENTREGADOR), i => Assert.NotEmpty(i.toStringDescription()));

        /// <summary>
        /// "Receber" (callReceberVenda's save, then RecebimentoUI's payment and conclusion) on a
        /// station in bridge mode leaves the posted sale's NFC-e free to go (SaidaUI_EnviarNFe: isValidNF's release check).
        /// </summary>
        [Fact]
        public void receber_on_a_bridge_station_lets_the_station_send_its_nfce()
        {
            var loja = new GourmetLoja();
            var mov = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            MovimentoBLL.save(mov, true, false, true, Movimento.LIBERAR_MOVIMENTO.LIBERA_SAIDA, true, false, true, true, true, true, false, false);
            MovimentoBLL.efetuaPagamento(mov, Movimento_Financeiro.TIPO.RECEBIMENTO, false, false, false, loja.Dinheiro, mov.Total_Final, true, 0, false, false);
            var movDesmembrado = new Movimento();
            MovimentoBLL.concluiRecebimentoGourmetTransaction(mov, ref movDesmembrado, ref mov, new List<Guid>(), false, false, Login.get.Gourmet.VerificarEstoque);

            var venda = MovimentoBLL.get(mov.Ide);
            venda.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
            Login.get.ModoBridge = true;
            try { Assert.NotEqual("Necessário cancelar a liberação no servidor para poder enviar a nota", Record.Exception(() => venda.isValidNF())?.Message); }
            finally { Login.get.ModoBridge = false; }
        }

        /// <summary>
        /// After a receipt "Retornar para tela de mesas" (RecebimentoUI's VOLTAR_TELA_MESA) opens Mesa_View,
        /// whose tabs branch (APOS_EFETIVAR_CHAMA_TELA_MESAS_COMANDAS) is "Retornar para tela de comandas"'s: the tables show.
        /// </summary>
        [Fact]
        public void after_a_receipt_the_tables_setting_shows_the_tables()
        {
            var itens = combo<Gourmet_Config.APOS_EFETIVAR>();
            Assert.Equal((Gourmet_Config.APOS_EFETIVAR.VOLTAR_TELA_MESA.toInt(), Gourmet_Config.APOS_EFETIVAR.APOS_EFETIVAR_CHAMA_TELA_MESAS_COMANDAS.toInt()),
                (itens["Retornar para tela de mesas"], itens["Retornar para tela de comandas"]));
        }

        /// <summary>A delivery order settled ("Baixar" writes Entregue) is listed under "Pedidos salvos" (SALVOS query, SALVO filter).</summary>
        [Fact]
        public void a_settled_delivery_order_is_listed_under_saved_orders()
        {
            var loja = new GourmetLoja();
            var mov = loja.abrirMesa(new Mesa(), pessoas: 1, qtdePrato: 1, qtdeBebida: 1);
            MovimentoBLL.setMovimentoAsDeliveryTransaction(mov, Gourmet_Config.COBRANCA_TAXA_ENTREGA.FIXA, 0);
            // What "Baixar" (efetivarDeliveryTransaction) writes once the order is posted.
            MovimentoBLL.updateDeliveryStatus(mov, Movimento_Delivery_Status.DELIVERY_STATUS.Entregue);

            var salvos = MovimentoBLL.listPedidosEmEsperaAsync(false, false, Movimento_Delivery_Status.FILTRO_QUERY.SALVOS).Result.Where(i => i.Delivery_Status.Equals(Movimento_Delivery_Status.DELIVERY_STATUS.SALVO.toInt()));

            Assert.Contains(salvos, i => i.Ide.Equals(mov.Ide));
        }
    }
}
