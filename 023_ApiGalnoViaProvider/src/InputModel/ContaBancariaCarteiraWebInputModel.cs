/*
 * Carries one ContaBancariaCarteira record as settable properties with no logic. Most members are
 * strings, which default to null, while Codigo, UltimaRemessa, LayoutCnab and Status are ints that
 * default to zero.
 */
using System;

namespace ApiGalnoVia.InputModel
{
    /// <summary>
    /// ContaBancariaCarteira as it is sent to the cloud service; members map by name to and from the entity.
    /// </summary>
    public class ContaBancariaCarteiraWebInputModel : BaseWebInputModel
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public Guid ContaBancaria__Ide { get; set; }
        public string Carteira { get; set; }
        public string CarteiraVariacao { get; set; }
        public string CarteiraRemessa { get; set; }
        public string CodTransmissao { get; set; }
        public string Convenio { get; set; }
        public string ConvenioDigito { get; set; }
        public string Cedente { get; set; }
        /// <summary>
        /// UltimaRemessa is an int while NossoNumero is a string, so leading zeros can be kept only
        /// in NossoNumero.
        /// </summary>
        public int UltimaRemessa { get; set; }
        public string NossoNumero { get; set; }
        public string CCM { get; set; }
        /// <summary>
        /// The three MensagemBoleto members are separate strings, and nothing here joins or limits
        /// them.
        /// </summary>
        public string MensagemBoleto1 { get; set; }
        public string MensagemBoleto2 { get; set; }
        public string MensagemBoleto3 { get; set; }
        public bool Inativo { get; set; }
        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        public int LayoutCnab { get; set; }
        public bool SaveWeb { get; set; }
    }
}
