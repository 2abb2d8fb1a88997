/*
 * Header of the NFS-e document view: municipality and state, generating environment, and
 * environment type, all as strings.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class CabecalhoViewModel
    {
        public string MunicipioUf { get; set; }

        public string AmbienteGerador { get; set; }

        public string TipoAmbiente { get; set; }
    }
}
