/*
 * Service taker section of the NFS-e view, with the same fields as the intermediary section: tax
 * id, IndicadorMunicipal, contact and address. Identificado starts true.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class TomadorViewModel
    {
        public string CnpjCpfNif { get; set; }

        public bool Identificado { get; set; } = true;

        public string IndicadorMunicipal { get; set; }

        public string Telefone { get; set; }

        public string NomeEmpresarial { get; set; }

        public string MunicipioUf { get; set; }

        public string CodigoIbgeCep { get; set; }

        public string EnderecoCompleto { get; set; }

        public string Email { get; set; }
    }
}
