/*
 * Holds the identifying data of an NFS-e and of its DPS as display strings. These are the access
 * key, numbers, series, issue timestamps, competence, issuer, status and purpose. Nothing here
 * parses or checks them.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class DadosNfseViewModel
    {
        public string ChaveAcesso { get; set; }

        public string NumeroNfse { get; set; }

        public string Competencia { get; set; }

        public string DataHoraEmissaoNfse { get; set; }

        public string NumeroDps { get; set; }

        public string SerieDps { get; set; }

        public string DataHoraEmissaoDps { get; set; }

        public string Emitente { get; set; }

        public string Situacao { get; set; }

        public string Finalidade { get; set; }
    }
}
