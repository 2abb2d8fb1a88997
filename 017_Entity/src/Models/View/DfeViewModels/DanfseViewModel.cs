/*
 * Gathers every section of the NFS-e document view into one object. Each section property starts
 * as a new empty instance, so code that fills or renders the document can set section fields
 * directly without null checks, as long as no section is replaced with null. The Tomador,
 * Destinatario and Intermediario sections start with Identificado true, and Destinatario starts
 * with MesmoQueTomador false.
 */
namespace Entity.Models.View.DfeViewModels
{
    public class DanfseViewModel
    {
        public CabecalhoViewModel Cabecalho { get; set; } = new CabecalhoViewModel();

        public DadosNfseViewModel DadosNfse { get; set; } = new DadosNfseViewModel();

        public PrestadorViewModel Prestador { get; set; } = new PrestadorViewModel();

        public TomadorViewModel Tomador { get; set; } = new TomadorViewModel();

        public DestinatarioViewModel Destinatario { get; set; } = new DestinatarioViewModel();

        public IntermediarioViewModel Intermediario { get; set; } = new IntermediarioViewModel(); 

        public ServicoPrestadoViewModel ServicoPrestado { get; set; } = new ServicoPrestadoViewModel();

        public TributacaoMunicipalViewModel TributacaoMunicipal { get; set; } = new TributacaoMunicipalViewModel();

        public TributacaoFederalViewModel TributacaoFederal { get; set; } = new TributacaoFederalViewModel();

        public TributacaoIbsCbsViewModel TributacaoIbsCbs { get; set; } = new TributacaoIbsCbsViewModel();

        public ValoresTotaisViewModel ValoresTotais { get; set; } = new ValoresTotaisViewModel();

        public InformacoesComplementaresViewModel InformacoesComplementares { get; set; } = new InformacoesComplementaresViewModel();
    }
}
