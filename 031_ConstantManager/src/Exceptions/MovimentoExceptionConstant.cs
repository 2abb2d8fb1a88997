/*
 * Collects the Portuguese messages for failed checks on movements, plus a few progress notices.
 * The checks cover sequences, item entry, fiscal notes, payment totals, tables, reserves, order
 * conferencing and agricultural data. All are public compile-time constants, grouped by blank
 * lines into related topics. Nothing here runs: callers read each value through the class name.
 * Because const values are copied into every assembly that uses them at compile time, rewording a
 * message reaches callers only once they are rebuilt. Three messages hold a {0} placeholder, and
 * two int constants set the caps that the messages right after them report.
 */
namespace ConstantManager.Exceptions {
    /// <summary>
    /// Only constants are declared, and C# constants are implicitly static, so each member is read
    /// as MovimentoExceptionConstant.NAME without any instance.
    /// </summary>
    public class MovimentoExceptionConstant {
        /// <summary>
        /// Reports that the selected movement could not be identified at all, unlike
        /// SEQUENCIA_NAO_PERTENCE_FILIAL_LOGADA and MovimentoNaoPertenceEssaFilial, which cover a
        /// record found in another branch.
        /// </summary>
        public const string MOVIMENTO_NAO_ENCONTRADO = "Não foi possível identificar o movimento selecionado.";
        /// <summary>
        /// A status notice ('Updating movement.') rather than an error text, as is
        /// CARREGANDO_DADOS_MOVIMENTO.
        /// </summary>
        public const string ATUALIZANDO_MOVIMENTO = "Atualizando movimento.";
        /// <summary>
        /// Points the user to the Entrada screen, where the default operation has to be configured,
        /// so the screen name is part of the text.
        /// </summary>
        public const string OPERACAO_PADRAO_NAO_CONFIGURADA = "Operação padrão não configurada na tela de Entrada.";
        public const string SequenciaNaoExiste = "Sequência não existe.";
        public const string SEQUENCIA_NAO_CORRESPONDE_ENTRADA = "Sequência não corresponde a uma entrada.";
        /// <summary>
        /// An operation that is already effective may not be changed; MOVIMENTO_EFETIVADO states
        /// the same condition more briefly.
        /// </summary>
        public const string OPERACAO_JA_EFETIVADA = "Operação já efetivada não é permitido alterar";
        public const string GRAVAR_SEQUENCIA = "Grave a sequência antes";
        /// <summary>
        /// Same text as SequenciaComAlteracoes, but the two are separate constants, so rewording
        /// one leaves the other unchanged and they stop comparing equal as strings.
        /// </summary>
        public const string GRAVAR_ALTERACAO = "Sequência teve alterações, grave antes de prosseguir";

        /// <summary>
        /// Manufactured products may be added only when marked to lower stock through a production
        /// order; ItensFabricadosSemBaixaDeEstoque and PRODUTO_FABRICADO_RESERVA word the same
        /// condition differently.
        /// </summary>
        public const string PRODUTO_FABRICADO_ENTRADA_ESTOQUE = "Não é possível adicionar item fabricado caso não esteja marcado para baixar estoque via ordem de produção.";
        public const string PRODUTO_NAO_ENCONTRADO = "Não foi possível encontrar um produto com esse código digitado";
        /// <summary>
        /// Tells the user to press the up-arrow key to choose the grid, so the key is written into
        /// the text and must match the key binding.
        /// </summary>
        public const string DEFINIR_GRADE = "Produto de grade pressione seta para cima para escolher a grade";
        /// <summary>
        /// This constant and INFORMAR_QUANTIDADE ask for the item's total value and its quantity
        /// respectively.
        /// </summary>
        public const string INFORMAR_VALOR = "Informe o valor total do item";
        public const string INFORMAR_QUANTIDADE = "Informe a quantidade do item";
        public const string MOVIMENTO_EFETIVADO = "Movimento já efetivado.";
        public const string LANCAMENTO_KIT = "Não é permitido lançamento de Kit.";
        public const string REMOVER_LINHAS = "Não existem linhas a remover";
        public const string OPERACAO_NAO_PERMITE_NFE = "Operação não permite a emissão de NF-e";
        /// <summary>
        /// Differs from SequenciaDesefetivaParaNFe only by the comma after 'desefetivada', so the
        /// two are not equal as strings.
        /// </summary>
        public const string SEQUENCIA_DESEFETIVADA = "Sequência desefetivada não é possível enviar Nota Fiscal";
        /// <summary>
        /// This constant, NF_DEVE_AUTORIZAR, AUTORIZA_CANCELAR_NF and
        /// NF_AUTORIZADA_CANCELADA_PARA_EXPORTAR state the note status each action needs:
        /// authorized to print or cancel, and authorized or cancelled to export.
        /// </summary>
        public const string AUTORIZA_IMPRESSAO_NF = "Nota Fiscal deve estar Autorizada para impressão";
        public const string SELECIONE_IMPRESSORA = "Selecione uma impressora!";
        public const string ENCONTRE_GRAVE_SEQUENCIA = "Encontre ou grave uma sequência antes";
        public const string NF_DEVE_AUTORIZAR = "Nota Fiscal deve estar Autorizada";
        public const string AUTORIZA_CANCELAR_NF = "Nota Fiscal deve estar Autorizada para ser cancelada";
        public const string NF_AUTORIZADA_CANCELADA_PARA_EXPORTAR = "Nota Fiscal deve estar Autorizada ou Cancelada para ser exportada";
        /// <summary>
        /// Correction letters may be issued only for authorized notes.
        /// </summary>
        public const string CARTAO_CORRECAO = "Só é permitido emitir Carta de Correção para notas Autorizadas";
       /// <summary>
       /// Coupon printing needs an effective operation, while carnê printing (next) needs effective
       /// financial entries, so the two states are separate.
       /// </summary>
       public const string EFETIVAR_OPERACAO = "A operação precisa estar efetivada para imprimir o cupom";
        public const string FinanceiroEfetivadoCarne = "O movimento precisa ter financeiro efetivado para imprimir o carnê";
        /// <summary>
        /// Blocks a second fiscal coupon for the same operation.
        /// </summary>
        public const string CUPOM_FISCAL = "Cupom Fiscal já emitido para essa operação";
        public const string MovimentoNaoEPedidoCompra = "O movimento selecionado não é um pedido de compra";

        /// <summary>
        /// An operation must be effective before it can be undone.
        /// </summary>
        public const string OPERACAO_DEVE_EFETIVAR = "A operação deve estar efetivada para ser desfeita";

        public const string OPERACAO_OBRIGATORIO = "Operação é obrigatório";
        public const string INFORMAR_FUNCIONARIO = "Informe um funcionário";
        public const string SELECIONAR_TABELA_PRECO = "Selecione uma tabela de preço";

        /// <summary>
        /// A default cost table must be set before XML import, and MOVIMENTO_POSSUI_ITEMS_LIMPAR
        /// adds that the screen must first be cleared of active or removed items.
        /// </summary>
        public const string INFORMAR_TABELA_CUSTO_XML = "É necessário informar uma tabela de custo padrão antes de importar o XML";
        public const string GravarMovimentoAntes = "Grave o movimento antes";
        public const string SELECIONAR_REGISTRO = "Selecione um registro.";
        public const string NAO_GEROU_TRANSFERENCIA = "Não foi possível gerar a transferência";
        public const string SELECIONAR_FORNECEDOR = "Selecione um fornecedor";
        /// <summary>
        /// Asks the user to choose which kind of date to search service orders by.
        /// </summary>
        public const string DATA_OS_NAO_INFORMADA = "Selecione um típo de data para a busca de Ordens de serviço";

        /// <summary>
        /// Reports a final total that no longer matches and advises reloading, since the sale may
        /// have changed at another terminal; MovimentoDivergente gives the same advice for other
        /// differing data.
        /// </summary>
        public const string TOTAL_DIVERGENTE = "Total final divergente. A venda pode ter sido alterada em outro terminal, tente recarrega-la.";
        public const string SELECIONE_MOVIMENTO_NA_ABA_MOVIMENTO = "Selecione um movimento na aba de Movimentos";
        public const string CARREGANDO_DADOS_MOVIMENTO = "Carregando dados do movimento...";

        public const string PRODUTO_BLOQUEADO_PARA_MOVIMENTACAO = "Produto bloqueado para movimentação";
        /// <summary>
        /// Covers a sequence that exists but belongs to a branch other than the logged-in one.
        /// </summary>
        public const string SEQUENCIA_NAO_PERTENCE_FILIAL_LOGADA = "Sequência não pertence a filial logada.";
        public const string DIGITE_NUMERO_SEQUENCIA_VALIDO = "Digite um número de sequência válido";
        public const string NAO_POSSIVEL_DETERMINAR_COMPORTAMENTO_LANC_ITEM = "Não foi possível determinar o comportamento do lançamento de itens";
        /// <summary>
        /// This constant and the next state the two directions of one rule: loan operations need a
        /// settlement date, and other movements must not carry one.
        /// </summary>
        public const string DATA_ACERTO_INVALIDA = "É necessário informar a data de acerto para operações do tipo empréstimo";
        public const string DATA_ACERTO_SOMENTE_PARA_EMPRESTIMO = "Só é necessário preencher a data de acerto para movimentos do tipo empréstimo";

        /// <summary>
        /// Covers a negative discount on its own, while TOTAL_DESCONTO_NAO_PODE_NEGATIVO and
        /// TOTAL_JUROS_NAO_PODE_NEGATIVO cover the applied totals.
        /// </summary>
        public const string DESCONTO_NAO_PODE_SER_NEGATIVO = "Desconto não pode ser negativo.";
        public const string TIPO_MOVIMENTACAO_NAO_IDENTIFICADO = "Não foi possível identificar o tipo de movimentação";
        /// <summary>
        /// Receiving mode and, at MODO_TROCA_ATIVO, exchange mode each block other functions while
        /// active.
        /// </summary>
        public const string MODO_RECEBIMENTO_ATIVADO = "Modo recebimento ativado, não é permitido executar essa função.";
        /// <summary>
        /// Editing requires the release on the server to be cancelled first;
        /// GravarAntesDeLiberarMovimento states the matching precondition for releasing.
        /// </summary>
        public const string CANCELAMENTO_SERVIDOR_PENDENTE = "Necessário cancelar a liberação no servidor para poder editar o movimento.";
        public const string NAO_PERMITE_FAZER_TROCASIMPLIFICADA = "Usuário não tem autorização para Troca Avulsa.";
        public const string MODO_TROCA_ATIVO = "Modo troca ativado, não é permitido executar essa função.";
        public const string NAO_PERMITE_DEVOLVER_SEM_PERMISSAO_RECEBER = "Não permite devolver itens sem a permissão de receber movimento.";
        /// <summary>
        /// Table and comanda cases: a movement merged into another table, a cancelled movement,
        /// adding tables to a sale already started, and tables with associated comandas.
        /// </summary>
        public const string MOVIMENTO_MESCLADO = "Movimento mesclado para outra mesa/comanda. Não é possível alterar";
        public const string MOVIMENTO_CANCELADO = "Movimento cancelado. Não é possível alterar";
        public const string NAO_PERMITE_MESA_VENDA_ABERTA = "Não é possivel adicionar mesas em uma venda já iniciada";
        public const string NAO_PERMITE_OPERACAO_MESA_ASSOCIADA = "Operação inválida para mesas com comandas associadas.";
        /// <summary>
        /// The per-payment-method discount and, on the next line, the interest summed over products
        /// must equal the amounts on the payment methods entered.
        /// </summary>
        public const string TOTAL_DESCONTO_PRODUTO_NAO_IGUAL_FORMA_PAGAMENTO = "Total de desconto por forma de pagamento dos produtos não confere com as formas lançadas.";
        public const string TOTAL_JUROS_PRODUTO_NAO_IGUAL_FORMA_PAGAMENTO = "Total de juros por forma de pagamento dos produtos não confere com as formas lançadas.";
        public const string TOTAL_JUROS_NAO_PODE_NEGATIVO = "Total de juros aplicado não pode ser negativo.";
        public const string TOTAL_DESCONTO_NAO_PODE_NEGATIVO = "Total de desconto aplicado não pode ser negativo.";
        public const string SELECIONAR_CLIENTE = "Selecione um cliente";
        /// <summary>
        /// Discounts are refused below a minimum movement value, and the minimum itself is not part
        /// of the text.
        /// </summary>
        public const string DESCONTO_NAO_PERMITIDO_MOV_VALOR_INFERIOR_MINIMO = "Desconto não permitido para movimento de valor inferior ao mínimo.";
        public const string VENDEDOR_OBRIGATORIO = "Vendedor é obrigatório";
        public const string DATA_MOVIMENTO_INVALIDA = "Data do movimento inválido.";
        public const string TIPO_OPERACAO_NAO_COMPATIVEL = "Tipo de operação selecionada não corresponde a operação a ser realizada";

        /// <summary>
        /// This constant and TIPO_OPERACAO_INCORRETO tell the user to contact support rather than
        /// to correct any input.
        /// </summary>
        public const string TIPO_MOVIMENTO_INCORRETO = "Tipo da movimentação incorreto, entre em contato com o suporte";
        public const string TIPO_OPERACAO_INCORRETO = "Tipo de operação incorreto, verifique com o suporte";
        /// <summary>
        /// The current operation must be of budget or reserve type, and
        /// OPERACAO_BAIXA_RETORNO_RESERVA_CONFIG requires both the reserve-return and the reserve
        /// write-off operations to be configured.
        /// </summary>
        public const string OPERACAO_NAO_ORCAMENTO = "Operação atual não é do tipo Orçamento.";
        public const string OPERACAO_NAO_RESERVA = "Operação atual não é do tipo Reserva.";
        public const string OPERACAO_BAIXA_RETORNO_RESERVA_CONFIG = "As operações de retorno de reserva e baixa de reserva devem ser configuradas.";
        public const string PRODUTO_FABRICADO_RESERVA = "Impossível pois movimento possui fabricados sem baixa de estoque via ordem de produção.";
        public const string OPERACAO_BLOQUEADA_DELIVERY_ATIVO = "Operação bloqueada para movimentos em processo de delivery.";
        /// <summary>
        /// Reports a second entry for the same fiscal note, while NotaDuplicada is a shorter,
        /// separate message about duplication.
        /// </summary>
        public const string ENTRADA_DUPLICADA_NOTA_FISCAL = "Já foi feito uma entrada referente a esta nota fiscal.";
        /// <summary>
        /// NFS-e checks: the operation must allow it, services must be present, products absent and
        /// taxation uniform; NFSE_EMITENTE_SEM_INSCRICAO_MUNICIPAL adds that the issuer needs a
        /// municipal registration.
        /// </summary>
        public const string OPERACAO_NAO_PERMITE_NFSE = "Operação não permite a emissão de NFS-e";
        public const string NFSE_SEM_SERVICO = "Não é possível enviar uma NFS-e sem serviços informados.";
        public const string NFSE_COM_PRODUTOS = "Não é possível enviar uma NFS-e com produtos informados.";
        public const string NFSE_COM_TRIBUTACAO_VARIADA = "Não é possível enviar uma NFS-e com produtos de tribuitações diferentes.";
        public const string PRODUTO_FATURAMENTO_PENDENTE = "Não é possivel lançar esse produto com dados do faturamento pendente.";
        public const string EDITAR_IMPOSTO_ITEM_JA_INCLUIDO = "Só é possível editar o imposto de um item ainda não incluso no movimento.";
        public const string MOVIMENTO_POSSUI_ITEMS_LIMPAR = "Movimento possui itens ativos ou removidos, obrigatório limpar a tela para importar um xml.";
        /// <summary>
        /// An exchange operation must have both financial and stock effects.
        /// </summary>
        public const string TROCA_NAO_PERMITIDA_PARA_ESSA_OPERACAO = "Operação para troca precisa de Financeiro e Estoque.";
        public const string CLIENTE_COMISSIONADO_IGUAL = "Cliente comissionado já informado.";
        /// <summary>
        /// Movements created in bridge mode block some operations, and outside bridge mode a
        /// sequence is required; MovimentoOsExceptionConstant states the same rule for OS codes.
        /// </summary>
        public const string OPERACAO_BLOQUEADA_MODO_BRIDGE = "Operação bloqueada para movimentos gerados em modo bridge.";
        public const string SEQUENCIA_OBRIGATORIA_MODO_BRIDGE = "Sequencia é obrigatório fora do modo Bridge";
        /// <summary>
        /// Reports a missing identifier for the movement, as
        /// MovimentoFinanceiroExceptionConstant.MOVIMENTO_IDE and
        /// MovimentoOsExceptionConstant.EXCEPTION_MOVIMENTO_OS_IDE do in their own classes.
        /// </summary>
        public const string NAO_FOI_GERADO_IDENTIFICADOR = "Não foi gerado o identificador para o movimento.";

        public const string MovimentoJaDesefetivado = "Sequencia já foi desefetivada.";
        /// <summary>
        /// Splitting is refused for items with related items (add-on, kit, combo);
        /// DesmembrmentoItensBalanca, DesmembrmentoItensPorPreco and DesmembrmentoItensFracionados
        /// add scale-exported, sold-by-price and fractional items.
        /// </summary>
        public const string DESMEMBRAMENTO_ITENS_RELACIONADOS = "Não é possível desmembrar itens que possuem relacionados (adicional, kit e combinado).";
        /// <summary>
        /// Tells the user to reload because a child movement was already generated.
        /// </summary>
        public const string MOVIMENTO_JA_POSSUI_FILHO = "Este movimento já gerou um movimento filho . Favor recarregá-lo!";
        public const string SELECIONE_AO_MENOS_UM_ITEM = "Selecione pelo menos 1 item do movimento principal.";
        public const string NFSE_EMITENTE_SEM_INSCRICAO_MUNICIPAL = "Não é possível enviar uma NFS-e com o emitente sem Inscrição Municipal.";
        /// <summary>
        /// Value floors: the final value may not fall below the original total, it must be above 0,
        /// and commission must be at least 0. For example, an original total of 100 with a final
        /// value of 95 breaks the first rule, and a final value of 0 breaks the second.
        /// </summary>
        public const string VALOR_FINAL_MOVIMENTO_MENOR_QUE_TOTAL_ORIGINAL = "Valor final do movimento não pode ser menor que o valor total original.";
        public const string VALOR_FINAL_NEGATIVO_OU_ZERADO = "Valor final não pode ser menor ou igual a 0.";
        public const string COMISSAO_NEGATIVA = "Comissão não pode ser menor que zero.";
        public const string MODO_RECEBIMENTO_NAO_POSSIVEL_ATIVAR = "Não é possível ativar o modo recebimento.";
        /// <summary>
        /// Addresses need a customer, and both delivery and billing addresses must belong to the
        /// movement's customer.
        /// </summary>
        public const string CLIENTE_NECESSARIO_PARA_GERENCIAR_ENDERECOS = "É necessário setar um cliente para informar os endereços.";
        public const string ENTREGA_ENDERECO_COM_CLIENTE_INCORRETO = "O endereço de entrega não pertence ao cliente informado no movimento.";
        public const string COBRANCA_ENDERECO_COM_CLIENTE_INCORRETO = "O endereço de cobrança não pertence ao cliente informado no movimento.";
        /// <summary>
        /// Freight rules: the plate's state is required and a chart-of-accounts entry for freight
        /// must be configured, while the next two messages report a movement with no freight or no
        /// freight value.
        /// </summary>
        public const string INFORME_UF_PLACA_FRETE = "Informe a UF da placa no frete";
        public const string PLANO_CONTA_FRETE = "Configure antes um plano de conta para frete";
        public const string MOVIMENTO_SEM_FRETE = "Movimento sem frete";
        public const string MOVIMENTO_SEM_VALOR_FRETE = "Movimento sem valor de frete";
        public const string SEM_ITENS_NO_MOVIMENTO = "Não há itens lançados no movimento";
        /// <summary>
        /// Net and gross weight may be zero but not negative.
        /// </summary>
        public const string VALOR_PESO_LIQUIDO_NEGATIVO = "O peso líquido não pode ser negativo";
        public const string VALOR_PESO_BRUTO_NEGATIVO = "O peso bruto não pode ser negativo";
        /// <summary>
        /// The 999 million ceiling is written into the text, so a different limit needs this
        /// message edited to match.
        /// </summary>
        public const string ValorRecebidoMaiorQueMilhao = "Valor recebido maior que 999 milhões.";
        /// <summary>
        /// Refuses to make a delivery movement effective here and names other applications to use
        /// instead; ImpossivelEfetivarRecebidoPDV likewise redirects the user.
        /// </summary>
        public const string ImpossivelEfetivarDeliveryMibevio = "Não é possível efetivar um movimento de delivery no MibeVio. Utilize o Gourmet ou o PDV.";
        /// <summary>
        /// A return note must reference a document.
        /// </summary>
        public const string NaoTemDocReferenciado = "Nota Fiscal de Devolução deve ter documento referenciado";
        /// <summary>
        /// Per-user price floors: this constant covers prices below the table, and
        /// NaoPodeAdicionarItemComValorAbaixoDoCusto covers values below cost.
        /// </summary>
        public const string NaoPodeAdicioarItemAbaixoDoValorDeTabela = "Este usuário não pode adicionar itens com preço abaixo da tabela.";
        public const string MovimentoEstoqueEfetivadoNaoPodeUsarFormaComCliente = "Movimento com estoque efetivado não pode usar forma com pedir cliente.";
        /// <summary>
        /// A reason is required to cancel an item. ObrigatorioMotivoParaCancelarMovimento and
        /// ObrigatorioMotivoParaDescontoMovimento extend this to movements and discounts.
        /// ObrigatorioMotivoParaCancelarMovimentoSemMotivoCadastrado covers the case where no
        /// reasons are registered.
        /// </summary>
        public const string ObrigatorioMotivoParaCancelarItem = "Obrigatório motivo para cancelar item.";
        /// <summary>
        /// Making a movement effective without checking its items first is not permitted for this
        /// user.
        /// </summary>
        public const string EfetueConferenciaAntes = "Sem permissão para efetivar sem conferir itens.";
        public const string ItensFabricadosSemBaixaDeEstoque = "Não é possível adicionar itens fabricados sem baixa de estoque por ordem de produção.";
        /// <summary>
        /// Type mismatches: the movement is not an exit, an MDF-e or an entry;
        /// MovimentoDiferenteDoTipoAjusteOuComplementar covers adjustment and complementary notes.
        /// </summary>
        public const string MovimentoDiferenteDoTipoSaida = "Movimento não corresponde a uma saída.";
        public const string MovimentoDiferenteDoTipoMdfe = "Movimento não corresponde a uma MDF-e.";
        public const string MovimentoDiferenteDoTipoEntrada = "Movimento não corresponde a uma Entrada.";
        /// <summary>
        /// Same wording as GRAVAR_ALTERACAO except for 'Movimento' in place of 'Sequência' and a
        /// final period.
        /// </summary>
        public const string MovimentoJaTeveAlteracaoGraveAntesProsseguir = "Movimento teve alterações, grave antes de prosseguir.";

        public const string MovimentoDesefetivadoOuApagado = "Movimento desefetivado ou apagado!";
        public const string OperacaoBloqueadaMovimentoAberto = "Operação bloqueada para movimentos em aberto.";

        public const string DesmembrmentoItensBalanca = "Não é possível desmembrar itens marcados para exportar para balança.";
        public const string DesmembrmentoItensPorPreco = "Não é possível desmembrar itens que estejam marcados para venda por preço.";
        public const string DesmembrmentoItensFracionados = "Não é possível desmembrar itens fracionados.";

        /// <summary>
        /// Purchase-order conferencing applies only to purchase movements, and the entry must not
        /// yet be effective. It cannot finish with items not found, missing, or priced below the
        /// order. An entry also cannot be made effective without it.
        /// </summary>
        public const string MovimentoCompraPedido = "Não é possível fazer conferência de pedido em um movimento que não é compra.";
        public const string ConferenciaPedidoMovimentoEfetivado = "Não permite abrir conferência de pedido com entrada já efetivada.";
        public const string ConferenciaPedidoItensNaoEncontrado = "Não é possível concluir conferência de pedido com item não encontrado.";
        public const string ConferenciaPedidoItensFaltando = "Não é possível concluir conferência de pedido com itens faltando.";
        public const string ConferenciaPedidoItensMenorPreco = "Não é possível concluir conferência com itens com preço menor que o pedido.";
        public const string EfetivarEntradaSemConferenciaPedido = "Não é possível efetivar entrada sem conferência de pedido";
        public const string AbrirConferenciaPedidoEfetivada = "Não é possível abrir conferência de pedido já efetivada.";

        public const string MovimentoNaoPossuiTipo = "Movimento não possui detalhamento";
        public const string ObrigatorioMotivoParaCancelarMovimento = "Obrigatório motivo para cancelar movimento.";
        public const string CreditoValorDesabilitadoCliente1 = "Essa opção está desabilitada para o cliente 1. Utilize processar por código de barras.";
        public const string CreditoDesabilitadoCliente1Mibevio = "Essa opção está desabilitada para o cliente 1. Utilize o PDV ou Gourmet.";
        public const string ObrigatorioMotivoParaDescontoMovimento = "Obrigatório motivo para desconto no movimento.";
        public const string ImpossivelEfetivarRecebidoPDV = "Não é possível efetivar no MibeVio um movimento recebido no Gourmet ou PDV nesta tela. Utilize o tipo de recebimento como PDV nas configurações desta tela.";
        public const string SequenciaDesefetivaParaNFe = "Sequência desefetivada, não é possível enviar Nota Fiscal";

        public const string MovimentoDiferenteDoTipoAjusteOuComplementar = "Movimento não corresponde a um movimento de nota ajuste ou complementar.";
        /// <summary>
        /// NF-e adjustment movements may not carry financial entries.
        /// </summary>
        public const string NFeAjusteComFinanceiro = "Não é possível lançar financeiro em movimento do tipo nf-e de ajuste";
        /// <summary>
        /// Combo entries are refused as kits are in LANCAMENTO_KIT, and
        /// NaoPermitidoEstoqueKitCombinado blocks stock changes for either kind.
        /// </summary>
        public const string LancamentoCombinado = "Não é permitido lançamento de Combinado.";

        public const string FreteInvalido = "Valor do frete inválido.";
        /// <summary>
        /// Financial entries must be reversed before the movement is made non-effective.
        /// </summary>
        public const string FinanceiroNecessarioEstornarDesefetivar = "Movimento possui financeiros que precisam ser estornados antes da desefetivação.";
        public const string InformeUmaMesa = "Informe uma mesa ou comanda!";
        public const string GravarAntesDeLiberarMovimento = "Movimento deve estar gravado para liberar.";
        public const string SequenciaComAlteracoes = "Sequência teve alterações, grave antes de prosseguir";

        /// <summary>
        /// NFC-e counterpart of OPERACAO_NAO_PERMITE_NFE and OPERACAO_NAO_PERMITE_NFSE.
        /// </summary>
        public const string OperacaoNaoPermiteNfce = "Operação não permite a emissão de NFC-e";
        public const string DesefetivaTerminal = "Desefetive o movimento no terminal";
        public const string EfetivadoNecessarioParaEmissaoNfProdutos = "Movimento deve estar efetivado para emissão de NF dos produtos";
        public const string SequenciaOrNotaInvalida = "Sequência ou nota inválida";
        /// <summary>
        /// A receipt date is required before an entry is made effective.
        /// </summary>
        public const string NecessarioInformarDataRecebimentoEntrada = "É necessário informar a data de recebimento para que a entrada seja efetivada!";

        public const string ReservaNaoEncontrada = "Reserva não encontrada.";

        /// <summary>
        /// Named for the failing case, while the text states the requirement that the final
        /// sequence be greater than the initial one; NfceInicialMaiorQueNfceFinal in
        /// MovimentoNfeExceptionConstant instead says greater or equal.
        /// </summary>
        public const string SequenciaInicialMaiorQueSequenciaFinal = "Sequência final deve ser maior que a sequência inicial.";
        public const string MovimentosNaoLocalizadosParaEnvio = "Não existem movimentos localizados para envio.";

        /// <summary>
        /// Integrated NFC-e setup: the product, the operation and the product's synchronization in
        /// the current branch each have a message, and ConfiguracaoIncompletaRecebimentoEletronico
        /// covers the general case.
        /// </summary>
        public const string ProdutoNaoConfiguradoRecebimentoEletronico = "Produto não configurado para emissão de NFC-e integrada";
        public const string OperacaoNaoConfiguradaRecebimentoEletronico = "Operação não configurada para emissão de NFC-e integrada";
        public const string ProdutoNaoSincronizadoNaFilialRecebimentoEletronico = "Produto não sincronizado na filial atual para emissão de NFC-e integrada";
        public const string ConfiguracaoIncompletaRecebimentoEletronico = "Configuração incompleta para emissão de NFC-e integrada. Por favor, revise a operação e produto";

        public const string NaoPermitidoEstoqueKitCombinado = "Não é permitido alterar estoque de produtos Kit ou Combinado";
        public const string MovimentoDivergente = "Movimento com informações divergentes. A venda pode ter sido alterada em outro terminal, tente recarrega-la.";
      
        public const string NaoExistemProdutosAdicionados = "Não existem produtos adicionados";

        public const string NaoPossivelDesefetivarMovimentoWeb = "Não é possível desefetivar movimento feito pelo MibeVio web";
        public const string CarregarMovimentoDesefetivadoDroid = "Não é possível carregar movimento desefetivado/cancelado";
        public const string MovimentoNaoPertenceEssaFilial = "Movimento não pertence a essa filial";
        public const string NaoExisteNotaAdicionada = "Não existe uma nota adicionada";
        public const string MovimentoOrdemServicoApenasTrocaOperacaoParaOrdemServico = "Este movimento é uma ordem de serviço. Escolha uma operação de ordem de serviço para trocar";
        /// <summary>
        /// An open table keeps its associated movement from being deleted.
        /// </summary>
        public const string ImpossivelApagarMovimentoAssociadoMesaAberta = "Não é possível apagar o movimento associado a uma mesa aberta";
        public const string TotalMovimentoAlterado = "O total do movimento foi alterado.";
        /// <summary>
        /// Freight needs at least one product that is not marked for pickup.
        /// </summary>
        public const string ImpossivelAplicarFreteComTodosProdutosComoRetirada = "Impossível aplicar frete com todos os produtos como retirada.";
        /// <summary>
        /// Generating a stock-count movement failed, and the text asks the user to check the stock
        /// quantity.
        /// </summary>
        public const string NaoFoiPossivelGerarMovimentoContagemEstoque = "Não foi possível gerar movimento, verifique a quantidade do estoque";
        public const string NotaDuplicada = "Nota Fiscal identificada como duplicada.";
        public const string NaoPodeAdicionarItemComValorAbaixoDoCusto = "Esse usuário não pode lançar itens abaixo do custo";
        /// <summary>
        /// Has a {0} item for the sequence number: string.Format(MovimentoJaImportado, 1234) gives
        /// 'Sequência 1234 já importada no movimento.', while calling string.Format with no
        /// argument throws FormatException.
        /// </summary>
        public const string MovimentoJaImportado = "Sequência {0} já importada no movimento.";
        public const string ModoAutoatendimentoNaoAtivado = "Modo autoatendimento não configurado";
        public const string InformacaoEnteGovernamentalNaoPreenchida = "É necessário preencher o percentual de redução";
        public const string ObrigatorioMotivoParaCancelarMovimentoSemMotivoCadastrado = "Obrigatório motivo para cancelar movimento mas não há motivos cadastrados. Faça o cadastro dos motivos.";

        /// <summary>
        /// Rejects an empty or invalid fiscal observation entry.
        /// </summary>
        public const string CampoVazioObservacaoDoFisco = "Campo do observação do fisco inválido";
        /// <summary>
        /// Cap on fiscal observations that pairs with the next message, so formatting
        /// QuantidadeMaximaAtingidaObsFiscal with this value reads '... atingida (20)'.
        /// </summary>
        public const int MaximoDeObservacoesFisco = 20;
        public const string QuantidadeMaximaAtingidaObsFiscal = "Quantidade máxima de observações do fisco atingida ({0})";

        /// <summary>
        /// Order import messages: an order imported twice, and an order that belongs to no lot.
        /// </summary>
        public const string PedidoCcmJaImportado = "Este pedido já foi importado do CCM";
        public const string PedidoNaoEstaEmLote = "Pedido não pertence a um lote";

        public const string CampoVazioDefensivoAgricola = "Campo do defensivo agrícola inválido";
        /// <summary>
        /// Cap of 30 pesticide entries, reported through
        /// QuantidadeMaximaAtingidaDefensivosAgricolas as '... atingida (30)' when formatted with
        /// this value; CampoVazioDefensivoAgricola covers an empty entry.
        /// </summary>
        public const int MaximoDeDefensivosAgricolas = 30;
        public const string QuantidadeMaximaAtingidaDefensivosAgricolas = "Quantidade máxima de defensivos agrícolas atingida ({0})";
        /// <summary>
        /// All required agricultural fields must be filled.
        /// </summary>
        public const string InformacoesAgropecuariasNaoPreenchidos = "É necessário preencher todas as informações obrigatórias de informações agropecuárias";
        /// <summary>
        /// Reports an incomplete CPF, the Brazilian individual taxpayer number.
        /// </summary>
        public const string CpfIncompleto = "CPF incompleto";
    }
}
