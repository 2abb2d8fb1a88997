/*
 * Supplies the texts of account receipt and payment flows: confirmations, progress lines shown
 * while generating installments and settling cheques, cards and pix, captions for open lists and
 * card types, and descriptions stored with generated movements. All are const strings, and only
 * DescricaoPixSaque has a format slot.
 */
namespace ConstantManager.Messages
{
    public class FinanceiroContaMessageConstant
    {
        public const string OPERACAO_SEM_RETORNO_CONFIRMAR = "Esta operação não pode ser desfeita. Deseja confirmar?";
        public const string GERAR = "Gerar";
        public const string SALVAR_SEM_MODELO_SELECIONADO = "Necessário informar um modelo de documento fiscal para gravar as informações tributárias";
        /// <summary>
        /// Descriptions for movements made during account receipt, paired as used/generated and as
        /// credit/debit in a bank account.
        /// </summary>
        public const string USADO_RECEBIMNTO_CONTAS = "Usado no recebimento de conta(s)";
        public const string GERADO_RECEBIMNTO_CONTAS = "Gerado no recebimento de conta(s)";
        public const string CREDITO_CONTA_BANCARIA = "Crédito em conta bancária do recebimento de conta(s)";
        public const string DEBITO_CONTA_BANCARIA = "Debito em conta bancária do recebimento de conta(s)";
        public const string VERIFICANDO_CONTAS = "Verificando contas...";
        public const string DiversosClientesLabelParaRecebimento = "Diversos clientes";
        /// <summary>
        /// Ends with ": " so the client name is appended.
        /// </summary>
        public const string ClienteLabel = "Cliente: ";
        public const string GeradoPagamentoContas = "Gerado do pagamento de varias contas";
        public const string GeradoRecebimentoRecebiveis = "Gerado do recebimento de recebíveis";
        public const string GeradoDoRecebimentoRecebiveis = "Gerado do recebimento de recebíveis";
        public const string GravandoCaixa = "Gravando caixa...";
        public const string GerandoRecebimentos = "Gerando recebimentos...";
        /// <summary>
        /// Ends with a space so an account identifier can follow.
        /// </summary>
        public const string BaixandoConta = "Baixando conta ";
        public const string TRANSFORMAR_TROCO_CREDITO = "Deseja transformar o troco em crédito?";
        public const string CONFIRMAR_TROCO = "Confirmar troco";
        public const string RECEBIMENTO_CANCELADO = "Recebimento cancelado";
        public const string GerandoParcelas = "Gerando parcelas...";
        public const string BaixandoCheques = "Baixando cheques...";
        public const string ContaEstornada = "Conta estornada com sucesso.";
        public const string DesejaEstonarConta = "Deseja estornar a conta com suas movimentações?";
        /// <summary>
        /// The Efetivando, Coletando and Lista...Aberto groups each cover cheque, card and pix with
        /// one text per payment kind, so a new kind needs a text in each group.
        /// </summary>
        public const string EfetivandoCheque = "Efetivando cheques...";
        public const string EfetivandoCartao = "Efetivando cartões...";
        public const string EfetivandoPix = "Efetivando pix...";
        public const string ColetandoCartoes = "Coletando cartões...";
        public const string ColetandoCheques = "Coletando cheques...";
        public const string ColetandoPix = "Coletando pix...";
        public const string ListaChequeAberto = "Lista de cheques em aberto";
        public const string ListaCartoesAberto = "Lista de cartões em aberto";
        public const string ListaPixAberto = "Lista de pix em aberto";
        /// <summary>
        /// A single long sentence that points the user to the installment tab when the amount
        /// entered is below the accounts' total.
        /// </summary>
        public const string ValorInformadoMenorQueOValorDaConta = "O valor informado para recebimento é menor que o valor das contas, você pode reparcelar a diferença na guia de parcelamento";
        public const string CartaoCredito = "Cartão de crédito";
        public const string CartaoDebito = "Cartão de débito";
        public const string CampoEditadoLote = "Atualizado.";
        /// <summary>
        /// Phrased as a question so the user can choose whether to continue the batch edit.
        /// </summary>
        public const string ContasPagarFechadas = "Existem contas quitadas e/ou estornadas que não podem alterar o valor, deseja continuar a edição em lote?";
        public const string TituloEdicaoEmLoteValor = "Edição em lote - valor";
        /// <summary>
        /// One slot: string.Format(DescricaoPixSaque, 50) yields "Pix saque - 50".
        /// </summary>
        public const string DescricaoPixSaque = "Pix saque - {0}";
    }
}
