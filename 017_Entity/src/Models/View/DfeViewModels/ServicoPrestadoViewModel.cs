/*
 * Service section of the NFS-e view: the national and municipal taxation code, the NBS code, the
 * place of service, and the taxation and service descriptions.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class ServicoPrestadoViewModel
    {
        public string CodigoTributacaoNacMun { get; set; }

        public string CodigoNbs { get; set; }

        public string LocalPrestacaoUfPais { get; set; }

        public string DescricaoCodigoTributacao { get; set; }

        public string DescricaoServico { get; set; }
    }
}
