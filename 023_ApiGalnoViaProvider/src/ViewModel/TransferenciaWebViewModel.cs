/*
 * Holds one transfer header as public auto-properties with no logic or state checks, so flags such
 * as Efetivado, Recebido and Desefetivado can be set in any combination. Each flag sits beside its
 * own date and user fields, which keep DateTime.MinValue, 0 or Guid.Empty when unset.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// Transferencia as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class TransferenciaWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int FilialOrigem { get; set; }
        public int FilialDestino { get; set; }
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public bool Efetivado { get; set; }
        public DateTime EfetivadoData { get; set; }
        /// <summary>
        /// The same role appears both as an int here and as the Guid EfetivadoPor__Ide. Both are
        /// set independently, and nothing here keeps them in step.
        /// </summary>
        public int Efetivado_Por { get; set; }
        public string Descricao { get; set; }
        public bool ConfirmacaoRecebimento { get; set; }
        public bool Recebido { get; set; }
        public DateTime RecebidoData { get; set; }
        public int Recebido_Por { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Situacao { get; set; }
        public int Status { get; set; }
        public Guid EfetivadoPor__Ide { get; set; }
        public Guid RecebidoPor__Ide { get; set; }
        public bool Desefetivado { get; set; }
        public int DesefetivadoPor { get; set; }
        public Guid DesefetivadoPor__Ide { get; set; }
        public DateTime DesefetivadoData { get; set; }
        public string DesefetivadoVersao { get; set; }
        /// <summary>
        /// MargemErroQuantidade and MargemErroFracionado are separate decimals, and nothing here
        /// picks which one applies.
        /// </summary>
        public decimal MargemErroQuantidade { get; set; }
        public decimal MargemErroFracionado { get; set; }
        public bool SaveWeb { get; set; }
        public Guid Funcionario__Ide { get; set; }
    }
}
