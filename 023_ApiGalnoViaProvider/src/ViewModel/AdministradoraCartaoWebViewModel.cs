/*
 * Holds a card administrator record read from the service as plain properties with no logic; each
 * item inherits Error and Message from BaseWebViewModel.
 */
using System;

namespace ApiGalnoVia.ViewModel
{
    /// <summary>
    /// AdministradoraCartao as it is read from the cloud service; members map by name to and from the entity.
    /// </summary>
    public class AdministradoraCartaoWebViewModel : BaseWebViewModel
    {
        public int Codigo { get; set; }
        public string Nome { get; set; }
        public Guid BandeiraCartao__Ide { get; set; }
        public string Tipo { get; set; }
        public bool Inativo { get; set; }
        public DateTime DataAlteracao { get; set; }
        /// <summary>
        /// Dias and DiasDemaisParcelas are separate integers, as Taxa and TaxaFixa are separate
        /// decimals, and no range or sign check is made on any of them.
        /// </summary>
        public int Dias { get; set; }
        public decimal Taxa { get; set; }
        public int Status { get; set; }
        public bool DebitoPreDatado { get; set; }
        public bool Voucher { get; set; }
        public bool Pix { get; set; }
        public Guid Pessoa__Ide { get; set; }
        public string Adquirente { get; set; }
        public string CodigoMarketPlace { get; set; }
        public bool Intermediador { get; set; }
        public decimal TaxaFixa { get; set; }
        public Guid ContaBancaria__Ide { get; set; }
        public Guid Ide { get; set; }
        public bool SaveWeb { get; set; }
        public int DiasDemaisParcelas { get; set; }
        public int TipoPosIntegrado { get; set; }
        /// <summary>
        /// These are free-form strings with no format check.
        /// </summary>
        public string ChaveUnicaEmpresaPos { get; set; }
        public string SerialPos { get; set; }
        /// <summary>
        /// The code and the Guid for PlanoConta1 are set independently, and nothing here fills one
        /// from the other.
        /// </summary>
        public int PlanoConta1__Codigo { get; set; }
        public Guid PlanoConta1__Ide { get; set; }
        public string ShipayPixDict { get; set; }
        public string IdentificadorTef { get; set; }
    }
}
