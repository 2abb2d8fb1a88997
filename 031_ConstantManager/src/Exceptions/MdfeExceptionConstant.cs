/*
 * Validation messages for the MDF-e freight manifest form. They cover the payer, payment
 * components and installments, supplier and general CNPJ/CPF, toll value, contractor and CIOT.
 * They also cover contract data, terms, vehicle category, and a manifest already issued.
 */
namespace ConstantManager.Exceptions
{
    public class MdfeExceptionConstant
    {
        public const string ResponsavelNaoSelecionado = "Selecione um responsável pelo pagamento do frete.";

        public const string TipoComponenteObrigatorio = "Selecione um tipo de componente.";

        public const string ValorComponenteObrigatorio = "Informe o valor do componente.";

        public const string FormaDePagamentoObrigatorio = "Selecione uma forma de pagamento.";

        public const string ParcelaObrigatoria = "Informe a parcela.";

        public const string ValorParcelaObrigatorio = "Informe o valor da parcela.";

        public const string ComponenteObrigatorio = "Informe um componente.";

        public const string CnpjFornecedoraObrigatorio = "Informe o CNPJ da fornecedora.";

        /// <summary>
        /// A general CNPJ/CPF requirement, separate from the supplier's CNPJ in
        /// CnpjFornecedoraObrigatorio.
        /// </summary>
        public const string CnpjCpfObrigatorio = "CNPJ / CPF obrigatório.";

        public const string ValorPedagioObrigatorio = "Informe o valor do pegadio.";

        public const string ContratanteObrigatorio = "Informe o contratante.";

        public const string CiotObrigatorio = "CIOT obrigatório.";

        /// <summary>
        /// Separate from CiotObrigatorio: this one covers a CIOT number entered with too few
        /// digits.
        /// </summary>
        public const string CiotIncompleto = "O número do CIOT está incompleto.";

        /// <summary>
        /// Once any contract data is added, the contract number and value are both required.
        /// </summary>
        public const string NumeroEValorContratoObrigatorio = "Para adicionar informações do contrato é obrigatório informar número e valor do contrato.";
        
        public const string PrazoObrigatorio = "Informe o(s) prazo(s).";

        public const string CategoriaVeicularObrigatoria = "Informe a categoria veicular.";

        /// <summary>
        /// Used when the MDF-e has already been issued.
        /// </summary>
        public const string MovimentoBloqueado = "MDFe já foi emitida.";

        public const string ValorContratoPagamentoObrigatorio = "Informe o valor do contrato";

        public const string InformacoesFormaPagamentoObrigatorio = "Informe os dados adicionais relacionados a forma de pagamento";
    }
}
