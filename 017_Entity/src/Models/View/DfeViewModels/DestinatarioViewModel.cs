/*
 * Recipient section of the NFS-e view, holding identification, contact and address as strings.
 * Identificado starts true and MesmoQueTomador starts false until a caller sets them.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class DestinatarioViewModel
    {
        public string CnpjCpfNif { get; set; }

        public bool Identificado { get; set; } = true;

        public string Telefone { get; set; }

        public string NomeEmpresarial { get; set; }

        public string MunicipioUf { get; set; }

        public string CodigoIbgeCep { get; set; }

        public string EnderecoCompleto { get; set; }

        public string Email { get; set; }

        public bool MesmoQueTomador { get; set; } = false;
    }
}
