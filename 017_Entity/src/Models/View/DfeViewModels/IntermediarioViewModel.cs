/*
 * Intermediary section of the NFS-e view, holding tax id, IndicadorMunicipal, contact and address
 * as strings. Identificado starts true, so an instance counts as identified until a caller sets it
 * otherwise.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class IntermediarioViewModel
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
