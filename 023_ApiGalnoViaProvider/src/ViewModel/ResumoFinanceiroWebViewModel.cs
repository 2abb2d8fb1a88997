/*
 * Holds one financial summary record as public auto-properties with no logic, where each decimal
 * total sits beside an int count of a matching name. Unset members keep language defaults, so a
 * missing count reads as 0 and a missing date as DateTime.MinValue.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// ResumoFinanceiro as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ResumoFinanceiroWebViewModel : BaseWebViewModel
    {
        public Guid Ide { get; set; }
        public decimal TotalReceberAteHoje { get; set; }
        public int QtdeTotalContasAReceberAteHoje { get; set; }
        public decimal TotalPagarAteHoje { get; set; }
        public int QtdeTotalContasAPagarAteHoje { get; set; }
        public decimal TotalReceberMes { get; set; }
        public int QtdeTotalReceberMes { get; set; }
        public decimal TotalRecebidoMes { get; set; }
        public int QtdeTotalRecebidoMes { get; set; }
        public decimal TotalPagarMes { get; set; }
        public int QtdeTotalPagarMes { get; set; }
        public decimal TotalPagoMes { get; set; }
        public int QtdeTotalPagoMes { get; set; }
        /// <summary>
        /// Filial is a plain int here, unlike the Guid used for Ide.
        /// </summary>
        public int Filial { get; set; }
        public DateTime Data { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
    }
}
