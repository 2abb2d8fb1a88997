/*
 * File-name patterns for PDF reports whose {0} and {1} slots the caller fills; for example,
 * "rel_{0}.pdf" with 42 gives "rel_42.pdf".
 */
namespace ConstantManager.Messages
{
    public class ExportXmlMessageConstant
    {
        public const string ArquivoRelatorio = "rel_{0}.pdf";
        public const string ArquivoRelatorioPorRecebimento = "relPorRecebimento_{0}.pdf";
        public const string ArquivoRelatorioPorCfop = "relPorCFOP_{0}_{1}.pdf";
        public const string ArquivoRelatorioListagem = "relListagem{0}.pdf";
    }
}
