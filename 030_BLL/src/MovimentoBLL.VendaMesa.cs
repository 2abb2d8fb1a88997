using System;
using System.Collections.Generic;
using System.Linq;
using DALCore.Databases;
using Entity;
using Entity.Configs;
using Entity.Models.View.FuncionarioViewModels;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    /// <summary>
    /// The Gourmet's sale at the table: closing and receiving it (also of a split table), its
    /// commission and cover charge, the customer's earlier order imported again and the
    /// reversal with a cancellation reason.
    /// </summary>
    public partial class MovimentoBLL
    {
        /// <summary>A table's sale can be closed while it is not posted, merged into another table or cancelled.</summary>
        public static void isValidFechamento(Movimento movimento) => validMovimentoEfetivadoOuMesclado(movimento);

        /// <summary>The checks efetivarSaida makes before it writes anything.</summary>
        public static void isValidEfetivar(Movimento movimento, Movimento_Financeiro.TIPO tipoTroco, bool validarAdministradora)
        {
            if (movimento.isEfetivado() && !movimento.Desefetivado) throw new ExceptionFP("Movimento já efetivado.");
            if (movimento.Operacao.Financeiro && movimento.getValorRestanteVenda.isGreaterThanZero())
                throw new ExceptionFP("Existem valores pendentes a receber");
            if (validarAdministradora && movimento.hasCartaoSemAdministradoraOuTefSemProcessamento())
                throw new ExceptionFP("Existem pagamentos em cartão sem administradora ou com TEF não processado.");
        }

        /// <summary>
        /// Posts the received sale and closes its table. With the table split, the chosen items
        /// go first to their own movement (when not yet confirmed), which is the one posted; the
        /// rest of the table is reloaded into selObject.
        /// </summary>
        public static void concluiRecebimentoGourmetTransaction(Movimento movimento, ref Movimento movDesmembrado, ref Movimento selObject, List<Guid> linhasADesmembrar,
            bool desmembramentoMesaAtivo, bool trocoEmCredito, bool verificarEstoque)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (desmembramentoMesaAtivo)
                {
                    if (movDesmembrado.ProdutosOnlyEntradaSaida.isEmpty()) movDesmembrado = desmembraMesa(selObject, movDesmembrado, linhasADesmembrar);
                    movimento = movDesmembrado;
                }
                var tipoTroco = trocoEmCredito ? Movimento_Financeiro.TIPO.GERAR_CREDITO : Movimento_Financeiro.TIPO.TROCO;
                setTipoTroco(movimento, tipoTroco);
                efetivarSaida(movimento, tipoTroco, verificarEstoque);
                if (desmembramentoMesaAtivo)
                {
                    // The table stays open with the rest of its items: only the split part's record closes.
                    movimento.Movimento_Mesa.Data_Fechamento = DateTime.Now;
                    movimento.Movimento_Mesa.StatusMesa = Movimento_Mesa.STATUS_MESA.Fechado.toInt();
                    Movimento_MesaBLL.save(movimento.Movimento_Mesa, validMesa: false);
                }
                else if (movimento.Movimento_Mesa.Ide.isNotEmpty()) Movimento_MesaBLL.fechar(movimento.Movimento_Mesa);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
            if (desmembramentoMesaAtivo) selObject = get(selObject.Ide);
        }

        /// <summary>Moves the chosen items (their split quantity) of the table to a movement of their own on the same table.</summary>
        public static void confirmaDesmembramentoMesa(ref Movimento movimento, ref Movimento movDesmembrado, List<Guid> linhasADesmembrar)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                movDesmembrado = desmembraMesa(movimento, movDesmembrado, linhasADesmembrar);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// As Movimento_MesaBLL.moverItens does for a free table: the split movement takes the
        /// header of the table's movement (and keeps the payments it already holds), a whole item
        /// moves with its related items (and its KDS line) and is cancelled at the source, a part of
        /// one is split (each part with a KDS line in the status of the first).
        /// </summary>
        private static Movimento desmembraMesa(Movimento origem, Movimento desmembrado, List<Guid> linhasADesmembrar)
        {
            var itens = origem.ProdutosOnlyEntradaSaida.Where(i => linhasADesmembrar.Contains(i.Ide) && i.qtdeDesmembrado.isGreaterThanZero()).ToList();
            if (itens.isEmpty()) throw new ExceptionFP("Selecione o(s) item(ns) para o desmembramento");

            var destino = (Movimento)origem.Clone();
            destino.Ide = desmembrado.Ide.isNotEmpty() ? desmembrado.Ide : Guid.NewGuid();
            destino.Sequencia = 0;
            destino.Produtos = new List<Movimento_Produto>();
            destino.Financeiro = desmembrado.Financeiro;
            destino.Movimento_Mesa.Ide = Guid.NewGuid();
            destino.Movimento_Mesa.Data_Abertura = DateTime.Now;

            foreach (var item in itens)
            {
                if (item.Qtde.Equals(item.qtdeDesmembrado))
                {
                    MovimentoProdutoKdsBLL.repetirOrDesmembrarProduto(destino, origem, Movimento_ProdutoBLL.createMovProdWithRelacionados(item, origem, destino), item.Ide, true);
                    cancelaItem(origem, item, Login.get.User, null, true, Movimento_Produto.TIPO.ItemMovido);
                }
                else
                {
                    decimal qtde = item.Qtde, qtdeDesmembrado = item.qtdeDesmembrado;
                    item.Qtde = qtdeDesmembrado;
                    item.recalculaValoresByNewQtde(item.Qtde, qtde);
                    MovimentoProdutoKdsBLL.repetirOrDesmembrarProduto(null, destino, Movimento_ProdutoBLL.createMovProdWithRelacionados(item, origem, destino), item.Ide, true);
                    item.Qtde = qtde - qtdeDesmembrado;
                    item.recalculaValoresByNewQtde(item.Qtde, qtdeDesmembrado);
                    Movimento_ProdutoBLL.regeraInsumos(origem, item);
                    if (item.Impressao_Data.isNotDefaultDate()) MovimentoProdutoKdsBLL.lancaItemKds(origem, item, TIPO_IMPRESSAO_ITEM.NOVO, true);
                }
                item.qtdeDesmembrado = decimal.Zero;
            }

            origem.recalculeLinhas_Produtos();
            destino.recalculeLinhas_Produtos();
            origem.calcTotais();
            destino.calcTotais();
            save(origem, validMesa: true);
            save(destino, verificarEstoque: false);
            return destino;
        }

        /// <summary>Changes the customer of the table's sale (not of a split part), saved when asked.</summary>
        public static Movimento changeClienteMovimentoGourmetWithoutDesmembramentoAtivo(Movimento movimento, Cli_For cliente, bool salvar) =>
            changeClienteMovimento(movimento, cliente, Login.get.Gourmet.VerificarEstoque, salvar);

        /// <summary>Takes the commission off every item of the sale in memory (the split part of a table).</summary>
        public static void cancelarComissoes(Movimento movimento) => setComissaoItens(movimento, decimal.Zero);

        /// <summary>
        /// The commission typed for the sale, shared among its items by their net value (the
        /// rounding rest on the item of highest value) and no longer recalculated, then saved.
        /// </summary>
        public static void alterarComissao(Movimento movimento, decimal valorFinal, decimal valorComissao)
        {
            validMovimentoEfetivadoOuMesclado(movimento);
            setComissaoItens(movimento, valorComissao);
            saveTransaction(movimento, validarEstoque: false);
        }

        private static void setComissaoItens(Movimento movimento, decimal valorComissao)
        {
            var itens = movimento.ProdutosOnlyEntradaSaida.Where(i => i.isSaida()).ToList();
            decimal baseComissao = itens.Sum(i => i.getValorTotalMenosDesconto);
            foreach (var item in itens)
            {
                item.Calcula_Comissao = false;
                item.SomaComissao = movimento.Operacao.TotalSomaComissao;
                item.ComissaoVendedor2 = decimal.Zero;
                item.Comissao = baseComissao.isZero() ? decimal.Zero : (valorComissao * item.getValorTotalMenosDesconto / baseComissao).getRound();
            }
            var maior = itens.OrderByDescending(i => i.Valor_Total).FirstOrDefault();
            if (maior != null) maior.Comissao += valorComissao - itens.Sum(i => i.Comissao);
            foreach (var item in itens)
                item.Valor_Final = item.getTotal_Com_Impostos + (item.SomaComissao ? item.Comissao : decimal.Zero);
            movimento.calcTotais();
        }

        /// <summary>
        /// The cover charge launched on the table's sale, when it has none yet: one per table or
        /// one per person, as the branch charges it (as Movimento_MesaBLL.setupCouvert does).
        /// </summary>
        public static void addCouvertInMovimento(Movimento movimento, TabelaPreco tabela)
        {
            if (movimento.ProdutosOnlyEntradaSaida.Any(i => i.Produto.Produto_Couvert)) return;
            decimal qtde = Login.get.Gourmet.Tipo_Cobranca_Couvert.Equals(Gourmet_Config.TIPO_COBRANCA_COUVERT.PorMesa.toInt()) ? decimal.One : movimento.Movimento_Mesa.Qtde_Pessoas;
            var item = addOutgoingItem(movimento, Login.get.Gourmet.Produto_Couvert_AtivoObj, Login.get.Garcom, qtde, tabela,
                Saida_Config.TIPO_LANCA_ITEM.Lancado.toStringDescription(), produtoCouvert: true, movimentoAcertoEmprestimoVendedor: Login.get.Vendedor2);
            saveLight(movimento, item);
        }

        /// <summary>Moves the stock of every item of the movement (the arguments as Estoque_AtualBLL.inventoryAdjustment takes them).</summary>
        public static void inventoryAdjustmentProdutos(Movimento movimento, bool verificarEstoque, bool saida, bool efetivar, bool estorno, bool skipValidation)
        {
            foreach (var item in movimento.ProdutosOnlyEntradaSaida)
                Estoque_AtualBLL.inventoryAdjustment(movimento, item, verificarEstoque, saida, efetivar, estorno, skipValidation);
        }

        /// <summary>
        /// The items chosen of the customer's earlier orders launched again on the table's sale
        /// at today's prices, with their add-ons and combinations; a table not yet open is opened
        /// for the customer first. A refused import leaves the sale as it was.
        /// </summary>
        public static void importPedidoClienteTransaction(Movimento movimento, List<Movimento_Produto> itens, Funcionario vendedor, Cli_For cliente, Mesa mesa, FuncionarioForComissaoViewModel vendedor2)
        {
            if (itens.isEmpty()) throw new ExceptionFP("Selecione os itens do pedido a importar.");
            var antes = (movimento.Ide, movimento.Movimento_Mesa, movimento.Cli_For, movimento.TabelaPreco, movimento.SenhaPedido, movimento.Produtos.ToList());
            try
            {
                DbHelper.instance.BeginTransaction();
                if (movimento.Ide.isEmpty())
                {
                    movimento.Tipo = Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription();
                    movimento.Filial = Login.get.copyFilial;
                    movimento.Vendedor = vendedor;
                    movimento.Vendedor2 = vendedor2 ?? new FuncionarioForComissaoViewModel();
                    movimento.Cli_For = cliente;
                    movimento.Operacao = Login.get.Gourmet.OperacaoPadraoObj;
                    movimento.TabelaPreco = cliente.Tabela_Obrigatoria.Ide.isNotEmpty() ? cliente.Tabela_Obrigatoria : Login.get.Gourmet.TabelaPadraoObj;
                    movimento.Tipo_Operacao = Login.get.Gourmet.OperacaoPadraoObj.Tipo;
                    movimento.SenhaPedido = Movimento_MesaBLL.gerarSenhaPedido();
                    Movimento_MesaBLL.abrirMovimentoMesa(mesa, Login.get.Filial, movimento, 1, verifEstoque: false, permiteMovimentoSemProduto: true);
                }
                // Each add-on with its own live add-ons under its copy, at every level, as ordered.
                void incluiAdicionais(List<Movimento_Produto> adicionais, Movimento_Produto principal)
                {
                    foreach (var adicional in adicionais)
                    {
                        var copia = Movimento_MesaBLL.criaMovimentoProdutoAdicional(adicional.Produto, principal.Ide, adicional.Adicional__Tipo,
                            vendedor, movimento, movimento.TabelaPreco, adicional.Qtde, observacao: adicional.Complemento);
                        Movimento_ProdutoBLL.incluirAdicional(movimento, principal, copia);
                        incluiAdicionais(adicional.AdicionaisNaoCancelados, copia);
                    }
                }
                foreach (var item in itens)
                {
                    // A product sold by price takes a value (addOutgoingItem): the earlier order's quantity at the table's price.
                    Movimento_ProdutoBLL.carregaObjsProdutos(item.Produto);
                    var novo = addOutgoingItem(movimento, item.Produto, vendedor, item.Qtde, movimento.TabelaPreco, Saida_Config.TIPO_LANCA_ITEM.Lancado.toStringDescription(),
                        observacao: item.Complemento, movimentoAcertoEmprestimoVendedor: vendedor2,
                        valorFinal: item.Produto.Venda_Por_Preco ? item.Qtde * item.Produto.getPrecoTabela(movimento.TabelaPreco) : 0);
                    incluiAdicionais(item.Adicionais, novo);
                    foreach (var combinado in item.Combinacoes)
                    {
                        var parte = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(combinado.Produto, novo, movimento, vendedor, movimento.TabelaPreco, combinado.Complemento);
                        Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, novo, parte, ignorarQtdeMaxima: true);
                        incluiAdicionais(combinado.AdicionaisNaoCancelados, parte);
                    }
                    // A combination priced by its parts, as launched (incluirCombinadoOuKit).
                    Movimento_ProdutoBLL.precificaCombinacao(movimento, novo);
                }
                save(movimento, verificarEstoque: Login.get.Gourmet.VerificarEstoque);
                DbHelper.instance.Commit();
            }
            catch
            {
                DbHelper.instance.Rollback();
                (movimento.Ide, movimento.Movimento_Mesa, movimento.Cli_For, movimento.TabelaPreco, movimento.SenhaPedido, movimento.Produtos) = antes;
                throw;
            }
        }

        /// <summary>
        /// Reverses each sale in its own transaction with the cancellation reason recorded; the
        /// permission was asked (or released) on the screen. The first failure stops the rest.
        /// </summary>
        public static void desefetivaSaidasWithMotivoCancelamento(List<Movimento> movimentos, MotivoCancelamento motivo)
        {
            foreach (var movimento in movimentos)
            {
                try
                {
                    DbHelper.instance.BeginTransaction();
                    desefetivar(movimento, null, true);
                    // A delivery order is cancelled as desefetivarSaidaTransaction cancels it (an iFood one as before).
                    if (movimento.isDelivery() && !movimento.isIfood() && !movimento.isDeliveryIfood()) DeliveryBLL.cancelaDeliverySemCancelarTaxa(movimento, true);
                    movimento.MotivoCancelamento__Ide = motivo.Ide;
                    movimento.MotivoCancelamento__Codigo = motivo.Codigo;
                    MotivoCancelamentoBLL.updateMotivoCancelamentoForMovimento(movimento);
                    DbHelper.instance.Commit();
                }
                catch
                {
                    DbHelper.instance.Rollback();
                    throw;
                }
            }
        }
    }
}
