/*
 * Holds three on/off settings for the sale search. All start false. It is identified by the screen
 * key that overrides the base class's Tela.
 */
namespace Entity.Configs.BuscaVenda
{
    public class BuscaVendaConfig : BaseConfig<BuscaVendaConfig>
    {
        public override string Tela => "BUSCA_VENDA_CONFIG";

        public bool ManterFiltros { get; set; }

        public bool AdicionarColunaFormaPagamento { get; set; }

        public bool CarregarTotalizadores { get; set; }

        /// <summary>
        /// Each flag is set explicitly, though bool already defaults to false, so a new instance
        /// matches the default values.
        /// </summary>
        public BuscaVendaConfig()
        {
            this.ManterFiltros = false;

            this.AdicionarColunaFormaPagamento = false;

            this.CarregarTotalizadores = false;
        }
    }
}
