/*
 * Models the PDV's action buttons and its payment-form entries as one type, and keeps a static
 * catalog of the fixed buttons. Each static readonly field near the end is built by the numbered
 * constructor. That constructor adds the new item to both the code-keyed dictionary and the
 * ordered list, so all 89 entries exist no later than the first read of any static field. The
 * implicit conversions look items up in that dictionary, by code or by case-insensitive
 * description, and the sorted property reads the list. Payment-form items come from the Guid
 * constructor, are tagged FORMA_PAGAMENTO and are not added to either collection, so the lookups
 * do not see them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entity
{
    /// <summary>
    /// Binary serialization carries only instance state, so a deserialized item is a new object. It
    /// is not in values or ButtonItens, and it is not the same reference as fields such as Sair;
    /// compare by Codigo or getCodigoOrFormaPagamentoIde instead.
    /// </summary>
    [Serializable()]
    public class ButtonItem
    {
        #region Constructors

        /// <summary>
        /// Builds a blank item that is not added to the catalog. Because of that, converting the
        /// int 0 back to a ButtonItem gives null rather than this object.
        /// </summary>
        public ButtonItem()
        {
            this.Codigo = 0;
            // The chained assignment runs right to left and sets all six string properties to
            // string.Empty, so none of them start null, unlike in the other two constructors.
            this.Descricao = this.Shortcut = this.getUriImagemTipo = this.DescricaoComplemento = this.DescricaoComplemento2 = this.DescricaoFuncao = string.Empty;
            this.ExibirAtalhoPdv = true;
            this.FormaPagamento__Ide = Guid.Empty;
            // Each blank item gets its own FormaPagamento instance, so Forma_Pagamento is not null
            // even though Tipo is BUTTON.
            this.Forma_Pagamento = new FormaPagamento();
            // With Tipo BUTTON and Codigo 0, getCodigoOrFormaPagamentoIde returns "0" for a blank
            // item.
            this.Tipo = TIPO.BUTTON;
        }

        /// <summary>
        /// Catalog constructor used by every static button below. It adds the item to values and
        /// then to ButtonItens, so ButtonItens keeps declaration order. DescricaoComplemento and
        /// DescricaoComplemento2 are not assigned here and stay null.
        /// </summary>
        public ButtonItem(int codigo, string descricao, string shortcut, string uriImagem, bool exibirAtalhoPdv, string descricaoFuncao)
        {
            this.Codigo = codigo;
            this.Descricao = descricao;
            this.Shortcut = shortcut;
            this.getUriImagemTipo = uriImagem;
            this.ExibirAtalhoPdv = exibirAtalhoPdv;
            this.FormaPagamento__Ide = Guid.Empty;
            this.Forma_Pagamento = new FormaPagamento();
            this.Tipo = TIPO.BUTTON;
            // Dictionary.Add throws ArgumentException on a code that is already present, so every
            // code must be unique. Thrown from a static field initializer, it surfaces as
            // TypeInitializationException and leaves the whole type unusable. The throw happens
            // before ButtonItens.Add, so a rejected item ends up in neither collection.
            values.Add(this.Codigo, this);

            ButtonItens.Add(this);
            this.DescricaoFuncao = descricaoFuncao;
        }

        /// <summary>
        /// Wraps a payment form as a button. Codigo is 0, and the given FormaPagamento reference
        /// and Guid are stored as passed. Neither values nor ButtonItens is touched, so the int and
        /// string conversions cannot find these items. DescricaoFuncao and both complement strings
        /// are left null.
        /// </summary>
        public ButtonItem(Guid ideFormaPagamento, string descricao, string shortcut, string uriImagem, FormaPagamento formaPagamento)
        {
            this.Codigo = 0;
            this.Descricao = descricao;
            this.Shortcut = shortcut;
            this.getUriImagemTipo = uriImagem;
            this.ExibirAtalhoPdv = true;
            this.FormaPagamento__Ide = ideFormaPagamento;
            this.Forma_Pagamento = formaPagamento;
            // Because Tipo is not BUTTON, getCodigoOrFormaPagamentoIde returns FormaPagamento__Ide
            // as text in the Guid's default hyphenated format. A catalog button with code 3 would
            // return "3" instead.
            this.Tipo = TIPO.FORMA_PAGAMENTO;
        }

        #endregion Constructors

        #region "Properties"

        /// <summary>
        /// Codigo do itembutton
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// Descrição do itembutton
        /// </summary>
        public string Descricao { get; set; }

        /// <summary>
        /// Atalho do itembutton
        /// </summary>
        public string Shortcut { get; set; }

        /// <summary>
        /// Localizaçao da imagem do itembutton
        /// </summary>
        public string getUriImagemTipo { get; set; }

        /// <summary>
        /// Valor booleano para exibição do atalho na tela do PDV - Painel inferior
        /// </summary>
        public bool ExibirAtalhoPdv { get; set; }

        /// <summary>
        /// Guid da forma de pagamento
        /// </summary>
        public Guid FormaPagamento__Ide { get; set; }

        /// <summary>
        /// Tipo do item
        /// </summary>
        public TIPO Tipo { get; set; }

        /// <summary>
        /// Objeto FormaPagamento
        /// </summary>
        public FormaPagamento Forma_Pagamento { get; set; }

        /// <summary>
        /// Complemento informado em tela para case de forma de pagamento o complemento seria a Nsu
        /// </summary>
        public string DescricaoComplemento { get; set; }

        /// <summary>
        /// Segundo complemento informado em tela. Case de boleto o c2 seria a data do boleto
        /// </summary>
        public string DescricaoComplemento2 { get; set; }

        /// <summary>
        /// Será crucial para execução: respresentao as funcoes dos bottons
        /// </summary>
        public string DescricaoFuncao { get; set; }

        #endregion "Properties"

        #region Methods

        /// <summary>
        /// Retorna o código ou o id da forma de pagamento
        /// </summary>
        public string getCodigoOrFormaPagamentoIde
        { get => Tipo.Equals(TIPO.BUTTON) ? Codigo.ToString() : FormaPagamento__Ide.ToString(); }

        #endregion

        #region Conversões

        /// <summary>
        /// Lets an item stand where an int is expected, for example Sair becomes 1. There is no
        /// null check, so converting a null item throws NullReferenceException.
        /// </summary>
        public static implicit operator int(ButtonItem buttonItem) => buttonItem.Codigo;

        /// <summary>
        /// A null item converts to null through the null-conditional operator. Otherwise the text
        /// comes from ToString(), not from Descricao or Codigo.
        /// </summary>
        public static implicit operator string(ButtonItem buttonItem) => buttonItem?.ToString();

        /// <summary>
        /// Scans the dictionary's values linearly for the first item whose whole Descricao equals
        /// the text under current-culture, case-insensitive comparison. For example "sair" gives
        /// Sair and "pagamento" gives OutrasFormas, while "Voltar" does not match "Voltar
        /// autoatendimento". Unknown text and null give null. If two entries ever shared a
        /// description, which one is returned would depend on the dictionary's enumeration order.
        /// </summary>
        public static implicit operator ButtonItem(string nome) =>
           nome == null ? null : values.Values.FirstOrDefault(item => nome.Equals(item.Descricao, StringComparison.CurrentCultureIgnoreCase));

        /// <summary>
        /// TryGetValue leaves the out variable null when the code is missing. So 3 gives
        /// BuscaSequencia, while 0, negative numbers or 90 give null. Payment-form items all carry
        /// code 0 and their constructor does not register them.
        /// </summary>
        public static implicit operator ButtonItem(int codigo)
        {
            values.TryGetValue(codigo, out var buttonItem);
            return buttonItem;
        }

        #endregion Conversões

        #region "BUTTON ITEM"

        /// <summary>
        /// Registry from code to item, filled by the catalog constructor. Static field initializers
        /// run in text order, so this field must stay above the button fields. Moved below them, it
        /// would still be null when the first constructor calls Add, and type initialization would
        /// fail. It is not synchronized.
        /// </summary>
        protected static readonly IDictionary<int, ButtonItem> values = new Dictionary<int, ButtonItem>();

        /// <summary>
        /// Public, mutable list holding the same items as values, in declaration order (codes 1 to
        /// 89). Like values, it must be declared before the button fields. It shares items but not
        /// structure with the dictionary, so removing an item here still leaves it findable by code
        /// and by description.
        /// </summary>
        public static List<ButtonItem> ButtonItens = new List<ButtonItem>();

        /// <summary>
        /// FORMA DE PAGAMENTO
        /// </summary>
        public enum TIPO
        {
            /// <summary>
            /// Value 0, so an unassigned TIPO reads as BUTTON.
            /// </summary>
            BUTTON,
            /// <summary>
            /// Value 1. FormaPagamento below is an alias with the same value, so comparisons treat
            /// the two names as one value, and the platform does not specify which name ToString
            /// prints for 1.
            /// </summary>
            FORMA_PAGAMENTO,
            // The names the PDV's callers use
            FormaPagamento = FORMA_PAGAMENTO
        }

        /// <summary>
        /// Builds a new list on every read, ordered by Descricao with the default culture-sensitive
        /// string comparer. OrderBy is stable, so equal descriptions would keep catalog order.
        /// Changing the returned list does not change ButtonItens.
        /// </summary>
        public static List<ButtonItem> ButtonItemsOrderByDescricao
        { get => ButtonItens.OrderBy(i => i.Descricao).ToList(); }

        #endregion "BUTTON ITEM"

        #region "INICIAR NOVOS BOTOES"

        /// <summary>
        /// First catalog entry. Codes run from 1 to 89 without gaps in declaration order; a new
        /// button needs an unused code, such as 90, or the constructor throws during type
        /// initialization. ExibirAtalhoPdv is false here, as it is for Fechar, Voltar, Proximo and
        /// the page items.
        /// </summary>
        public readonly static ButtonItem Sair = new ButtonItem(codigo: 1, descricao: "Sair", shortcut: "alt+O", uriImagem: "/Resources/img/pdv/return.png", exibirAtalhoPdv: false,
                                                                descricaoFuncao: "saiDaVenda");

        /// <summary>
        /// Shortcut text such as "esc" is stored verbatim; nothing in this class parses or
        /// normalizes it.
        /// </summary>
        public readonly static ButtonItem Fechar = new ButtonItem(codigo: 2, descricao: "Fechar", shortcut: "esc", uriImagem: "/Resources/img/pdv/return.png", exibirAtalhoPdv: false,
                                                                descricaoFuncao: "callClose");

        public readonly static ButtonItem BuscaSequencia = new ButtonItem(codigo: 3, descricao: "Buscar Sequência", shortcut: "ctrl+F", uriImagem: "/Resources/img/pdv/search.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callSearchSeq");

        public readonly static ButtonItem JuntarMesa = new ButtonItem(codigo: 4, descricao: "Juntar Mesa", shortcut: "ctrl+M", uriImagem: "/Resources/img/pdv/juntarmesa.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callJuntarMesa");

        public readonly static ButtonItem ListarMesa = new ButtonItem(codigo: 5, descricao: "Listar Mesas", shortcut: "alt+M", uriImagem: "/Resources/img/pdv/search.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callListarMesas");

        public readonly static ButtonItem LiberarVenda = new ButtonItem(codigo: 6, descricao: "Liberar Venda", shortcut: "alt+L", uriImagem: "/Resources/img/pdv/unlocked.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callLiberaVenda");

        public readonly static ButtonItem ConsultarProduto = new ButtonItem(codigo: 7, descricao: "Consultar Produto", shortcut: "alt+H", uriImagem: "/Resources/img/pdv/search.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callConsultaProduto");

        /// <summary>
        /// Shares the function name callDescontoAcrescimo with DescontoAcrescimoVenda (code 22).
        /// DescricaoFuncao alone cannot tell the two apart, but Codigo 8 versus 22 can.
        /// </summary>
        public readonly static ButtonItem DescontoAcrescimoItem = new ButtonItem(codigo: 8, descricao: "Desconto/Acréscimo Item", shortcut: "alt+I", uriImagem: "/Resources/img/pdv/dollar.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callDescontoAcrescimo");

        public readonly static ButtonItem AbrirGaveta = new ButtonItem(codigo: 9, descricao: "Abrir Gaveta", shortcut: "alt+A", uriImagem: "/Resources/img/pdv/key.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callAbreGaveta");

        /// <summary>
        /// The shortcut is the single character "*", not a modifier combination.
        /// </summary>
        public readonly static ButtonItem QtdeValor = new ButtonItem(codigo: 10, descricao: "Qtde/Valor", shortcut: "*", uriImagem: "/Resources/img/pdv/barcode.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callQtde");

        public readonly static ButtonItem Ticket = new ButtonItem(codigo: 11, descricao: "Ticket", shortcut: "alt+S", uriImagem: "/Resources/img/pdv/print_tkt.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callTicket");

        public readonly static ButtonItem Nfce = new ButtonItem(codigo: 12, descricao: "NFC-e", shortcut: "alt+N", uriImagem: "/Resources/img/pdv/print.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callNFCe");

        /// <summary>
        /// Shortcut strings mix styles across the catalog, such as "alt+A", "alt Gr+U", "ctrl+F",
        /// "Ctrl+J" and "alt + 1". They are kept exactly as written, including case and spaces.
        /// </summary>
        public readonly static ButtonItem NfceExportar = new ButtonItem(codigo: 13, descricao: "NFC-e exportar", shortcut: "alt Gr+U", uriImagem: "/Resources/img/pdv/xml.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callExportarNFCe");

        public readonly static ButtonItem NfceCancelar = new ButtonItem(codigo: 14, descricao: "NFC-e Cancelar", shortcut: "alt+C", uriImagem: "/Resources/img/pdv/cancel.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callCancelaNFCe");

        public readonly static ButtonItem NotasContingencia = new ButtonItem(codigo: 15, descricao: "Notas em Contingência", shortcut: "alt+J", uriImagem: "/Resources/img/pdv/note-list.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callContingencia");

        public readonly static ButtonItem Cfe = new ButtonItem(codigo: 16, descricao: "CF-e", shortcut: "alt Gr+N", uriImagem: "/Resources/img/pdv/printcfe.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callCfe");

        public readonly static ButtonItem CfeExportar = new ButtonItem(codigo: 17, descricao: "CF-e exportar", shortcut: "alt Gr+R", uriImagem: "/Resources/img/pdv/xml.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callExportarCfe");

        public readonly static ButtonItem CfeCancelar = new ButtonItem(codigo: 18, descricao: "CF-e Cancelar", shortcut: "alt Gr+C", uriImagem: "/Resources/img/pdv/cancel.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callCancelaCfe");

        public readonly static ButtonItem LerQrCode = new ButtonItem(codigo: 19, descricao: "Ler QRCode", shortcut: "alt+B", uriImagem: "/Resources/img/pdv/search.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callHabilitaLeituraQRCode");

        public readonly static ButtonItem TrocaSimplificada = new ButtonItem(codigo: 20, descricao: "Troca simplificada", shortcut: "alt+Z", uriImagem: "/Resources/img/pdv/trocasimplificada.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callTroca");

        public readonly static ButtonItem CarneRapido = new ButtonItem(codigo: 21, descricao: "Carnê rápido", shortcut: "alt+E", uriImagem: "/Resources/img/pdv/safe.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callCarneRapido");

        /// <summary>
        /// Same DescricaoFuncao as DescontoAcrescimoItem; the description differs, so the string
        /// conversion still resolves each one separately.
        /// </summary>
        public readonly static ButtonItem DescontoAcrescimoVenda = new ButtonItem(codigo: 22, descricao: "Desconto/Acréscimo Venda", shortcut: "alt+D", uriImagem: "/Resources/img/pdv/dollar2.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callDescontoAcrescimo");

        public readonly static ButtonItem ResumoCaixa = new ButtonItem(codigo: 23, descricao: "Resumo Caixa", shortcut: "alt+R", uriImagem: "/Resources/img/pdv/shredder.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callRelatorioCaixaAberto");

        /// <summary>
        /// The quote characters in "alt+'-'" are part of the stored shortcut text, as they are in
        /// "alt+'+'" for EntradaCaixa.
        /// </summary>
        public readonly static ButtonItem RetiradaCaixa = new ButtonItem(codigo: 24, descricao: "Retirada de Caixa", shortcut: "alt+'-'", uriImagem: "/Resources/img/pdv/mail-remove.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callRetiradaCaixa");

        public readonly static ButtonItem EntradaCaixa = new ButtonItem(codigo: 25, descricao: "Entrada de Caixa", shortcut: "alt+'+'", uriImagem: "/Resources/img/pdv/mail-add.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callEntradaCaixa");

        public readonly static ButtonItem AlterarComposicao = new ButtonItem(codigo: 26, descricao: "Alterar Composição", shortcut: "alt+P", uriImagem: "/Resources/img/pdv/tag-checked.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callAlteraComposicao");

        public readonly static ButtonItem InformarVendedor = new ButtonItem(codigo: 27, descricao: "Informar Vendedor", shortcut: "alt+V", uriImagem: "/Resources/img/pdv/user-check.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callInformaVendedor");

        public readonly static ButtonItem TrocarTabela = new ButtonItem(codigo: 28, descricao: "Trocar tabela", shortcut: "alt+U", uriImagem: "/Resources/img/pdv/tags.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callTrocaTabela");

        public readonly static ButtonItem RelatorioGerenciais = new ButtonItem(codigo: 29, descricao: "Relatórios Gerenciais", shortcut: "alt+T", uriImagem: "/Resources/img/pdv/shredder.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callRelatoriosGerenciais");

        public readonly static ButtonItem TrocaOperacao = new ButtonItem(codigo: 30, descricao: "Troca operação", shortcut: "alt+W", uriImagem: "/Resources/img/pdv/exchange.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callTrocaOperacao");

        public readonly static ButtonItem TransformaOrcamentoVenda = new ButtonItem(codigo: 31, descricao: "Transforma orçamento em venda", shortcut: "alt+Q", uriImagem: "/Resources/img/pdv/transform.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callTransformaOrcamentoVenda");

        public readonly static ButtonItem CalcularPromoAtacarejo = new ButtonItem(codigo: 32, descricao: "Calcular Promoção/Atacarejo", shortcut: "alt+X", uriImagem: "/Resources/img/pdv/dollar.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callCalcPromocao");

        public readonly static ButtonItem Desefetivar = new ButtonItem(codigo: 33, descricao: "Desefetivar", shortcut: "alt+K", uriImagem: "/Resources/img/pdv/desefetivar.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callDesefetivar");

        /// <summary>
        /// DescricaoFuncao is empty here, as it is for CancelarLiberacao, Voltar, Proximo and the
        /// four page items.
        /// </summary>
        public readonly static ButtonItem LiberarMovimento = new ButtonItem(codigo: 34, descricao: "Liberar Movimento", shortcut: "alt Gr+A", uriImagem: "/Resources/img/pdv/keybridge.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: string.Empty);

        public readonly static ButtonItem CancelarLiberacao = new ButtonItem(codigo: 35, descricao: "Cancelar Liberação", shortcut: "ctrl+L", uriImagem: "/Resources/img/pdv/lock.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: string.Empty);

        public readonly static ButtonItem TefMenuAdministrativo = new ButtonItem(codigo: 36, descricao: "TEF - Menu Administrativo", shortcut: "alt+Y", uriImagem: "/Resources/img/pdv/note-list.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callTefMenuAdministrativo");

        public readonly static ButtonItem AtivarModoContingencia = new ButtonItem(codigo: 37, descricao: "Ativar modo contingência", shortcut: "alt+G", uriImagem: "/Resources/img/pdv/alarm.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callModoContingencia");

        public readonly static ButtonItem Limpar = new ButtonItem(codigo: 38, descricao: "Limpar", shortcut: "F5", uriImagem: "/Resources/img/pdv/notebook-text.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callLimpar");

        public readonly static ButtonItem Gravar = new ButtonItem(codigo: 39, descricao: "Gravar", shortcut: "F2", uriImagem: "/Resources/img/pdv/note-checked.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callGravar");

        /// <summary>
        /// Hidden from the shortcut bar and with an empty function name, like Proximo below.
        /// </summary>
        public readonly static ButtonItem Voltar = new ButtonItem(codigo: 40, descricao: "Voltar", shortcut: "alt+[", uriImagem: "/Resources/img/pdv/backward.png", exibirAtalhoPdv: false,
                                                                descricaoFuncao: string.Empty);

        public readonly static ButtonItem Proximo = new ButtonItem(codigo: 41, descricao: "Próximo", shortcut: "alt+]", uriImagem: "/Resources/img/pdv/forward.png", exibirAtalhoPdv: false,
                                                                descricaoFuncao: string.Empty);

        public readonly static ButtonItem InformarDetalhes = new ButtonItem(codigo: 42, descricao: "Informar detalhes", shortcut: "alt Gr+B", uriImagem: "/Resources/img/pdv/notebook-text.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callObservacao");

        public readonly static ButtonItem BuscaMovimento = new ButtonItem(codigo: 43, descricao: "Buscar movimentos", shortcut: "alt Gr+M", uriImagem: "/Resources/img/pdv/search.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callSearchMovimentos");

        /// <summary>
        /// The shortcut contains an arrow character, stored as ordinary Unicode text like the rest.
        /// </summary>
        public readonly static ButtonItem MovimentoAnterior = new ButtonItem(codigo: 44, descricao: "Movimento anterior", shortcut: "alt+←", uriImagem: "/Resources/img/pdv/backward.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callMovimentoAnterior");

        public readonly static ButtonItem MovimentoProximo = new ButtonItem(codigo: 45, descricao: "Próximo movimento", shortcut: "alt+→", uriImagem: "/Resources/img/pdv/forward.png", exibirAtalhoPdv: true,
                                                              descricaoFuncao: "callProximoMovimento");

        public readonly static ButtonItem CancelaConferenciaMesa = new ButtonItem(codigo: 46, descricao: "Cancelar conferência de mesa", shortcut: "alt Gr+Q", uriImagem: "/Resources/img/pdv/cancel.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callCancelarConferenciaMesa");

        public readonly static ButtonItem TefReimprimir = new ButtonItem(codigo: 47, descricao: "TEF - Reimprimir", shortcut: "ctrl+T", uriImagem: "/Resources/img/pdv/printer-text.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callReimprimirTef");

        /// <summary>
        /// The description is the uppercase "PAGAMENTO". Because the string lookup ignores case,
        /// "Pagamento" or "pagamento" also resolves to this item.
        /// </summary>
        public readonly static ButtonItem OutrasFormas = new ButtonItem(codigo: 48, descricao: "PAGAMENTO", shortcut: "alt Gr+O", uriImagem: "/Resources/img/pdv/pagamento.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callOutrasFormas");

        public readonly static ButtonItem CancelarItem = new ButtonItem(codigo: 49, descricao: "Cancelamento de item", shortcut: "alt Gr+I", uriImagem: "/Resources/img/pdv/trash.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callCancelarItem");

        public readonly static ButtonItem BuscaCliente = new ButtonItem(codigo: 50, descricao: "Escolha de cliente", shortcut: "alt Gr+L", uriImagem: "/Resources/img/pdv/client.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callBuscaCliente");

        public readonly static ButtonItem OutrasOpcoes = new ButtonItem(codigo: 51, descricao: "Outras Opções", shortcut: "alt Gr+P", uriImagem: "/Resources/img/pdv/note-add.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callOutrasOpcoes");

        public readonly static ButtonItem ImportarProdutosMovimento = new ButtonItem(codigo: 52, descricao: "Importar produtos - movimento", shortcut: "alt Gr+D", uriImagem: "/Resources/img/pdv/importproduto.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callImportarProdutosMovimento");

        public readonly static ButtonItem AssociarComanda = new ButtonItem(codigo: 53, descricao: "Associar/Remover comanda-mesa", shortcut: "alt Gr+S", uriImagem: "/Resources/img/pdv/note-add.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callAssociarComanda");

        public readonly static ButtonItem TransformaReservaVenda = new ButtonItem(codigo: 54, descricao: "Transforma reserva em venda", shortcut: "alt Gr+E", uriImagem: "/Resources/img/pdv/transform.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callTransformaReservaVenda");

        public readonly static ButtonItem GerenciarDelivery = new ButtonItem(codigo: 55, descricao: "Monitor delivery", shortcut: "alt Gr+K", uriImagem: "/Resources/img/pdv/truck.png", exibirAtalhoPdv: true,
                                                     descricaoFuncao: "callMonitorDelivery");

        public readonly static ButtonItem Delivery = new ButtonItem(codigo: 56, descricao: "Definir como Delivery", shortcut: "alt Gr+G", uriImagem: "/Resources/img/pdv/saiuentrega.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callDelivery");

        public readonly static ButtonItem NfsePrint = new ButtonItem(codigo: 57, descricao: "NFS-e", shortcut: "alt Gr+T", uriImagem: "/Resources/img/pdv/printnfse.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callPrintNfse");

        public readonly static ButtonItem NfseCancela = new ButtonItem(codigo: 58, descricao: "NFS-e Cancelar", shortcut: "alt Gr+J", uriImagem: "/Resources/img/pdv/cancel.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callCancelaNfse");

        public readonly static ButtonItem CancelarComissao = new ButtonItem(codigo: 59, descricao: "Cancelar comissão", shortcut: "alt Gr+X", uriImagem: "/Resources/img/pdv/cancel.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callCancelarComissao");

        /// <summary>
        /// The description is the text "1", with an empty image path and ExibirAtalhoPdv false. The
        /// string "1" resolves to this item, whereas the int 1 resolves to Sair.
        /// </summary>
        public readonly static ButtonItem Pagina1 = new ButtonItem(codigo: 60, descricao: "1", shortcut: "alt + 1", uriImagem: string.Empty, exibirAtalhoPdv: false,
                                                               descricaoFuncao: string.Empty);

        public readonly static ButtonItem Pagina2 = new ButtonItem(codigo: 61, descricao: "2", shortcut: "alt + 2", uriImagem: string.Empty, exibirAtalhoPdv: false,
                                                               descricaoFuncao: string.Empty);

        public readonly static ButtonItem Pagina3 = new ButtonItem(codigo: 62, descricao: "3", shortcut: "alt + 3", uriImagem: string.Empty, exibirAtalhoPdv: false,
                                                               descricaoFuncao: string.Empty);

        public readonly static ButtonItem AlterarComissao = new ButtonItem(codigo: 63, descricao: "Alterar comissão", shortcut: "alt Gr+Y", uriImagem: "/Resources/img/pdv/mail-add.png", exibirAtalhoPdv: true,
                                                               descricaoFuncao: "callAlterarComissao");

        public readonly static ButtonItem Frete = new ButtonItem(codigo: 64, descricao: "Frete", shortcut: "alt+F", uriImagem: "/Resources/img/pdv/truck.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callFrete");

        public readonly static ButtonItem Totem = new ButtonItem(codigo: 65, descricao: "Abrir totem", shortcut: "alt Gr+H", uriImagem: "/Resources/img/pdv/totem.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callTotem");

        public readonly static ButtonItem CancelarMesa = new ButtonItem(codigo: 66, descricao: "Cancelar Mesa", shortcut: "alt Gr+F", uriImagem: "/Resources/img/pdv/cancel.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callCancelarMesa");

        public readonly static ButtonItem Efetivar = new ButtonItem(codigo: 67, descricao: "Efetivar", shortcut: "alt Gr+V", uriImagem: "/Resources/img/pdv/efetivado.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callEfetivar");

        public readonly static ButtonItem ImprimirCarne = new ButtonItem(codigo: 68, descricao: "Imprimir Carnê", shortcut: "alt Gr+Z", uriImagem: "/Resources/img/pdv/imprimircarne.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callImprimirCarne");

        public readonly static ButtonItem SelecionarContato = new ButtonItem(codigo: 69, descricao: "Selecionar Contato", shortcut: "Ctrl+J", uriImagem: "/Resources/img/pdv/user-plus.png", exibirAtalhoPdv: true,
                                                                descricaoFuncao: "callClienteContato");

        public readonly static ButtonItem RecalcularImpostos = new ButtonItem(codigo: 70, descricao: "Recalcular Impostos", shortcut: "alt Gr+W", uriImagem: "/Resources/img/pdv/recalculaimpostos.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callRecalcularImpostos");

        public readonly static ButtonItem EncomendarProdutos = new ButtonItem(codigo: 71, descricao: "Encomendar produtos", shortcut: "Ctrl+Shift+E", uriImagem: "/Resources/img/pdv/4.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callEncomendarProdutos");

        public readonly static ButtonItem BuscarEncomendas = new ButtonItem(codigo: 72, descricao: "Buscar encomendas", shortcut: "Ctrl+Shift+R", uriImagem: "/Resources/img/pdv/search.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callBuscarEncomendas");

        public readonly static ButtonItem EnviarEmail = new ButtonItem(codigo: 73, descricao: "Enviar e-mail", shortcut: "Ctrl+E", uriImagem: "/Resources/img/pdv/mail-add.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callEnviarEmail");

        public readonly static ButtonItem ImprimirDav = new ButtonItem(codigo: 74, descricao: "DAV", shortcut: "Ctrl+D", uriImagem: "/Resources/img/pdv/print_tkt.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callImprimirDav");

        public readonly static ButtonItem ClonarMovimento = new ButtonItem(codigo: 75, descricao: "Clonar Movimento", shortcut: "Ctrl+K", uriImagem: "/Resources/img/pdv/importproduto.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callClonarMovimento");

        public readonly static ButtonItem FotoMovimento = new ButtonItem(codigo: 76, descricao: "Foto Movimento", shortcut: "Ctrl+I", uriImagem: "/Resources/img/pdv/upload.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callFotoMovimento");

        /// <summary>
        /// The description "Informar Vendedor 2" does not collide with "Informar Vendedor", because
        /// the string lookup compares whole strings, not prefixes.
        /// </summary>
        public readonly static ButtonItem InformarVendedor2 = new ButtonItem(codigo: 77, descricao: "Informar Vendedor 2", shortcut: "Ctrl+Shift+V", uriImagem: "/Resources/img/pdv/user-vendedor2.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callInformarVendedor2");

        public readonly static ButtonItem InformarClienteComissionado = new ButtonItem(codigo: 78, descricao: "Informar cliente comissionado", shortcut: "Ctrl+Shift+O", uriImagem: "/Resources/img/pdv/users-comissionado.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callInformarClienteComissionado");

        public readonly static ButtonItem InformarClienteComissionado2 = new ButtonItem(codigo: 79, descricao: "Informar cliente comissionado 2", shortcut: "Ctrl+Shift+P", uriImagem: "/Resources/img/pdv/users-comissionado.png", exibirAtalhoPdv: true,
                                                                  descricaoFuncao: "callInformarClienteComissionado2");

        public readonly static ButtonItem Nfe = new ButtonItem(codigo: 80, descricao: "NF-e", shortcut: "Ctrl+Shift+N", uriImagem: "/Resources/img/pdv/printnfe.png", exibirAtalhoPdv: true,
                                                              descricaoFuncao: "callNfe");

        public readonly static ButtonItem NfeExportar = new ButtonItem(codigo: 81, descricao: "NF-e exportar", shortcut: "Ctrl+Shift+U", uriImagem: "/Resources/img/pdv/xml.png", exibirAtalhoPdv: true,
                                                      descricaoFuncao: "callExportarNfe");

        public readonly static ButtonItem NfeCancelar = new ButtonItem(codigo: 82, descricao: "NF-e cancelar", shortcut: "Ctrl+Shift+C", uriImagem: "/Resources/img/pdv/cancel.png", exibirAtalhoPdv: true,
                                                      descricaoFuncao: "callCancelaNfe");

        /// <summary>
        /// Code 83 follows declaration order, so this page item does not continue the sequence 60
        /// to 62 of the other page items. Ordering by code and ordering by description therefore
        /// place it differently.
        /// </summary>
        public readonly static ButtonItem Pagina4 = new ButtonItem(codigo: 83, descricao: "4", shortcut: "alt + 4", uriImagem: string.Empty, exibirAtalhoPdv: false,
                                                               descricaoFuncao: string.Empty);

        public readonly static ButtonItem VoltarAutoatendimento = new ButtonItem(codigo: 84, descricao: "Voltar autoatendimento", shortcut: "Ctrl+Shift+A", uriImagem: "/Resources/img/pdv/exchange.png", exibirAtalhoPdv: true,
                                                              descricaoFuncao: "callVoltarAutoatendimento");

        /// <summary>
        /// Reuses the image path of RecalcularImpostos; image paths are not required to be unique.
        /// </summary>
        public readonly static ButtonItem AnaliseDeLucratividade = new ButtonItem(codigo: 85, descricao: "Análise de lucratividade", shortcut: "Ctrl+Shift+L", uriImagem: "/Resources/img/pdv/recalculaimpostos.png", exibirAtalhoPdv: true,
                                                                                  descricaoFuncao: "callAnaliseDeLucratividade");

        /// <summary>
        /// Shares its image path with BuscaSorteio below.
        /// </summary>
        public readonly static ButtonItem ObservacoesProduto = new ButtonItem(codigo: 86, descricao: "Observação do produto", shortcut: "Ctrl+O", uriImagem: "/Resources/img/pdv/0.png", exibirAtalhoPdv: true,
                                                                                  descricaoFuncao: "callObsProduto");


        public readonly static ButtonItem BuscaSorteio = new ButtonItem(codigo: 87, descricao: "Busca de sorteios", shortcut: "Ctrl+Shift+S", uriImagem: "/Resources/img/pdv/0.png", exibirAtalhoPdv: true,
                                                                                descricaoFuncao: "callBuscaSorteio");

        public readonly static ButtonItem ImprimirDavNfse = new ButtonItem(codigo: 88, descricao: "DAV NFS-e", shortcut: "Ctrl+Shift+D", uriImagem: "/Resources/img/pdv/print_tkt.png", exibirAtalhoPdv: true,
                                                                                  descricaoFuncao: "callImprimirDavNfse");

        /// <summary>
        /// Last catalog entry with code 89, so ButtonItens holds 89 items once the type is
        /// initialized.
        /// </summary>
        public readonly static ButtonItem AcertoDataEmprestimo = new ButtonItem(codigo: 89, descricao: "Acerto data empréstimo", shortcut: "Ctrl+Shift+M", uriImagem: "/Resources/img/pdv/4.png", exibirAtalhoPdv: true,
                                                                                descricaoFuncao: "callAcertoDataEmprestimo");

        #endregion "INICIAR NOVOS BOTOES"
    }
}
