/*
 * Serializable record of a partner's name, address, CNPJ, phone, e-mail, logo and display flags,
 * with fixed contact constants. The constructor empties every string, gives Logo a zero-length
 * array and clears all flags, leaving Id at its default 0.
 */
using System;
using Util.Extensions;
using Util.Enumerators;

namespace Entity
{
    [Serializable]
    public class Partner
    {
        /// <summary>
        /// Being const, these values are copied at compile time into every assembly that uses them,
        /// so changing them needs those assemblies rebuilt.
        /// </summary>
        public const string TEL = "00 0000-0000";
        public const string VR = "SOFTHOUSE";
        public const string SITE_VR = "https://softhouse.example";
        public const string EMAIL_SUPORTE_XML = "xml@softhouse.example";

        public Guid Ide { get; set; }
        public int Id { get; set; }
        public string Nome { get; set; }
        public string Endereco { get; set; }
        public string Numero { get; set; }
        public string Complemento { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string UF { get; set; }
        public string CEP { get; set; }
        public string CNPJ { get; set; }
        public string Fone1 { get; set; }
        public string Email { get; set; }
        public byte[] Logo { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public bool Bloquear_Boleto { get; set; }
        public bool SaveWeb { get; set; }
        public bool OcultarBanner { get; set; }
        public bool AtivarMeuBanner { get; set; }

        public Partner()
        {
            this.Ide = Guid.Empty;
            this.Nome = string.Empty;
            this.Endereco = string.Empty;
            this.Numero = string.Empty;
            this.Complemento = string.Empty;
            this.Bairro = string.Empty;
            this.Cidade = string.Empty;
            this.UF = string.Empty;
            this.CEP = string.Empty;
            this.CNPJ = string.Empty;
            this.Fone1 = string.Empty;
            this.Email = string.Empty;
            // Zero-length rather than null, so Logo.Length on a new instance reads 0.
            this.Logo = new byte[0];
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            // Status stores the ATIVO enum value cast straight to int.
            this.Status = (int)Registro.Status.ATIVO;
            this.Bloquear_Boleto = false;
            this.SaveWeb = false;
            this.OcultarBanner = false;
            this.AtivarMeuBanner = false;
        }
    }
}
