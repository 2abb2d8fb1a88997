/*
 * Holds one record as plain auto-properties with no constructor or logic, so every value is
 * whatever the caller assigned. Value-type members that are never set keep their defaults
 * (Guid.Empty, DateTime.MinValue, 0, false), and string members stay null. Mapping is by name, so
 * each property name, underscores included, must match its counterpart exactly, and renaming one
 * drops that value.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// FinanceiroCaixaMov as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class FinanceiroCaixaMovWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Filial__Codigo { get; set; }
        public int MovCaixa { get; set; }
        public int Caixa__Codigo { get; set; }
        /// <summary>
        /// Abertura and Fechamento are non-nullable DateTime values. A record with no closing time
        /// assigned still carries a value in Fechamento: DateTime.MinValue.
        /// </summary>
        public DateTime Abertura { get; set; }
        public DateTime Fechamento { get; set; }
        /// <summary>
        /// The opening user is held twice, as an int code and as a Guid, and the closing user is
        /// held the same way. Neither is derived from the other here, so the caller must set both
        /// to keep them consistent.
        /// </summary>
        public int Abertura_Usuario { get; set; }
        public Guid AberturaUsuario__Ide { get; set; }
        public int Fechamento_Usuario { get; set; }
        public Guid FechamentoUsuario__Ide { get; set; }
        public decimal ConfereDinheiro { get; set; }
        public decimal ConfereCheque { get; set; }
        public decimal ConfereCartao { get; set; }
        public decimal ConfereCartaoCredito { get; set; }
        public decimal ConfereCartaoDebito { get; set; }
        public decimal ConfereParcelamentoBoleto { get; set; }
        public decimal ConfereParcelamentoCarne { get; set; }
        public decimal ConfereParcelamentoCarteira { get; set; }
        public decimal ConfereOutros { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Id { get; set; }
        public string MachineName { get; set; }
        public string SaveMachineMac { get; set; }
        public decimal FundoProximaAbertura { get; set; }
        public decimal FundoAberturaAtual { get; set; }
        public decimal FundoAberturaEsperada { get; set; }
        public decimal ConferePix { get; set; }
        public bool CaixaWeb { get; set; }
        public bool SaveWeb { get; set; }
        public Guid Caixa__Ide { get; set; }
        public decimal ConfereCartaoVoucher { get; set; }
        public decimal ConfereContaBancaria { get; set; }
        public string Observacao { get; set; }
        public string MachineNameFechamento { get; set; }
    }
}
