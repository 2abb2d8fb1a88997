/*
 * Carries the municipal tax section as display strings with no logic; every property starts as
 * null, and nothing here computes the tax or checks the values against each other.
 */
namespace Entity.Models.View.DfeViewModels
{
    /// <summary>
    /// Municipal (ISSQN) taxation section of the NFS-e document, held as display strings.
    /// </summary>
    public class TributacaoMunicipalViewModel
    {
        public string TipoTributacao { get; set; }

        public string MunicipioIncidenciaUfPais { get; set; }

        public string RegimeEspecialTributacao { get; set; }

        public string TipoImunidade { get; set; }

        public string SuspensaoExigibilidade { get; set; }

        public string NumeroProcessoSuspensao { get; set; }

        public string BeneficioMunicipal { get; set; }

        public string CalculoBm { get; set; }

        public string TotalDeducoesReducoes { get; set; }

        public string DescontoIncondicionado { get; set; }

        public string RetencaoIssqn { get; set; }

        public string IssqnApurado { get; set; }

        /// <summary>
        /// BcIssqn, AliquotaAplicada and IssqnApurado are set independently; the class does not
        /// keep the computed tax equal to base times rate.
        /// </summary>
        public string BcIssqn { get; set; }

        public string AliquotaAplicada { get; set; }
    }
}
