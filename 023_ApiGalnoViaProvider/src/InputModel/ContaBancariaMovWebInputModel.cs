/*
 * Carries one ContaBancariaMov record as settable properties with no logic. The members prefixed
 * Ofx sit beside Data, Valor, Descricao and TransactionID as separate values, and nothing copies
 * one set into the other.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ContaBancariaMov as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ContaBancariaMovWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public Guid ContaBancaria__Ide { get; set; }
        public DateTime Data { get; set; }
        public decimal Valor { get; set; }
        public string Descricao { get; set; }
        public string Referencia { get; set; }
        public string TransactionID { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        /// <summary>
        /// Data and OfxData are both DateTime values, so an unset one is DateTime.MinValue, not
        /// null.
        /// </summary>
        public DateTime OfxData { get; set; }
        public decimal OfxValor { get; set; }
        public string OfxMemo { get; set; }
        public string OfxCheckNum { get; set; }
        public string OfxTransactionId { get; set; }
        public string OfxReferenceNumber { get; set; }
        public string OfxSic { get; set; }
        public string OfxPayeeId { get; set; }
        /// <summary>
        /// Importado is a plain bool set by the caller, and the class never derives it from the Ofx
        /// members.
        /// </summary>
        public bool Importado { get; set; }
        public bool SaveWeb { get; set; }
        public int Tipo { get; set; }
    }
}
