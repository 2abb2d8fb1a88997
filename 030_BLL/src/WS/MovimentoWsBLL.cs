/*
 * Serves the handheld client's table and order sales (movimentos). It looks sales up, adds items,
 * add-ons and combos, cancels items, moves tables in and out of checking (conferência), prints
 * tickets and NFC-e, confirms or reverses a sale, lists sales and cancels an NFC-e. Most public
 * methods first check the client token with Usuarios_Ativos_LogBLL.validTokenDroid, and many also
 * require a logged user; the work is then handed to other BLL classes. Each returns a
 * MovimentoResponseWs built from the same token, carrying a sale, an item, or flags that tell the
 * client what input is still needed. Configuration and session values are read from and written to
 * the shared static Login.get object. Some methods chain: repetirItem and alterarQtdeProduto end
 * by calling printItemAfterSelecao, and several methods share the private
 * getMovimentoOrMovimentoMesa and setConferencia helpers.
 */
using ApiWs.Responses;
using BLL.Configs;
using Entity;
using Entity.Parameter;
using Entity.Enumerators;
using Util.Extensions;
using Util;
using System;
using System.Linq;
using Util.Exceptions;
using System.Collections.Generic;
using ConstantManager;
using Entity.Models.View;
using System.Web;
using BLL.NFe.XML;
using Entity.Models.View.FuncionarioViewModels;
using Entity.Models;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;
using FinanceiroContaEnumerators = Entity.Enumerators.FinanceiroContaEnumerators;

namespace BLL.WS
{
    /// <summary>
    /// Holds only static methods and has no fields of its own; anything that lives between calls is
    /// kept in Login.get.
    /// </summary>
    public class MovimentoWsBLL
    {
        /// <summary>
        /// Resolves the table number, loads its open sale through getMovimentoOrMovimentoMesa, and
        /// reports whether the client must still say where a comanda is located.
        /// </summary>
        public static MovimentoResponseWs getMovimentoByMesaWS(ParameterWS paramWS, int numeroMesa)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            var obj = new MovimentoResponseWs(paramWS.Token);

            var mesa = MesaBLL.getAndValidMesa(numeroMesa);

            obj = getMovimentoOrMovimentoMesa(obj, mesa);
            // True only when all three hold. Example: Obriga_Associar_Mesa is on, the number
            // belongs to a comanda, and Mesa_Associada__Ide is empty, so the client has to ask for
            // the table. This reads obj.Movimento.Movimento_Mesa, which the helper call above
            // filled in.
            obj.ObrigaInformarLocalizacaoDaComanda = Login.get.Gourmet.Obriga_Associar_Mesa && obj.Movimento.Movimento_Mesa.Mesa.isComanda() && obj.Movimento.Movimento_Mesa.Mesa_Associada__Ide.isEmpty();

            return obj;
        }
        /// <summary>
        /// Loads a sale by its Guid and accepts only an outgoing sale (saída). An empty Guid is
        /// rejected before any lookup.
        /// </summary>
        public static MovimentoResponseWs getMovimentoByIdeWS(ParameterWS paramWS, Guid ide)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            if (ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o movimento selecionado.");

            var obj = new MovimentoResponseWs(paramWS.Token);
            var movimento = MovimentoBLL.get(ide);
            // The emission model is set to NFC-e before the saída check and before Dados_NFe is
            // read below, so that read is made with NFC-e as the model.
            movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
            if (movimento.isNotSaida())
                throw new ExceptionFP("Movimento não corresponde a uma saída.");

            obj.Movimento = movimento;
            // NFCe holds Dados_NFe only when that data is an NFC-e. Otherwise it gets a new empty
            // Movimento_NFe, so the client never receives a null NFCe.
            obj.Movimento.NFCe = movimento.Dados_NFe.isNfce() ? movimento.Dados_NFe : new Movimento_NFe();

            return obj;
        }
        /// <summary>
        /// Loads a sale by its sequence number within the logged filial (Login.get.Filial.Codigo).
        /// A sequence of zero or less is rejected before the lookup.
        /// </summary>
        public static MovimentoResponseWs getMovimentoBySequenciaWS(ParameterWS paramWS, int sequencia)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            if (sequencia.isLessThanEqualToZero())
                throw new ExceptionFP("Não foi possível identificar o movimento selecionado.");

            var obj = new MovimentoResponseWs(paramWS.Token);

            var movimento = MovimentoBLL.get(Login.get.Filial.Codigo, sequencia);
            if (movimento.isNotSaida())
                throw new ExceptionFP("Movimento não corresponde a uma saída.");

            obj.Movimento = movimento;
            return obj;
        }

        /// <summary>
        /// Opens a table or order and launches its first item. A table number of zero means an
        /// order with no table. Defaults (price table, client, operation) come from the Gourmet
        /// configuration. The if/else chain below has three exits: flag that a location is needed,
        /// flag that a people count is needed, or launch the item after a permission check. Only
        /// the last one writes anything to the sale.
        /// </summary>
        public static MovimentoResponseWs addPrimeiroItemWS(int numeroMesa, string codProduto, Guid ideVendedor, decimal qtde, decimal valorEtiqueta, int qtdePessoasNaMesa, int numeroMesaAssociada, ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();

            // A positive label value forces quantity 1. Example: qtde 3 with valorEtiqueta 12.50
            // becomes qtde 1.
            if (valorEtiqueta.isGreaterThanZero())
                qtde = 1;

            var tabelaPreco = TabelaPrecoWsBLL.getAndValidTabelaPrecoPadraoGourmet();
            // A zero number yields an empty Mesa instead of a lookup. The same rule applies to the
            // associated table on the next line.
            var mesa = numeroMesa.isNotZero() ? MesaBLL.getAndValidMesa(numeroMesa) : new Mesa();
            var mesaAssociada = numeroMesaAssociada.isNotZero() ? MesaBLL.getAndValidMesa(numeroMesaAssociada) : new Mesa();
            var produto = ProdutoBLL.getAndValidProduto(codProduto);
            var funcionario = FuncionarioBLL.getAndValidFuncionario(ideVendedor);
            var vendedor = FuncionarioBLL.getVendedorForComissao(funcionario.Vendedor2Preferencial__Ide);
            var clienteCupom = CliForWsBLL.getAndValidClientePadraoGourmet();
            var operacao = OperacaoWsBLL.getAndValidOperacaoPadraoGourmet();

            // Waiter, commission vendor and machine MAC are stored on the shared session object.
            // They stay there after this call returns.
            Login.get.Garcom = funcionario;
            Login.get.Vendedor2 = vendedor;
            Login.get.Machine_Mac = Tool.getMACAdderess();
            // The couvert product object is loaded only when a couvert product code is configured.
            if (Login.get.Gourmet.Produto_Couvert_Ativo.isNotEmpty())
                Login.get.Gourmet.Produto_Couvert_AtivoObj = ProdutoBLL.get(Login.get.Gourmet.Produto_Couvert_Ativo);

            var obj = new MovimentoResponseWs(paramWS.Token);

            // Order matters. The comanda-location check wins over the people-count check, and the
            // item is launched only when neither flag is set and valPermissaoNegativa returns
            // true. The screen checked is Nao_Permite_Abrir_Pedido when numeroMesa is zero,
            // otherwise Nao_Permite_Abrir_Mesa.
            if (Login.get.Gourmet.Obriga_Associar_Mesa && mesa.isComanda() && numeroMesaAssociada.isLessThanEqualToZero())
                obj.ObrigaInformarLocalizacaoDaComanda = true;
            else if (Login.get.Gourmet.ObrigaQtde_Pessoas && qtdePessoasNaMesa.isZero())
                obj.IsObrigatorioInformarQtdePessoasNaMesa = true;
            else if (PermissionValidatorBLL.valPermissaoNegativa((numeroMesa.isZero() ? Tela.Nao_Permite_Abrir_Pedido : Tela.Nao_Permite_Abrir_Mesa), funcionario: funcionario))
            {
                // A people count of zero is passed as 1, so 0 becomes 1 and 4 stays 4. The call
                // also gets a fresh Movimento_Mesa and asks for printing to be launched.
                var movimentoReturn = Movimento_MesaBLL.lancaPrimeiroItemTransaction(mesa, produto, funcionario, clienteCupom, operacao, tabelaPreco, qtde, (qtdePessoasNaMesa.isZero() ? 1 : qtdePessoasNaMesa), new Movimento_Mesa(), 0, null, isLancarImpressao: true, valorEtiqueta: valorEtiqueta, mesaAssociada: mesaAssociada, vendedor: vendedor);

                obj.Movimento.Ide = movimentoReturn.Ide;
                // Returns the first entry/exit item whose product code differs from the configured
                // couvert, so a couvert line in the sale is not the item handed back.
                obj.Movimento_Produto = movimentoReturn.ProdutosOnlyEntradaSaida.Where(i => !i.Produto.Codigo.Equals(Login.get.Gourmet.Produto_Couvert_Ativo)).FirstOrDefault();
                // The client auto-selects the item only when the config allows it and the product
                // has at least one add-on.
                obj.SelecionaItemAuto = Login.get.Gourmet.SelecionaItemAuto && AdicionalBLL.hasAnyAdicional(obj.Movimento_Produto.Produto);
            }

            return obj;
        }
        /// <summary>
        /// Adds another item to an existing sale. Unlike addPrimeiroItemWS, there is no open-table
        /// permission check and no people-count check here. The auto-print configuration is
        /// validated before anything is loaded.
        /// </summary>
        public static MovimentoResponseWs addDemaisItensWS(Guid ideMovimento, Guid ideVendedor, string codProduto, decimal qtde, decimal valorEtiqueta, ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            Gourmet_ConfigBLL.validConfigImprimeItemAuto();
            Gourmet_ConfigBLL.validUserLogado();

            if (valorEtiqueta.isGreaterThanZero())
                qtde = 1;

            var obj = new MovimentoResponseWs(paramWS.Token);
            var tabelaPreco = TabelaPrecoWsBLL.getAndValidTabelaPrecoPadraoGourmet();
            var movimento = MovimentoBLL.getAndValidMovimento(ideMovimento);
            var produto = ProdutoBLL.getAndValidProduto(codProduto);
            var funcionario = FuncionarioBLL.getAndValidFuncionario(ideVendedor);
            var vendedor = FuncionarioBLL.getVendedorForComissao(funcionario.Vendedor2Preferencial__Ide);

            var produtoNovo = Movimento_MesaBLL.lancaDemaisItens(movimento, produto, funcionario, tabelaPreco, qtde, valorEtiqueta: valorEtiqueta, vendedor: vendedor);
            obj.Movimento_Produto = produtoNovo;
            // The item is already launched when this flag is set, so the flag only prompts the
            // client to fill in the comanda's location. It does not block the launch.
            if (Login.get.Gourmet.Obriga_Associar_Mesa && movimento.Movimento_Mesa.Mesa.isComanda() && movimento.Movimento_Mesa.Mesa_Associada__Ide.isEmpty())
                obj.ObrigaInformarLocalizacaoDaComanda = true;

            // Same rule as in addPrimeiroItemWS: true only when the config is on and the new
            // item's product has add-ons.
            obj.SelecionaItemAuto = Login.get.Gourmet.SelecionaItemAuto && AdicionalBLL.hasAnyAdicional(produtoNovo.Produto);

            return obj;
        }
        /// <summary>
        /// Returns a single sale item, validated as belonging to the given sale.
        /// </summary>
        public static MovimentoResponseWs getMovimentoProdutoWS(ParameterWS paramWS, Guid ide, Guid ideMovimento)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            var obj = new MovimentoResponseWs(paramWS.Token);
            obj.Movimento_Produto = Movimento_ProdutoBLL.getAndValidMovimentoProduto(ide, ideMovimento);

            return obj;
        }

        /// <summary>
        /// A pre-check the client runs before adding an add-on. Only the COM add-on type runs the
        /// limit check on add-ons already launched. Other types only confirm that the main item
        /// exists in the sale. Nothing is changed.
        /// </summary>
        public static MovimentoResponseWs validIncluirAdicionalWS(ParameterWS paramWS, Guid ideMovProdPrincipal, Guid ideMovimento, int tipoAdicional)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            var obj = new MovimentoResponseWs(paramWS.Token);
            var movProdPrincipal = Movimento_ProdutoBLL.getAndValidMovimentoProduto(ideMovProdPrincipal, ideMovimento);

            if (tipoAdicional.Equals(Adicional.TIPO_ADICIONAL.COM.toInt()))
                Movimento_ProdutoBLL.validQtdeAdicionaisLancados(movProdPrincipal);

            return obj;
        }
        /// <summary>
        /// Adds an add-on to a main item. The add-on is created with quantity 1, then its type,
        /// quantity and note are overwritten from the request before incluirAdicional persists it
        /// with buffer-mode permission checking enabled.
        /// </summary>
        public static MovimentoResponseWs incluirAdicionalWS(Guid ideMovimento, Guid ideMovProd, string codProduto, Guid ideVendedor, int tipoAdicional, int qtdeAdicional, string obsAdicional, ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            var obj = new MovimentoResponseWs(paramWS.Token);
            var movProdPrincipal = Movimento_ProdutoBLL.getAndValidMovimentoProduto(ideMovProd, ideMovimento);
            // Passes whether the main item is a combinado as the second argument of the sale
            // lookup.
            var movimento = MovimentoBLL.getAndValidMovimento(ideMovimento, movProdPrincipal.isCombinado());
            var produto = ProdutoBLL.getAndValidProduto(codProduto);
            // The sale's commissioned clients are copied onto the main item before the add-on is
            // created from it.
            movProdPrincipal.ClienteComissionado1 = movimento.ClienteComissionado1;
            movProdPrincipal.ClienteComissionado2 = movimento.ClienteComissionado2;

            var funcionario = FuncionarioBLL.getAndValidFuncionario(ideVendedor);

            // A default Gourmet client is required, because its mandatory price table can decide
            // the price below.
            if (Login.get.Gourmet.ClientePadraoObj.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível definir o cliente padrão.");

            Gourmet_ConfigBLL.validTabelaPadraoGourmet();
            // Uses the default client's mandatory table when that table has an Ide. Otherwise the
            // Gourmet default table is used, which validTabelaPadraoGourmet checked on the line
            // above.
            var tabelaPreco = Login.get.Gourmet.ClientePadraoObj.Tabela_Obrigatoria.Ide.isNotEmpty() ? Login.get.Gourmet.ClientePadraoObj.Tabela_Obrigatoria : Login.get.Gourmet.TabelaPadraoObj;
            var movProdAdicional = Movimento_MesaBLL.criaMovimentoProdutoAdicional(produto, movProdPrincipal.Ide, tipoAdicional, funcionario, movimento, tabelaPreco, 1);

            // These assignments replace what criaMovimentoProdutoAdicional set. Example:
            // qtdeAdicional 2 turns the created quantity of 1 into 2.
            movProdAdicional.Adicional__Tipo = tipoAdicional;
            movProdAdicional.Qtde = qtdeAdicional;
            movProdAdicional.Complemento = obsAdicional;

            Movimento_ProdutoBLL.incluirAdicional(movimento, movProdPrincipal, movProdAdicional, validPermissionIfInBufferMode_Lancar: true);

            return obj;
        }
        /// <summary>
        /// Replaces an item's note (Complemento) with the given text and saves it through
        /// updateComplemento. Earlier text is overwritten, not appended.
        /// </summary>
        public static MovimentoResponseWs incluirObsItemWS(Guid ideMovimento, Guid ideMovProd, string observacao, ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            var obj = new MovimentoResponseWs(paramWS.Token);

            var movProd = Movimento_ProdutoBLL.getAndValidMovimentoProduto(ideMovProd, ideMovimento);
            var movimento = MovimentoBLL.getAndValidMovimento(ideMovimento);
            movProd.Complemento = observacao;
            Movimento_ProdutoBLL.updateComplemento(movimento, movProd);

            return obj;
        }
        /// <summary>
        /// Cancels one item and takes one of three paths. If the sale has a single entry/exit item,
        /// the whole unconfirmed table or order is closed and MesaCancelada is set. If the item is
        /// in the last position, the "cancel last item" screen is checked. Any other position uses
        /// the "cancel any item" screen. An id not found in movimento.Produtos becomes an empty
        /// item and raises an ExceptionFP.
        /// </summary>
        public static MovimentoResponseWs cancelarItemWS(Guid ideMovimento, Guid ideMovProd, Guid ideFuncionario, ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();
            var obj = new MovimentoResponseWs(paramWS.Token);
            var movimento = MovimentoBLL.getAndValidMovimento(ideMovimento);
            var movProd = movimento.Produtos.Where(i => i.Ide.Equals(ideMovProd)).FirstOrDefault() ?? new Movimento_Produto();
            if (movProd.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o item selecionado.");

            var funcionario = FuncionarioBLL.getAndValidFuncionario(ideFuncionario);

            // A Mesa with an empty Ide marks an order rather than a table, which picks the Pedido
            // variant of each screen below.
            var isMesa = movimento.Movimento_Mesa.Mesa.Ide.Equals(Guid.Empty) ? false : true;
            // Index is the 1-based position in ProdutosOnlySaidaToGourmet, and qtdeItem counts
            // ProdutosOnlyEntradaSaida. Example: with 3 items, cancelling the third gives 3 == 3,
            // so the last-item screen is used. If IndexOf returns -1, index becomes 0, which never
            // equals a count of 2 or more.
            var index = movimento.ProdutosOnlySaidaToGourmet.IndexOf(movimento.Produtos.Where(i => i.Ide.Equals(movProd.Ide)).FirstOrDefault()) + 1;
            var qtdeItem = movimento.ProdutosOnlyEntradaSaida.Count;

            // A lone item cannot be cancelled by itself. Removing it closes the whole unconfirmed
            // table or order instead.
            if (qtdeItem.Equals(1))
            {
                MovimentoBLL.isValidCancelaItem(movimento, movProd);

                var tela = isMesa ? Tela.Fecha_Mesa_Nao_Efetivada_Gourmet : Tela.Fecha_Pedido_Nao_Efetivado_Gourmet;
                if (Login.get.Gourmet == null)
                    throw new ExceptionFP("Não foi possível identificar as configurações do Gourmet.");

                if (Movimento_ProdutoBLL.isValidCancelarItem(movProd, tela, funcionario, false, false))
                {
                    Movimento_MesaBLL.fechaMesaNaoEfetivadaTransaction(movimento, funcionario, Login.get.Gourmet.AreasImpressao);
                    obj.MesaCancelada = true;
                }
            }
            else
            {                
                if (index.Equals(qtdeItem))
                {
                    var tela = isMesa ? Tela.Cancelar_Ultimo_Item_Gourmet_Mesa : Tela.Cancelar_Ultimo_Item_Gourmet_Pedido;
                    if (Movimento_ProdutoBLL.isValidCancelarItem(movProd, tela, funcionario, false, true))                    
                        MovimentoBLL.cancelaItem(movimento, movProd, funcionario, tela, true);                    
                }
                else
                {
                    var tela = isMesa ? Tela.Cancelar_Qualquer_Item_Gourmet_Mesa : Tela.Cancelar_Qualquer_Item_Gourmet_Pedido;
                    if (Movimento_ProdutoBLL.isValidCancelarItem(movProd, tela, funcionario, false, true))                    
                        MovimentoBLL.cancelaItem(movimento, movProd, funcionario, tela, true);                    
                }  
                
                // A cancellation ticket is sent when auto-print of cancellations is on and the
                // item was already printed (non-default print date). It is also sent when KDS mode
                // is active and the product has a print area. This step exists only on the
                // multi-item path.
                if ((Login.get.Gourmet.ImprimeCancelAuto && movProd.Impressao_Data.isNotDefaultDate()) || (MovimentoProdutoKdsBLL.modoKdsIsAtivo() && movProd.Produto.Area_Impressao__Ide.isNotEmpty()))
                    MovimentoBLL.imprimeItemNasAreasDeImpressaAndLancaKds(movimento, movProd, TIPO_IMPRESSAO_ITEM.CANCELAMENTO, Login.get.Gourmet.AreasImpressao);
            }

            return obj;
        }
        /// <summary>
        /// Removes an add-on or a combo part from a main item. The id is searched first among the
        /// Adicionais of all items in the sale, then among their Combinacoes, and the matching
        /// remove call is made. The updated item is returned.
        /// </summary>
        public static MovimentoResponseWs removerAdicionalOuCombinadoWS(Guid ideMovimento, Guid ideMovProdPrincipal, Guid ideMovProdAdicional, ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            var obj = new MovimentoResponseWs(paramWS.Token);
            var movimento = MovimentoBLL.getAndValidMovimento(ideMovimento, isConsiderarData: true);
            var movProdPrincipal = movimento.Produtos.Where(i => i.Ide.Equals(ideMovProdPrincipal)).FirstOrDefault() ?? new Movimento_Produto();
            if (movProdPrincipal.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível identificar o item selecionado.");

            var movProdAdicional = movimento.Produtos.SelectMany(i => i.Adicionais).Where(j => j.Ide.Equals(ideMovProdAdicional)).FirstOrDefault() ?? new Movimento_Produto();

            if (movProdAdicional.Ide.isEmpty())
            {
                // Reached only when no add-on matched. Failing here as well raises an ExceptionFP.
                movProdAdicional = movimento.Produtos.SelectMany(i => i.Combinacoes).Where(j => j.Ide.Equals(ideMovProdAdicional)).FirstOrDefault() ?? new Movimento_Produto();
                if (movProdAdicional.Ide.isEmpty())
                    throw new ExceptionFP("Não foi possível identificar o produto selecionado.");

                obj.Movimento_Produto = Movimento_ProdutoBLL.removeCombinado(movimento, movProdPrincipal, movProdAdicional);
            }
            else
            {
                obj.Movimento_Produto = Movimento_ProdutoBLL.removeAdicional(movimento, movProdPrincipal, movProdAdicional);
            }

            return obj;
        }

        /// <summary>
        /// Prints an item after the client finishes selecting it. The config check runs before the
        /// token check. The body runs only when ImprimeItemAuto is AoIncluirItem and both Guids are
        /// non-empty; otherwise the call just returns a new response. The token and user are
        /// checked only inside that branch.
        /// </summary>
        public static MovimentoResponseWs printItemAfterSelecao(Guid ideMovProd, Guid ideMovimento, ParameterWS paramWS)
        {
            Gourmet_ConfigBLL.validConfigImprimeItemAuto();

            if (Login.get.Gourmet.ImprimeItemAuto.Equals(TipoImpressaoAutomaticaItem.AoIncluirItem.toInt()) && ideMovProd.isNotEmpty() && ideMovimento.isNotEmpty())
            {
                Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
                Gourmet_ConfigBLL.validUserLogado();

                var movProd = Movimento_ProdutoBLL.getAndValidMovimentoProduto(ideMovProd, ideMovimento);
                // The sale is loaded from the item's own Movimento__Ide, not from the ideMovimento
                // parameter.
                var movimento = MovimentoBLL.getAndValidMovimento(movProd.Movimento__Ide, isConsiderarData: true);
                // First throws InvalidOperationException when the item is not in the loaded sale's
                // Produtos.
                var movProdNoMovimento = movimento.Produtos.Where(i => i.Ide.Equals(movProd.Ide)).First();
                var index = movimento.Produtos.IndexOf(movProdNoMovimento);
                // Swaps the freshly loaded item into the sale's list, so the print check sees that
                // item and not the copy loaded with the sale.
                if (index != -1)
                    movimento.Produtos[index] = movProd;

                MovimentoBLL.verificaNecessidadeDeImpressaoAposSelecaoDeItem(movimento, movProd);
            }

            return new MovimentoResponseWs(paramWS.Token);
        }
        /// <summary>
        /// Runs the print check that applies when the client leaves a table. For an order (not a
        /// table), it then also demands the permission to close an unconfirmed order, after the
        /// print step has already run.
        /// </summary>
        public static MovimentoResponseWs printItensAfterLeavingMesa(Guid ideMovimento, ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validConfigImprimeItemAuto();
            Gourmet_ConfigBLL.validUserLogado();

            var movimento = MovimentoBLL.getAndValidMovimento(ideMovimento, isConsiderarData: true);
            MovimentoBLL.verificaNecessidadeDeImpressaoAoSairDaMesa(movimento);

            if (movimento.isPedido())
                PermissionValidatorBLL.valPermissao(Tela.Fecha_Pedido_Nao_Efetivado_Gourmet, funcionario: null);

            return new MovimentoResponseWs(paramWS.Token);
        }
        /// <summary>
        /// Puts a table into checking. With no open sale, the checking is applied to the table and
        /// its comandas through the associated-table data. With an open sale, setConferencia runs.
        /// Both paths require the Fechar_Mesa permission. When the config does not skip the people
        /// count, neither path acts and the client only gets
        /// IsObrigatorioInformarQtdePessoasNaMesa. informarQtdePessoasNaMesaAndSetConferenciaMesa
        /// sets the count and then runs setConferencia.
        /// </summary>
        public static MovimentoResponseWs setMesaConferencia(ParameterWS paramWS, int numeroMesa, Guid ideVendedor)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();

            var funcionario = FuncionarioBLL.getAndValidFuncionario(ideVendedor);
            var mesa = MesaBLL.getAndValidMesa(numeroMesa);
            var movimento = MovimentoBLL.getLastByMesaOnlyIfOpen(mesa);
            var obj = new MovimentoResponseWs(paramWS.Token);

            if (movimento.Ide.isEmpty())
            {
                // Fills the empty sale's Movimento_Mesa from any association of this table, so the
                // returned sale still describes it.
                movimento.Movimento_Mesa = Movimento_MesaBLL.returnMesaIfAssociada(mesa);
                if (PermissionValidatorBLL.valPermissao(Tela.Fechar_Mesa, funcionario: funcionario))
                {
                    if (Login.get.Gourmet.Nao_Solicitar_Qtde_Pessoas)
                        Movimento_MesaBLL.setaMesaAndComandasEmConferencia(movimento.Movimento_Mesa, funcionario, true);
                    else
                        obj.IsObrigatorioInformarQtdePessoasNaMesa = true;
                }
            }
            else
            {
                if (PermissionValidatorBLL.valPermissao(Tela.Fechar_Mesa, funcionario: funcionario))
                {
                    if (Login.get.Gourmet.Nao_Solicitar_Qtde_Pessoas)
                        setConferencia(obj, movimento, funcionario);
                    else
                        obj.IsObrigatorioInformarQtdePessoasNaMesa = true;
                }
            }

            // The returned sale is the one loaded at the start, with the Movimento_Mesa set above
            // when no sale was open.
            obj.Movimento = movimento;
            return obj;
        }
        /// <summary>
        /// Prepares a sale for payment. It runs an optional stock check, applies promotions, then
        /// validates the financial step. The response carries nothing, so failures reach the client
        /// only as exceptions.
        /// </summary>
        public static MovimentoResponseWs totalizaMovimento(ParameterWS paramWS, Guid ideMovimento)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();
            var movimento = MovimentoBLL.getAndValidMovimento(ideMovimento, isConsiderarData: true);

            if (Login.get.Gourmet.VerificarEstoqueAntesRecebimento)
                MovimentoBLL.checkEstoque(movimento);

            ProdutoPromocaoBLL.calcPromocaoMovimento(movimento);
            MovimentoBLL.isValidCallFinanceiro(movimento);

            return new MovimentoResponseWs(paramWS.Token);
        }
        /// <summary>
        /// Takes a table out of checking, if the vendor holds the Cancelar_Fechar_Mesa permission.
        /// The sale comes from getMovimentoOrMovimentoMesa and is returned whether or not the
        /// permission passed.
        /// </summary>
        public static MovimentoResponseWs cancelarConferencia(ParameterWS paramWS, int numeroMesa, Guid ideVendedor)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            var obj = new MovimentoResponseWs(paramWS.Token);
            var funcionario = FuncionarioBLL.getAndValidFuncionario(ideVendedor);
            var mesa = MesaBLL.getAndValidMesa(numeroMesa);

            obj = getMovimentoOrMovimentoMesa(obj, mesa);

            if (PermissionValidatorBLL.valPermissao(Tela.Cancelar_Fechar_Mesa, funcionario: funcionario))
                MovimentoBLL.setaMesaEmConferencia(obj.Movimento, funcionario, false);

            return obj;
        }
        /// <summary>
        /// Order: the optional stock check and the promotions run before the sale is marked as in
        /// checking, and validFecharMesa runs last.
        /// </summary>
        private static void setConferencia(MovimentoResponseWs obj, Movimento movimento, Funcionario vendedor)
        {
            if (Login.get.Gourmet.VerificarEstoqueAntesRecebimento)
                MovimentoBLL.checkEstoque(movimento);

            ProdutoPromocaoBLL.calcPromocaoMovimento(movimento);
            MovimentoBLL.setaMesaEmConferencia(movimento, vendedor, true);
            MovimentoBLL.validFecharMesa(movimento);
        }
        /// <summary>
        /// Loads the table's last open sale. When there is none (empty Ide) and the number is a
        /// proper table, it fills Movimento_Mesa from the associated-table data. A comanda with no
        /// open sale stays empty. The same obj is changed in place and returned.
        /// </summary>
        private static MovimentoResponseWs getMovimentoOrMovimentoMesa(MovimentoResponseWs obj, Mesa mesa)
        {
            obj.Movimento = MovimentoBLL.getLastByMesaOnlyIfOpen(mesa);
            if (obj.Movimento.Ide.isEmpty() && mesa.isMesa())
                obj.Movimento.Movimento_Mesa = Movimento_MesaBLL.returnMesaIfAssociada(mesa);

            return obj;
        }
        /// <summary>
        /// Links a comanda to a table through the comanda's open sale. It then returns the
        /// comanda's sale and flags a missing people count when the config requires one and
        /// Qtde_Pessoas is zero.
        /// </summary>
        public static MovimentoResponseWs connectComandaMesa(ParameterWS paramWS, int numeroComandaAssociar, int numeroMesa)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();

            var mesaAssociada = MesaBLL.getAndValidMesa(numeroComandaAssociar);
            var mesa = MesaBLL.getAndValidMesa(numeroMesa);
            var movimentoMesaAssociada = MovimentoBLL.getLastByMesaOnlyIfOpen(mesaAssociada, isConsiderarData: true);

            Movimento_MesaBLL.associarMesa(movimentoMesaAssociada.Movimento_Mesa, movimentoMesaAssociada.Ide, mesa);

            var obj = new MovimentoResponseWs(paramWS.Token);
            obj = getMovimentoOrMovimentoMesa(obj, mesaAssociada);
            obj.IsObrigatorioInformarQtdePessoasNaMesa = Login.get.Gourmet.ObrigaQtde_Pessoas && obj.Movimento.Movimento_Mesa.Qtde_Pessoas.isZero();

            return obj;
        }
        /// <summary>
        /// Removes the link between a comanda and its table, using the comanda's last open sale,
        /// and returns an empty response.
        /// </summary>
        public static MovimentoResponseWs disconnectComandaMesa(ParameterWS paramWS, int numeroComandaDesassociar)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();

            var mesaDesassociar = MesaBLL.getAndValidMesa(numeroComandaDesassociar);
            var movimentoMesaDesassociar = MovimentoBLL.getLastByMesaOnlyIfOpen(mesaDesassociar, isConsiderarData: true);

            Movimento_MesaBLL.removeAssociacaoComMesa(movimentoMesaDesassociar.Movimento_Mesa, movimentoMesaDesassociar.Ide);
            var obj = new MovimentoResponseWs(paramWS.Token);

            return obj;
        }

        /// <summary>
        /// Same flow as incluirAdicionalWS for combos and kits. The main item is loaded with its
        /// add-on and combo lists, the commissioned clients are copied, and the default-client
        /// price table rule is applied before the new part is created and included.
        /// </summary>
        public static MovimentoResponseWs incluirCombinadoOuKit(Guid ideMovimento, Guid ideMovProd, string codProduto, Guid ideVendedor, ParameterWS paramWS)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            var obj = new MovimentoResponseWs(paramWS.Token);
            var movimento = MovimentoBLL.getAndValidMovimento(ideMovimento);
            var movProdPrincipal = Movimento_ProdutoBLL.getWithListAdicionaisECombinados(ideMovProd, ideMovimento);
            var produto = ProdutoBLL.getAndValidProduto(codProduto);
            movProdPrincipal.ClienteComissionado1 = movimento.ClienteComissionado1;
            movProdPrincipal.ClienteComissionado2 = movimento.ClienteComissionado2;

            var funcionario = FuncionarioBLL.getAndValidFuncionario(ideVendedor);

            if (Login.get.Gourmet.ClientePadraoObj.Ide.isEmpty())
                throw new ExceptionFP("Não foi possível definir o cliente padrão.");

            Gourmet_ConfigBLL.validTabelaPadraoGourmet();
            var tabelaPreco = Login.get.Gourmet.ClientePadraoObj.Tabela_Obrigatoria.Ide.isNotEmpty() ? Login.get.Gourmet.ClientePadraoObj.Tabela_Obrigatoria : Login.get.Gourmet.TabelaPadraoObj;
            var movProd = Movimento_ProdutoBLL.criaMovProdCombinadoOuKit(produto, movProdPrincipal, movimento, funcionario, tabelaPreco);

            Movimento_ProdutoBLL.incluirCombinadoOuKit(movimento, movProdPrincipal, movProd, validPermissionIfInBufferMode_Lancar: true);

            return obj;
        }
        /// <summary>
        /// Stores a new people count on a sale. The sale is loaded with MovimentoBLL.get, and this
        /// method has no logged-user check.
        /// </summary>
        public static MovimentoResponseWs informarQtdePessoasNaMesa(ParameterWS paramWS, Guid ideMovimento, int qtdePessoas)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);

            var obj = new MovimentoResponseWs(paramWS.Token);
            var movimento = MovimentoBLL.get(ideMovimento);

            Movimento_MesaBLL.alteraQtdePessoasNaMesaTransaction(movimento, qtdePessoas);
            obj.Movimento = movimento;

            return obj;
        }
        /// <summary>
        /// Sets the people count on the table's last open sale, then runs setConferencia on it.
        /// This completes the flow that setMesaConferencia defers when a count is required.
        /// </summary>
        public static MovimentoResponseWs informarQtdePessoasNaMesaAndSetConferenciaMesa(ParameterWS paramWS, int numeroMesa, int qtdePessoas, Guid ideVendedor)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();

            var mesa = MesaBLL.getAndValidMesa(numeroMesa);
            var movimento = MovimentoBLL.getLastByMesaOnlyIfOpen(mesa);
            var funcionario = FuncionarioBLL.getAndValidFuncionario(ideVendedor);

            var obj = new MovimentoResponseWs(paramWS.Token);

            Movimento_MesaBLL.alteraQtdePessoasNaMesaTransaction(movimento, qtdePessoas);
            setConferencia(obj, movimento, funcionario);
            obj.Movimento = movimento;

            return obj;
        }
        /// <summary>
        /// Prints a checking ticket when the request is explicit, when auto-print on entering
        /// checking applies, or when auto-print on confirmation applies. Each automatic condition
        /// counts only if its verify flag is true. After printing, the sale's print date is set.
        /// </summary>
        public static MovimentoResponseWs printConferencia(ParameterWS paramWS, Guid ideMovimento, int modeloDroid, bool impressaoAvulsa, bool verificaImpressaoAutomaticaAoEfetivar, bool verificaImpressaoAutomaticaAoEntrarEmConferencia)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();
            var obj = new MovimentoResponseWs(paramWS.Token);
            var movimento = MovimentoBLL.get(ideMovimento);
            // The ticket permission is checked before the flags are evaluated, so it applies even
            // when nothing ends up being printed.
            PermissionValidatorBLL.valPermissao(Tela.ImpressaoTicket);

            // True only when verification is asked for and either ImprimeMovAuto is Ticket,
            // TicketCfe or TicketNfce, or any active payment has TicketAutomatico set.
            var hasImpressaoAutomaticaAoEfetivar = verificaImpressaoAutomaticaAoEfetivar ? new List<int> { TipoImpressaoAutomaticaMovimento.Ticket.toInt(), TipoImpressaoAutomaticaMovimento.TicketCfe.toInt(), TipoImpressaoAutomaticaMovimento.TicketNfce.toInt() }.Contains(Login.get.Gourmet.ImprimeMovAuto) || movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.TicketAutomatico) : false;
            var hasConferenciaAuto = verificaImpressaoAutomaticaAoEntrarEmConferencia ? Login.get.Gourmet.ImprimeConferenciaAuto : false;

            if (impressaoAvulsa | hasConferenciaAuto | hasImpressaoAutomaticaAoEfetivar)
            {
                // Model 1 prints on the server's thermal printer. Any other model gets the ticket
                // content back in ConteudoTicketForImpressaoPos, built with the first active
                // payment method that has a ticket layout (or null).
                if (modeloDroid.Equals(1))
                    TicketBLL.printTermica_Ticket(movimento, string.Empty, LayoutImpressao.TIPO_IMPRESSAO_TICKET.GERAL, false, false, true, false);
                else
                    obj.ConteudoTicketForImpressaoPos = TicketBLL.createContentTicketForImpressaoPosDroid(movimento, modeloDroid, LayoutImpressao.TIPO_IMPRESSAO_TICKET.PosDroid, movimento.FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento.LayoutTicket__Ide.isNotEmpty()).Select(i => i.Forma_Pagamento).FirstOrDefault());

                MovimentoBLL.setImpressaoData(movimento);
            }

            return obj;
        }
        /// <summary>
        /// Merges the origin table's sale into the destination table once the Juntar_Mesas
        /// permission passes, and returns the resulting sale.
        /// </summary>
        public static MovimentoResponseWs juntarMesa(ParameterWS paramWS, int numeroMesaOrigem, int numeroMesaDestino, Guid ideVendedor)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();
            var funcionario = FuncionarioBLL.get(ideVendedor);
            PermissionValidatorBLL.valPermissao(Tela.Juntar_Mesas, funcionario: funcionario);
            var obj = new MovimentoResponseWs(paramWS.Token);
            var mesaDescricaoDestino = MesaBLL.get(numeroMesaDestino);
            var mesa = MesaBLL.get(numeroMesaOrigem);
            obj = getMovimentoOrMovimentoMesa(obj, mesa);
            obj.Movimento = Movimento_MesaBLL.juntarMesasTransaction(obj.Movimento, funcionario, mesaDescricaoDestino);

            return obj;
        }

        /// <summary>
        /// Confirms a sale. First it stores the user's open cash session for the current date in
        /// Login.get.CaixaMov. For financial operations, any remaining amount above zero blocks the
        /// confirmation. The change value is passed as a TROCO entry, and the Pix-change flag is
        /// true when any active payment uses PixTroco.
        /// </summary>
        public static MovimentoResponseWs efetivaSaidaDroid(ParameterWS paramWS, Guid ideMovimento)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(paramWS);
            Gourmet_ConfigBLL.validUserLogado();

            var obj = new MovimentoResponseWs(paramWS.Token);
            var movimento = MovimentoBLL.get(ideMovimento);
            Login.get.CaixaMov = Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.UTILIZA_DATA_ATUAL);
            if (movimento.Operacao.Financeiro)
            {
                if (movimento.getValorRestanteVenda.isGreaterThanZero())
                    throw new ExceptionFP("Existem valores pendentes a receber");
            }

            MovimentoBLL.EfetivaSaidaPeloOutrosPdv(movimento, Movimento_Financeiro.TIPO.TROCO, movimento.getTrocoValor(), Login.get.Gourmet.VerificarEstoque, true, movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.PixTroco));

            return obj;
        }
        /// <summary>
        /// Reverses a confirmed sale. An open cash session is required, and the reversal runs with
        /// a Tela named GourmetDroid and with entry generation enabled.
        /// </summary>
        public static MovimentoResponseWs desefetivaMovimento(ParameterWS parameterWS, Guid ideMovimento)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWS);
            Gourmet_ConfigBLL.validUserLogado();

            var vendedor = FuncionarioBLL.get(parameterWS.User__Ide);
            var obj = new MovimentoResponseWs(parameterWS.Token);
            var movimento = MovimentoBLL.get(ideMovimento);

            Financeiro_Caixa_MovBLL.validCaixaAberto();
            MovimentoBLL.desefetivarSaidaTransaction(movimento, new Tela { Nome = "GourmetDroid" }, isGerarEntradas: true);

            return obj;
        }
        /// <summary>
        /// Searches sales for the client list. The result is filled only when the vendor has
        /// Acessar permission on BuscaVendas; otherwise the response comes back without
        /// VendasViewModel.
        /// </summary>
        public static MovimentoResponseWs list(ParameterWS parameterWS, Guid ideVendedor, Guid ideCliente, int sequenciaInicial, int sequenciaFinal, int situacaonfe, int situacaoMovimento, string dataInicial, string dataFinal, bool apenasUsuarioLogado, int skip, int take, string orderBy)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWS);
            Gourmet_ConfigBLL.validUserLogado();

            var funcionario = FuncionarioBLL.getAndValidFuncionario(ideVendedor);
            var obj = new MovimentoResponseWs(parameterWS.Token);
            
            if (PermissionValidatorBLL.valPermissao(Tela.BuscaVendas, PermissionValidatorEnumerators.TipoPermissionEnumerator.Acessar, funcionario))
            {
                var paramBusca = new BuscaVendaParameter();
                paramBusca.Cliente.Ide = ideCliente;

                paramBusca.SequenciaRange.StartInt = sequenciaInicial;
                paramBusca.SequenciaRange.EndInt = sequenciaFinal;
                paramBusca.SequenciaRange.equalizeRangeIfAnyIsZero();

                // Integer casts to these enums are not range-checked, so an unknown number becomes
                // an unnamed enum value.
                paramBusca.StatusNf = (Movimento_NFe.SITUACAO_BUSCA_VENDA)situacaonfe;
                paramBusca.Situacao = (Movimento.TIPO_BUSCA_MOVIMENTO)situacaoMovimento;

                paramBusca.DataMovimentoRange.StartDate = dataInicial.toDateTimeOnlyDate();
                paramBusca.DataMovimentoRange.EndDate = dataFinal.toDateTimeOnlyDate();

                // The search is limited to the user's open cash for the current date when
                // apenasUsuarioLogado is set or the user lacks permission to search other cashes.
                // Otherwise an empty Financeiro_Caixa_Mov is passed.
                paramBusca.CaixaMov = apenasUsuarioLogado || !PermissionValidatorBLL.valPermissaoBool(Tela.PermiteBuscarMovimentoOutrosCaixasPDV, funcionario: null) ? Financeiro_Caixa_MovBLL.getCaixaAbertoByUsuario(Login.get.User, FinanceiroContaEnumerators.CaixaMovEnumerators.FiltrarCaixa.UTILIZA_DATA_ATUAL) : new Financeiro_Caixa_Mov();

                paramBusca.Skip = skip;
                paramBusca.Take = take;
                paramBusca.OrderBy = orderBy;

                obj.VendasViewModel = MovimentoBLL.listByCaixaMovForDroid(paramBusca);
            }

            return obj;
        }
        /// <summary>
        /// Sends an NFC-e when the request is explicit or auto-sending applies. Auto-sending
        /// applies when ImprimeMovAuto is Nfce or TicketNfce, or when any active payment has
        /// SelfSendNfce.
        /// </summary>
        public static MovimentoResponseWs enviarNfce(ParameterWS parameterWs, Guid ideMovimento, bool isContingencia, bool envioAvulso)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);
            Gourmet_ConfigBLL.validUserLogado();

            var obj = new MovimentoResponseWs(parameterWs.Token);
            var movimento = MovimentoBLL.get(ideMovimento);
            var hasImpressaoAutomaticaAoEfetivar = new List<int> { TipoImpressaoAutomaticaMovimento.Nfce.toInt(), TipoImpressaoAutomaticaMovimento.TicketNfce.toInt() }.Contains(Login.get.Gourmet.ImprimeMovAuto) || movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendNfce);

            if (envioAvulso | hasImpressaoAutomaticaAoEfetivar)
            {
                movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;
                // A sale with no NFC-e id but an authorized or pending NF-e needs the negative
                // NaoPermiteEmitirNfceComNfe permission check before an NFC-e can go out.
                if (movimento.NFCe_Identificador.isEmpty() && movimento.NFe_Identificador.isNotEmpty() && (movimento.NFe.isAutorizada() || movimento.NFe.isPendente()))
                    PermissionValidatorBLL.valPermissaoNegativa(Tela.NaoPermiteEmitirNfceComNfe);

                // Only pending, contingency or absent NFC-e states can be sent. Any other state
                // raises an exception that includes the current status.
                if (movimento.NFCe.isPendente() || movimento.NFCe.isContingencia() || movimento.NFCe.isNothing())
                    MovimentoBLL.enviaNfceDroid(movimento, isContingencia);
                else
                    throw new ExceptionFP(string.Format("Esta nota não pode ser enviada com o status atual. Status: {0}", movimento.NFCe__NFe_Situacao));
            }

            return obj;
        }
        /// <summary>
        /// Only checks the reversal permission for the user in parameterWS.User__Ide, so the client
        /// can ask before calling desefetivaMovimento.
        /// </summary>
        public static MovimentoResponseWs verificaPermissaoDesefetivacao(ParameterWS parameterWS, Guid ideMovimento)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWS);
            Gourmet_ConfigBLL.validUserLogado();

            var vendedor = FuncionarioBLL.get(parameterWS.User__Ide);
            PermissionValidatorBLL.valPermissao(Tela.Desefetivar_Saida, funcionario: vendedor);
            var obj = new MovimentoResponseWs(parameterWS.Token);

            return obj;
        }
        /// <summary>
        /// Prints an NFC-e when the request is explicit or auto-print applies. Printing is allowed
        /// when the reprint permission passes or the NFC-e has not yet been printed; otherwise an
        /// exception carries the permission's name and code. The two print modes match
        /// printConferencia.
        /// </summary>
        public static MovimentoResponseWs printNfce(ParameterWS parameterWs, Guid ideMovimento, int modeloDroid, bool impressaoAvulsa, bool verificaImpressaoAutomatica)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);
            Gourmet_ConfigBLL.validUserLogado();

            var obj = new MovimentoResponseWs(parameterWs.Token);
            var movimento = MovimentoBLL.get(ideMovimento);
            movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;           

            // Reads as verificaImpressaoAutomatica ? ((auto condition) ? !NaoImprimirNFCeAuto :
            // false) : false, since || binds tighter than ?:. Example: verification on,
            // ImprimeMovAuto is Nfce and NaoImprimirNFCeAuto is true, giving false.
            var hasImpressaoAutomaticaAoEfetivar = verificaImpressaoAutomatica ? new List<int> { TipoImpressaoAutomaticaMovimento.Nfce.toInt(), TipoImpressaoAutomaticaMovimento.TicketNfce.toInt() }.Contains(Login.get.Gourmet.ImprimeMovAuto) || movimento.FinanceiroOnlyAtivos.Any(i => i.Forma_Pagamento.SelfSendNfce) ? !Login.get.Gourmet.NaoImprimirNFCeAuto : false : false;
            var permissao = MovimentoBLL.getPermissaoReimpressaoByMovimento(movimento);

            if (PermissionValidatorBLL.valPermissaoNegativaBoolean(permissao) || movimento.NFCe.isNotImpresso())
            {
                if (impressaoAvulsa | hasImpressaoAutomaticaAoEfetivar)
                {
                    if (modeloDroid.Equals(1))
                        TicketBLL.printTermica_Ticket(movimento, string.Empty, LayoutImpressao.TIPO_IMPRESSAO_TICKET.NFCE, true, false, false, false);
                    else
                        obj.ConteudoTicketForImpressaoPos = TicketBLL.createContentTicketForImpressaoPosDroid(movimento, modeloDroid, LayoutImpressao.TIPO_IMPRESSAO_TICKET.NFCE, null);
                }
            }
            else
            {
                throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao(permissao.Nome, (int)permissao));
            }

            return obj;
        }
        /// <summary>
        /// Cancels an NFC-e. It builds the cancellation XML, signs it for the logged filial and
        /// sends it with the note's batch. The note data is updated and saved only when the
        /// returned status is one of the cancellation-return codes. The sale is returned either
        /// way.
        /// </summary>
        public static MovimentoResponseWs cancelaNfce(ParameterWS parameterWs, Guid ideMovimento, string justificativaCancelamento)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);
            Gourmet_ConfigBLL.validUserLogado();

            var obj = new MovimentoResponseWs(parameterWs.Token);

            // A length of 14 is rejected and 15 passes.
            if (justificativaCancelamento.Length < 15)
                throw new ExceptionFP("Justificativa deve ter mais de 15 caracteres");

            var movimento = MovimentoBLL.get(ideMovimento);
            movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe;

            var xmlCancelamento = NfCancelamentoBLL.getXMLCancelamento(justificativaCancelamento, movimento);
            var xmlCancelamentoAssinado = NfCancelamentoBLL.AssinarXML(Login.get.Filial, xmlCancelamento, movimento, false);
            var nfeCancelamento = NfCancelamentoBLL.NFCancelamentoEnviar(xmlCancelamentoAssinado, movimento.Dados_NFe.Lote, movimento);

            var nfe = movimento.Dados_NFe;
            if (Movimento_NFe.getRetornosCancelamentoNfeCfe().Contains(nfeCancelamento.Codigo_Status))
            {
                nfe.Cancelado = true;
                // Data_Hora_Recebimento is read at fixed positions: characters 0–3 year, 5–6
                // month, 8–9 day, and 11–18 time of day. Another layout would make int.Parse or
                // Substring throw.
                nfe.Data_Cancelamento = new DateTime(int.Parse(nfeCancelamento.Data_Hora_Recebimento.Substring(0, 4)), int.Parse(nfeCancelamento.Data_Hora_Recebimento.Substring(5, 2)), int.Parse(nfeCancelamento.Data_Hora_Recebimento.Substring(8, 2)));
                nfe.Hora_Cancelamento = nfeCancelamento.Data_Hora_Recebimento.Substring(11, 8);
                nfe.Protocolo_Cancelamento = nfeCancelamento.Protocolo_Cancelamento;
                nfe.XML_Canc = xmlCancelamentoAssinado;
                nfe.XML_Retorno_Canc = nfeCancelamento.XML_Retorno_Canc;
                movimento.Dados_NFe = nfe;

                // Persisted only on an accepted status. On any other status, the in-memory sale is
                // returned without these fields.
                MovimentoBLL.saveNfeTransaction(movimento);
            }

            obj.Movimento = movimento;

            return obj;
        }
        /// <summary>
        /// Repeats an item. A fractioned product goes through addDemaisItensWS with the logged user
        /// as vendor and no label value, which is the normal launch path. Other products are copied
        /// together with their related items. Either way, the new item then goes through
        /// printItemAfterSelecao.
        /// </summary>
        public static MovimentoResponseWs repetirItem(ParameterWS parameterWs, Guid ideMovimentoProduto, Guid ideMovimento, decimal qtde)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);
            Gourmet_ConfigBLL.validUserLogado();

            var obj = new MovimentoResponseWs(parameterWs.Token);
            var movProd = Movimento_ProdutoBLL.getAndValidMovimentoProduto(ideMovimentoProduto, ideMovimento);
            var movimento = MovimentoBLL.get(ideMovimento);

            Movimento_ProdutoBLL.isValidForRepetirItemOrAlterarQtdeItem(movProd, movimento);
            Movimento_Produto novo;
            if (movProd.Produto.Fracionado)
                novo = addDemaisItensWS(ideMovimento, Login.get.User.Ide, movProd.Produto.Codigo, qtde, 0, parameterWs).Movimento_Produto;
            else
                novo = Movimento_ProdutoBLL.createMovProdWithRelacionadosTransaction(movProd, movimento, null, qtde);

            printItemAfterSelecao(novo.Ide, movimento.Ide, parameterWs);

            return obj;
        }
        /// <summary>
        /// Changes an item's quantity. With the general AlterarQtdeItem permission, any item may
        /// change. Without it, an unprinted item (default print date) needs
        /// AlterarQtdeItemNaoImpresso, and a printed item raises an exception. Products sold by
        /// price use the price-based update, and the item then goes through printItemAfterSelecao.
        /// </summary>
        public static MovimentoResponseWs alterarQtdeProduto(ParameterWS parameterWs, Guid ideMovimentoProduto, Guid ideMovimento, decimal qtde)
        {
            Usuarios_Ativos_LogBLL.validTokenDroid(parameterWs);
            Gourmet_ConfigBLL.validUserLogado();

            var obj = new MovimentoResponseWs(parameterWs.Token);
            var movimento = MovimentoBLL.get(ideMovimento);
            var movProd = Movimento_ProdutoBLL.getAndValidMovimentoProduto(ideMovimentoProduto, movimento.Ide);
            var valida = PermissionValidatorBLL.valPermissaoBool(Tela.AlterarQtdeItem, funcionario: Login.get.User);

            if (!valida && movProd.Impressao_Data.isDefaultDate())
                PermissionValidatorBLL.valPermissao(Tela.AlterarQtdeItemNaoImpresso, funcionario: Login.get.User);
            else if (!valida)
                throw new ExceptionFP(PermissionValidatorBLL.concatMessageExceptionAndPermissao(PermissionValidatorBLL.getMessageErro(), Tela.AlterarQtdeItem.Codigo));

            Movimento_ProdutoBLL.isValidForRepetirItemOrAlterarQtdeItem(movProd, movimento);
            if (movProd.Produto.Venda_Por_Preco)
                Movimento_ProdutoBLL.atualizaQtdeProdutoByPreco(movimento, movProd.Ide, qtde);
            else
                Movimento_ProdutoBLL.atualizaQtdeProduto(movimento, movProd.Ide, qtde);

            printItemAfterSelecao(movProd.Ide, movimento.Ide, parameterWs);

            return obj;
        }
    }
}
