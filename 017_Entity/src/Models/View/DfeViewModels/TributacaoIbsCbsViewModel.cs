/*
 * Carries the IBS and CBS section as ready-made strings with no logic, so rates and amounts arrive
 * already formatted and nothing here computes or checks them; every property starts as null.
 */
namespace Entity.Models.View.DfeViewModels
{
    /// <summary>
    /// IBS and CBS taxation section of the NFS-e document, held as display strings.
    /// </summary>
    public class TributacaoIbsCbsViewModel
    {
        public string CstCClassTrib { get; set; }

        public string IndicadorOperacaoIbgeMunicipioUf { get; set; }

        public string ExclusoesReducoes { get; set; }

        public string BaseCalculoAposExclusoes { get; set; }

        /// <summary>
        /// AliquotaCbs and AliquotaEfetivaCbs are separate strings; no code here derives the
        /// effective rate from the nominal one.
        /// </summary>
        public string AliquotaCbs { get; set; }

        public string ValorTotalApuradoIbs { get; set; }

        public string ValorTotalApuradoCbs { get; set; }

        public string ReducaoAliquotaIbsCbs { get; set; }

        public string AliquotaIbsUfMun { get; set; }

        public string AliqEfetivaMunIbs { get; set; }

        public string ValorApuradoMunIbs { get; set; }

        public string AliqEfetivaEstIbs { get; set; }

        public string ValorApuradoEstIbs { get; set; }

        public string AliquotaEfetivaCbs { get; set; }
    }
}
