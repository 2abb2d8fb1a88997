/*
 * Provider section of the NFS-e view, holding tax id, IndicadorMunicipal, contact and address. It
 * also carries the Simples Nacional competence and RegimeApuracaoSn, all as display strings.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class PrestadorViewModel
    {
        public string CnpjCpfNif { get; set; }

        public string IndicadorMunicipal { get; set; }

        public string Telefone { get; set; }

        public string NomeEmpresarial { get; set; }

        public string MunicipioUf { get; set; }

        public string CodigoIbgeCep { get; set; }

        public string EnderecoCompleto { get; set; }

        public string Email { get; set; }

        public string SimplesNacionalCompetencia { get; set; }

        public string RegimeApuracaoSn { get; set; }
    }
}
