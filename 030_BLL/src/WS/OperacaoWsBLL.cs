using BLL.Configs;
using Entity;

namespace BLL.WS
{
    public class OperacaoWsBLL
    {
        /// <summary>
        /// The Gourmet default operation; throws when none is configured or it no longer exists.
        /// </summary>
        public static Operacao getAndValidOperacaoPadraoGourmet()
        {
            Gourmet_ConfigBLL.validOperacaoPadraoGourmet();
            return OperacaoBLL.getAndValidOperacao(Login.get.Gourmet.OperacaoPadrao);
        }
    }
}
