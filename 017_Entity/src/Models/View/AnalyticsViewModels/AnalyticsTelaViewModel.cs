/*
 * Describes one screen for analytics. The screen code is converted to a Tela, which supplies the
 * name and the module description. If the conversion gives null, both fall back to empty strings.
 */
using Util.Extensions;

namespace Entity.Models.View.AnalyticsViewModels
{
    public class AnalyticsTelaViewModel
    {
        public int codigo { get; set; }
        public string nome { get; set; }
        public string modulo { get; set; }

        public AnalyticsTelaViewModel()
        {

        }

        public AnalyticsTelaViewModel(int codigo)
        {
            var tela = (Tela)codigo;

            this.codigo = codigo;
            nome = tela?.Nome ?? string.Empty;
            modulo = tela?.MenuModuloTela.toStringDescription() ?? string.Empty;
        }
    }
}
