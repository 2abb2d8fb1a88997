/*
 * Holds compile-time string constants with the Portuguese messages shown when financial account
 * rules fail: required fields, invalid values, reversal limits, customer credit checks, transfers
 * between cash boxes and accounts, GNRE data and batch editing. The class has no methods or state,
 * and callers read each message through the type name, e.g.
 * FinanceiroContaExceptionConstant.SALDO_INSUFICIENTE. Because every member is const, C# copies
 * the text into each compiled caller, so an edited message only appears in assemblies rebuilt
 * against this one.
 */
namespace ConstantManager.Exceptions
{
    /// <summary>
    /// The class is not static, but an instance carries nothing, since every member is a constant
    /// reached through the class name.
    /// </summary>
    public class FinanceiroContaExceptionConstant
    {
        /// <summary>
        /// The first group covers fields an account needs before saving; the three 'incorreto'
        /// messages that follow ask the user to contact support instead of correcting the input.
        /// </summary>
        public const string FILIAL_OBRIGATORIA = "Filial da conta é obrigatório";
        public const string IDE_INCORRETO = "Ide da conta incorreto, entre em contato com o suporte.";
        public const string PAGAR_RECEBER_INCORRETO = "Pagar e Receber da conta incorreto, entre em contato com o suporte";
        public const string TIPO_CONTA_INCORRETO = "Tipo da conta incorreto, entre em contato com o suporte";
        /// <summary>
        /// This member is in Pascal case among upper-case names, and since C# names are
        /// case-sensitive, references must use this exact spelling.
        /// </summary>
        public const string ClienteObrigatorio = "Cliente é obrigatório";
        public const string FORNECEDOR_OBRIGATORIO = "Fornecedor é obrigatório";
        public const string VENCIMENTO_OBRIGATORIO = "Vencimento é obrigatório";
        public const string EMISSAO_OBRIGATORIA = "Emissão é obrigatório";
        public const string VALOR_OBRIGATORIO = "Valor é obrigatório";
        public const string VALOR_FINAL_OBRIGATORIO = "Valor Final é obrigatório";
        public const string DESCRICAO_OBRIGATORIO = "Descrição é obrigatório";
        /// <summary>
        /// This message and VALOR_FINAL_INFERIOR_ZERO both describe a strict greater-than-zero
        /// rule, so an amount of 0 falls under them as well as a negative one.
        /// </summary>
        public const string VALOR_MAIOR_ZERO = "Valor deve ser maior que zero";
        public const string PLANO_CONTAS_OBRIGATORIO = "Plano de Contas é obrigatório";
        public const string VALOR_FINAL_INFERIOR_ZERO = "Valor final não pode ser inferior ou igual a zero";
        public const string CAIXA_OBRIGATORIO = "Caixa é obrigatório";
        public const string BANCO_OBRIGATORIO = "Banco é obrigatório";
        public const string NUMERO_CHEQUE_OBRIGATORIO = "Número do cheque é obrigatório";
        public const string ADMINISTRADORA_CARTAO_OBIRGATORIO = "Administradora do cartão é obrigatório";
        public const string TIPO_PARCELAMENTO_OBRIGATORIO = "Tipo de parcelamento é obrigatório";
        /// <summary>
        /// The length limit is not written into the text, so changing the limit needs no change
        /// here.
        /// </summary>
        public const string NUMERO_BOLETO_EXCEDE_TAMANHO = "O Número do Boleto excede o tamanho limite";
        public const string CONTA_BANCARIA_OBRIGATORIA = "Conta bancária é obrigatória";
        public const string TIPO_OBRIGATORIO = "O tipo é obrigatório";
        /// <summary>
        /// This has the same text as FaltaDadosParaGerarCredito further down, but they are separate
        /// constants, so editing one leaves the other as it is.
        /// </summary>
        public const string SEM_DADOS_PARA_CREDITO = "Falta dados para gerar o credito.";
        public const string NECESSARIO_SALVAR_PARA_EDITAR = "Confirme o lançamento antes de editar.";
        public const string INFORME_CONTA_SALVAR = "Informe uma conta antes de salvar.";
        /// <summary>
        /// The fiscal document group covers series, issue and entry dates, CFOP and note number; by
        /// its text, NUMERO_NOTA_OBRIGATORIO applies only once a fiscal document model is selected.
        /// </summary>
        public const string SERIE_DFE_INVALIDA = "Não foi possivel identificar a série do documento fiscal";
        public const string EMISSAO_DFE_INVALIDA = "Data emissão do documento fiscal inválida";
        public const string ENTRADA_DFE_INVALIDA = "Data entrada do documento fiscal inválida";
        public const string CFOP_DFE_INVALIDA = "Preencha um cfop válido";
        public const string VALOR_INVALIDO = "Preencha um valor válido.";
        public const string NUMERO_NOTA_OBRIGATORIO = "Numero nota é obrigatório quando selecionado um modelo de documento fiscal.";
        /// <summary>
        /// The customer credit checks say the credit must exist, belong to the customer, match the
        /// amount to receive, not be reused, and not exceed what is available.
        /// </summary>
        public const string CREDITO_INVALIDO = "Crédito de cliente inválido";
        public const string CREDITO_NAO_PERTENCE_CLIENTE = "Crédito não pertence a este cliente";
        public const string CODEBAR_CREDITO_NAO_IGUAL_VALOR_A_RECEBER = "CodeBar de crédito não é igual a valor informado a receber.";
        public const string CODE_BAR_REPETIDO = "Credito já utilizado.";
        /// <summary>
        /// Per this text, an issue date later than the due date is refused, while equal dates are
        /// not covered.
        /// </summary>
        public const string EMISSAO_MAIOR_VENCIMENTO = "Emissão maior que o vencimento.";
        public const string SALDO_INSUFICIENTE = "Saldo insuficiente";
        public const string SEM_CONTAS = "Não foram encontradas contas";
        public const string VALOR_MAIOR_CREDITO_DISPONIVEL = "Valor informado no crédito é superior ao crédito disponível";
        public const string ManutencaoApenasParaContasEmAberto = "Manutenção apenas para contas em aberto.";
        public const string SituacaoObrigatorio = "A situação é obrigatório";
        public const string NenhumBoletoEncontrado = "Nenhum boleto encontrado";
        public const string ValorFinalNaoPodeSerMenorQueAsContas = "Modo juros o valor final não pode ser menor que as contas.";
        public const string ChaveDfeNaoPertenceAoFornecedor = "Chave do documento fiscal não pertence ao fornecedor.";
        public const string FaltaDadosParaGerarCredito = "Falta dados para gerar o credito.";
        public const string RegistroJaAlterado = "Esse financeiro já foi alterado em outro local.";
        public const string NossoNumeroServidor = "Não foi possível gerar o Nosso Número do boleto no servidor.";
        public const string ExistePagamentoCheque = "Existem pagamentos com cheque utilizando este banco. Não foi possível excluir.";
        public const string FaltaReceber = "Falta receber";
        /// <summary>
        /// The reversal group lists when a reversal is refused: the account is not settled, related
        /// accounts or credit have movement, a payable was paid by cheque, the account came from a
        /// sale, or a payable has more than one payment form.
        /// </summary>
        public const string EstornarContaQuitada = "A conta precisa estar quitada para ser estornada.";
        public const string FinanceiroContaMovimentacao = "Não é possível estornar financeiro com movimentação nas contas relacionadas ou crédito.";
        public const string EstornarChequeContaAPagar = "Não é possível estornar uma conta a pagar feita por cheque";
        public const string EstornarFinanceiroVenda = "Não é possível estornar uma conta vinda diretamente de uma venda";
        public const string EstornarVariasContasAPagar = "Não é possível estornar uma conta a pagar com mais de uma forma de pagamento";
        public const string IntervaloInvalido = "Intervalo inválido para geração do contrato";
        /// <summary>
        /// Transfer messages come in parallel sets for cash, cheques, cards and pix, each asking
        /// for a branch and a destination and refusing the same cash box as source and destination;
        /// the pix set asks for an administrator instead of a cash box.
        /// </summary>
        public const string SelecioneFilialReceberDinheiro = "Selecione uma filial para receber o dinheiro";
        public const string SelecioneCaixaReceberDinheiro = "Selecione um caixa para receber o dinheiro";
        public const string NaoEPossivelTransferirDinheiroCaixa = "Não é possível transferir o dinheiro para o mesmo caixa";
        public const string SelecioneContaReceberDinheiro = "Selecione uma conta corrente para receber o dinheiro";
        public const string SelecioneCaixaReceberCheque = "Selecione um caixa para receber os cheques";
        public const string SelecioneFilialReceberCheque = "Selecione uma filial para receber os cheques";
        public const string NaoEPossivelTransferirChequeCaixa = "Não é possível transferir os cheques para o mesmo caixa";
        public const string SelecioneContaCorrenteReceberCheque = "Selecione uma conta corrente para receber os cheques";
        public const string SelecioneCaixaReceberCartao = "Selecione um caixa para receber os cartões";
        public const string SelecioneFilialReceberCartao = "Selecione uma filial para receber os cartões";
        public const string NaoEPossivelTransferirCartaoCaixa = "Não é possível transferir os cartões para o mesmo caixa";
        public const string SelecioneContaCorrenteReceberCartao = "Selecione uma conta corrente para receber os cartões";
        public const string SelecioneAdministradoraCartaoReceberPix = "Selecione uma administradora para receber o pix";
        public const string SelecioneFilialReceberPix = "Selecione uma filial para receber o pix";
        public const string NaoEPossivelTransferirCartaoPix = "Não é possível transferir o pix para o mesmo caixa";
        public const string SelecioneContaCorrenteReceberPix = "Selecione uma conta corrente para receber o pix";
        /// <summary>
        /// Withdrawal messages pair a request to adjust the balance with a nothing-to-withdraw
        /// notice, for cards, cheques and pix in turn.
        /// </summary>
        public const string AjusteSaldoCartao = "Ajuste o saldo dos cartões antes";
        public const string NaoExisteCartaoRetirado = "Não existem cartões a serem retirados";
        public const string AjusteSaldoCheque = "Ajuste o saldo dos cheques antes";
        public const string NaoExisteChequeRetirado = "Não existem cheques a serem retirados";
        public const string AjusteSaldoPix = "Ajuste o saldo do pix antes";
        public const string NaoExistePixRetirado = "Não existe pix a ser retirado";
        public const string EstornoDeveSerFeitoNaContaOriginal = "Estorno deve ser feito na conta originadora";
        public const string NecessarioContaQuitadaImpressaoRecebivel = "As contas precisam estar quitadas para a impressão de comprovante";
        public const string InicioContratoObrigatorio = "Início do contrato obrigatório";
        /// <summary>
        /// Each credit date rule here is inclusive, so a date equal to the reference date is
        /// allowed and only an earlier one is refused.
        /// </summary>
        public const string DataCreditoInvalida = "A data de lançamento do crédito não deve ser anterior à data atual";
        public const string DataCompetenciaCreditoInvalida = "A data de competência do crédito deve ser igual ou superior à data de emissão";
        public const string DataCompetenciaAnteriorDataAtual = "A data de competência do crédito deve ser igual ou superior à data atual";
        /// <summary>
        /// Ticket printing is limited to positive credits, so by this wording a credit of 0 is also
        /// excluded.
        /// </summary>
        public const string ValorInvalidoImpressao = "Impressão de ticket disponível apenas para créditos positivos";
        public const string TrocoMaiorQueDinheiro = "Sem crédito e com troco maior que o dinheiro";
        public const string VendedorObrigatorio = "Vendedor é obrigatório";
        /// <summary>
        /// The \n escape splits this message into two lines wherever the text is shown with line
        /// breaks honored.
        /// </summary>
        public const string ErroReplicarCartoesBancoLocal = "Não foi possível replicar os cartões para o banco local\nFaça a cydaro manual do bridge para atualizar as informações";
        public const string AdministradoraPixObrigatoria = "Administradora do pix é obrigatória";
        /// <summary>
        /// The GNRE messages cover its required fields: collection date, bank and agency, reference
        /// month and year, agreement number, and GNRE number.
        /// </summary>
        public const string ObrigatorioPreenchimentoParaGnre = "Preencha todos os campos obrigatórios para o cadastro do GNRE";
        public const string DataArrecadacaoGnreObrigatorio = "Preencha a data de arrecadação";
        public const string InformacoesBancoGnreObrigatorio = "Preencha as informações de banco e agência";
        public const string DadosReferenciaObrigatorios = "Preencha mês e ano do GNRE";
        public const string NumeroConvenioGnreObrigatorio = "Preencha o número do convênio";
        public const string NumeroGnreObrigatorio = "Preencha o número GNRE";
        public const string TelaBloqueadaParaBridge = "Não foi possível abrir no modo bridge.";
        /// <summary>
        /// The batch editing messages require a plan of accounts, a supplier and a value above
        /// zero; EdicaoEmLoteCancelada holds only the word for cancelled.
        /// </summary>
        public const string InformePlanoConta1 = "Informe o plano de contas para edição em lote.";
        public const string InformeFornecedor = "Informe o fornecedor para edição em lote.";
        public const string ValorZerado = "Informe um valor maior que zero para edição em lote.";
        public const string EdicaoEmLoteCancelada = "Cancelado";
    }
}
