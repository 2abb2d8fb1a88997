/*
 * Federal taxation section of the NFS-e view. It holds IRRF, the social security contribution,
 * retained social contributions, PIS and COFINS as strings, plus a description of the
 * contributions.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class TributacaoFederalViewModel
    {
        public string Irrf { get; set; }

        public string ContribuicaoPrevidenciaria { get; set; }

        public string ContribuicoesSociaisRetidas { get; set; }

        public string PisDebitoProprio { get; set; }

        public string CofinsDebitoProprio { get; set; }

        public string DescricaoContribuicoesSociais { get; set; }
    }
}
