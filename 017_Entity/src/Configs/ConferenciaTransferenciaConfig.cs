/*
 * Holds two decimal error margins for transfer checking, both starting at zero, plus a screen
 * name.
 */
namespace Entity.Configs
{
    public class ConferenciaTransferenciaConfig
    {
        public decimal MargemErroQuantidade { get; set; }
        public decimal MargemErroFracionado { get; set; }

        public string Tela = "ConferenciaTransferenciaConfig";

        public ConferenciaTransferenciaConfig()
        {
            MargemErroQuantidade = MargemErroFracionado = 0;
        }
    }
}
