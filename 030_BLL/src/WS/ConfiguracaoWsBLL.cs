using ApiWs.ViewModel;
using Entity.Configs;

namespace BLL.WS
{
    public class ConfiguracaoWsBLL
    {
        /// <summary>
        /// The stock count settings of the branch, as the count screen of the app uses them.
        /// </summary>
        public static ContagemEstoqueConfigForMobileViewModel getContagemEstoqueConfig(int filial)
        {
            var config = ConfiguracaoBLL.getJson<Contagem_Config>(filial);
            return new ContagemEstoqueConfigForMobileViewModel
            {
                BloquearEdicaoLancamentoEfetivacao = config.BloquearEdicaoLancamentoEfetivacao,
                ExibirValorUnitario = config.ExibirValorUnitario,
                LancamentoPadrao = config.LancamentoPadrao,
                EfetivacaoPadrao = config.EfetivacaoPadrao
            };
        }
    }
}
