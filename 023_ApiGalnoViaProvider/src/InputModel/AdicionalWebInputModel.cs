/*
 * Holds one Adicional record as plain settable properties with no logic, so the caller sets every
 * value; unset Guid members stay Guid.Empty, DateTime members DateTime.MinValue, and numbers zero.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// Adicional as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class AdicionalWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public string Adicional__Codigo { get; set; }
        /// <summary>
        /// Adicional__Codigo and Adicional__Ide are separate properties, and the class keeps no
        /// link between them, so the caller must fill both.
        /// </summary>
        public Guid Adicional__Ide { get; set; }
        public bool SolicitarObservacao { get; set; }
        public bool SolicitarQuantidade { get; set; }
        public int Ordem { get; set; }
        public int Tipo { get; set; }
        public int Id { get; set; }
        public string Produto__Codigo { get; set; }
        public Guid Produto__Ide { get; set; }
        public Guid ClassificacaoMercadologica__Ide { get; set; }
        public int TipoAdc { get; set; }
        public int QuantidadeMin { get; set; }
        public int QuantidadeMax { get; set; }
        public decimal Valor { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool AutoIncluir { get; set; }
        public bool PermiteRemover { get; set; }
        public bool SaveWeb { get; set; }
    }
}
