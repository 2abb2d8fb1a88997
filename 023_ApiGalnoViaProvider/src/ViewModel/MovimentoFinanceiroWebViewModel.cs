/*
 * Holds one payment line of a movement as flat properties: the movement link, amount and due date,
 * cheque and card details, the payment method and installment used, and machine data for creation
 * and change. The class has no logic, so unset values keep their defaults and renaming a member
 * breaks the name-based mapping.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// MovimentoFinanceiro as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class MovimentoFinanceiroWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public Guid Movimento__Ide { get; set; }
        public int Filial { get; set; }
        public int Sequencia { get; set; }
        public string Tipo { get; set; }
        public int Banco__Codigo { get; set; }
        public Guid AdministradoraCartao__Ide { get; set; }
        public int Linha { get; set; }
        public DateTime Vencimento { get; set; }
        public decimal Valor { get; set; }
        public string ChequeNumero { get; set; }
        public string ChequeTerceiro { get; set; }
        public string ChequeAgencia { get; set; }
        public string ChequeConta { get; set; }
        public string CartaoNumero { get; set; }
        public int CartaoQtde { get; set; }
        public string TipoParcelamento { get; set; }
        public Guid FormaPagamento__Ide { get; set; }
        public string ParcelamentoNumero { get; set; }
        public Guid ContaCorrente__Ide { get; set; }
        public Guid ContaCorrenteCarteira__Ide { get; set; }
        /// <summary>
        /// SaveMachineName, SaveMachineMac and MachineMacAlteracao are spelled without the
        /// underscores FinanceiroCaixaWebViewModel uses for similar members; each class must keep
        /// its own spelling, because mapping is by name.
        /// </summary>
        public string SaveMachineName { get; set; }
        public string SaveVersao { get; set; }
        public int Id { get; set; }
        public DateTime DataAlteracao { get; set; }
        public string SaveMachineMac { get; set; }
        public string MachineNameAlteracao { get; set; }
        public string MachineMacAlteracao { get; set; }
        public int LiberarMovimento { get; set; }
        public int Status { get; set; }
        public Guid Movimento_TEF__Ide { get; set; }
        public int Finalidade { get; set; }
        public string Descricao { get; set; }
        public DateTime DataCompetencia { get; set; }
        public Guid TokenBridge { get; set; }
        public Guid FormaPagamentoParcela__Ide { get; set; }
        /// <summary>
        /// FormaPagamentoJuros and FormaPagamentoDesconto are stored values; the class does not
        /// work them out from the installment named by FormaPagamentoParcela__Ide or from Valor.
        /// </summary>
        public decimal FormaPagamentoJuros { get; set; }
        public decimal FormaPagamentoDesconto { get; set; }
        public bool SaveWeb { get; set; }
        public Guid MovimentoGeradoPorRecebimento__Ide { get; set; }
    }
}
