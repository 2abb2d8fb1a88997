/*
 * Holds one cash movement line: its links to a movement and a session, the amount per payment kind
 * and the change given, plus the machine and version that wrote or last changed it. No member has
 * logic, so unset values keep the language defaults: 0 for numbers, Guid.Empty for Guid members
 * and null for strings.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// FinanceiroCaixa as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FinanceiroCaixaWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public Guid Movimento__Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public int Caixa__Codigo { get; set; }
        public int UsuarioCaixa__Codigo { get; set; }
        public Guid UsuarioCaixa__Ide { get; set; }
        public int Movimento_Filial { get; set; }
        public int Movimento_Sequencia { get; set; }
        public string TipoMovimentacao { get; set; }
        public DateTime Data { get; set; }
        public string Descricao { get; set; }
        /// <summary>
        /// Dinheiro, Cheque, Cartao and the other payment kinds each have their own decimal member;
        /// the class stores no total across them, so any sum has to be built from the separate
        /// members.
        /// </summary>
        public decimal Dinheiro { get; set; }
        public decimal Cheque { get; set; }
        public decimal Cartao { get; set; }
        public decimal ParcelamentoBoleto { get; set; }
        public decimal ParcelamentoCarne { get; set; }
        public decimal ParcelamentoCarteira { get; set; }
        public decimal Outros { get; set; }
        public decimal Troco { get; set; }
        public DateTime DataAlteracao { get; set; }
        public Guid CaixaMov__Ide { get; set; }
        public string MachineName { get; set; }
        public string Versao { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Save_Machine_Mac and Machine_Mac_Alteracao keep underscores while MachineNameAlteracao
        /// has none; since mapping is by name, each spelling must stay exactly as written.
        /// </summary>
        public string Save_Machine_Mac { get; set; }
        public string Machine_Mac_Alteracao { get; set; }
        public string MachineNameAlteracao { get; set; }
        public decimal CartaoCredito { get; set; }
        public decimal CartaoDebito { get; set; }
        public decimal CartaoVoucher { get; set; }
        public decimal ContaBancaria { get; set; }
        public Guid TokenBridge { get; set; }
        public decimal Pix { get; set; }
        public bool SaveWeb { get; set; }
        public Guid Caixa__Ide { get; set; }
    }
}
